/*
 * Opens and closes an animated door. Each frame it polls the F key and the Talk button, and if the
 * player stands in either the front or the back DoorCollider volume, it toggles the door by firing
 * an Animator trigger and playing a sound through GameState. An NPC in either volume can only open
 * the door; closing is left to the player's toggle or to the public CloseDoor. isOpen mirrors the
 * animation state and decides which trigger fires.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class DoorSystem : MonoBehaviour
{
    public Animator Animator;
    public GameObject colliderFront;
    public GameObject collierBack;
    public bool isOpen;
    /// <summary>
    /// Selects the opening trigger, Open1 or Open2; both modes share the same Close trigger.
    /// </summary>
    public DoorType doorType;
    public AudioClip openClip;
    public AudioClip CloseClip;

    public enum DoorType
    {
        Mode1,
        Mode2,
    }
    void Start()
    {
        Animator = GetComponent<Animator>();
        // A door ticked open in the Inspector is driven to its open animation at load, with no
        // sound.
        if (isOpen)
        {
            if (doorType == DoorType.Mode1)
            {
                Animator.SetTrigger("Open1");
                isOpen = true;
            }
            else
            {
                Animator.SetTrigger("Open2");
                isOpen = true;
            }
        }
    }

    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.F) || CrossPlatformInputManager.GetButtonDown("Talk"))
        {
            if (colliderFront.GetComponent<DoorCollider>().isFrontDoor || collierBack.GetComponent<DoorCollider>().isFrontDoor)
            {
                if (!isOpen)
                {
                    if (doorType == DoorType.Mode1)
                    {
                        Animator.SetTrigger("Open1");
                        isOpen = true;
                    }
                    else
                    {
                        Animator.SetTrigger("Open2");
                        isOpen = true;
                    }
                    GameState.Instance.CreateSound(openClip, transform.position, 90, 110, 1f, 20f);
                }
                else
                {
                    Animator.SetTrigger("Close");
                    GameState.Instance.CreateSound(CloseClip, transform.position, 90, 110, 1f, 20f);
                    isOpen = false;
                }
            }
        }

        if (colliderFront.GetComponent<DoorCollider>().isNPCFrontDoor || collierBack.GetComponent<DoorCollider>().isNPCFrontDoor)
        {
            if (!isOpen)
            {
                if (doorType == DoorType.Mode1)
                {
                    Animator.SetTrigger("Open1");
                    isOpen = true;
                }
                else
                {
                    Animator.SetTrigger("Open2");
                    isOpen = true;
                }
                GameState.Instance.CreateSound(openClip, transform.position, 90, 110, 1f, 20f);
            }

        }
    }

    /// <summary>
    /// Closes unconditionally, without checking isOpen or either volume.
    /// </summary>
    public void CloseDoor()
    {
        Animator.SetTrigger("Close");
        GameState.Instance.CreateSound(CloseClip, transform.position, 90, 110, 1f, 20f);
        isOpen = false;
    }
}
