using UnityEngine;

/// <summary>
/// Trigger volume beside a chair. ChairSystem reads isNearChair and sits playerEnter down.
/// </summary>
public class ChairCollider : MonoBehaviour
{
    public bool isNearChair;
    public GameObject playerEnter;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isNearChair = true;
            playerEnter = other.gameObject;
        }
    }

    public void OnTriggerStay(Collider other)
    {
        OnTriggerEnter(other);
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isNearChair = false;
        }
    }
}
