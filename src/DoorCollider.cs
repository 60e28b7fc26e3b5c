/*
 * Trigger volume at one side of a door that records whether the player or an NPC is inside, judged
 * by the tag of each collider that enters, stays or leaves. DoorSystem reads both flags from its
 * front and back volumes.
 */
using UnityEngine;

public class DoorCollider : MonoBehaviour
{
    public bool isFrontDoor;
    public bool isNPCFrontDoor;
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isFrontDoor = true;
        }
         if (other.gameObject.tag == "NPC")
        {
            isNPCFrontDoor = true;
        }

    }

    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isFrontDoor = true;
        }

    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isFrontDoor = false;
        }
        if (other.gameObject.tag == "NPC")
        {
            isNPCFrontDoor = false;
        }
    }
}
