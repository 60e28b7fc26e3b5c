/*
 * Trigger volume that exposes whether the player is inside and which player object entered. The
 * mode chooses which trigger callbacks may change that state.
 */
using UnityEngine;

public class EventCollider : MonoBehaviour
{
    public GameObject playerEnter;
    public ModeTrigger mode;
    public bool playerIsOnEvent;
    public enum ModeTrigger
    {
        EnterStayExit,
        Enter,
        Exit,
        Stay
    }
    public void Start()
    {

    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Only Enter and EnterStayExit record the player object; in Stay mode the flag is set
            // but playerEnter is not written.
            if (mode == ModeTrigger.Enter || mode == ModeTrigger.EnterStayExit)
            {
                playerEnter = other.gameObject;
                playerIsOnEvent = true;
            }

        }

    }

    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (mode == ModeTrigger.Stay || mode == ModeTrigger.EnterStayExit)
            {
                playerIsOnEvent = true;
            }

        }

    }
    /// <summary>
    /// In Exit mode nothing here sets the flag true, and in Stay mode nothing here clears it.
    /// </summary>
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player" && (mode == ModeTrigger.Exit || mode == ModeTrigger.EnterStayExit))
        {
            // The player who left is forgotten with the flag.
            if (playerIsOnEvent)
            {
                playerEnter = null;
            }

            playerIsOnEvent = false;
        }
    }
}
