using UnityEngine;

/// <summary>
/// Switches a character between animation and ragdoll: ragdolled turns the Animator off and the
/// Rigidbodies below it non-kinematic; clearing it turns them back.
/// </summary>
public class RagdollHelper : MonoBehaviour
{
    private bool state;

    public bool ragdolled
    {
        get { return state; }
        set
        {
            state = value;
            var animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.enabled = !value;
            }
            foreach (var body in GetComponentsInChildren<Rigidbody>())
            {
                body.isKinematic = !value;
            }
        }
    }
}
