using UnityEngine;

public class RagdollPartScript : MonoBehaviour
{
    // Start is called before the first frame update

    // Score system test game
    public StairDismount mainScript;
    void Start()
    {

    }
    void OnCollisionEnter(Collision collision)
    {
        // Parts of the same ragdoll share a root, so hits between them score nothing.
        if (this.transform.root != collision.transform.root)
        {
            // Above a relative speed of 4, the score is 100 per rounded unit, so 6.6 rounds to 7
            // and gives 700.
            if (collision.relativeVelocity.magnitude > 4)
            {
                int scoreToAdd = 100 * (Mathf.RoundToInt(collision.relativeVelocity.magnitude));
                print(this.gameObject.name + " collided with " + collision.gameObject.name + ", giving score " + scoreToAdd);
                mainScript.score += scoreToAdd;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
