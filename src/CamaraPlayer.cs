using UnityEngine;

/// <summary>
/// On the player, for NPCInteraction: owns the conversation canvas, and moves the player's camera
/// to an NPC's camera point during a conversation and back afterwards.
/// </summary>
public class CamaraPlayer : MonoBehaviour
{
    public bool isinConversation;
    public GameObject canvasConversation;
    public GameObject mobileInput;
    public Transform cameraPlayer;

    private Vector3 savedPosition;
    private Quaternion savedRotation;
    private bool moved;

    public GameObject getCanvas()
    {
        return canvasConversation;
    }

    public void setCameraPosition(Vector3 position, Quaternion rotation)
    {
        if (!moved)
        {
            savedPosition = cameraPlayer.position;
            savedRotation = cameraPlayer.rotation;
            moved = true;
        }
        cameraPlayer.position = position;
        cameraPlayer.rotation = rotation;
    }

    public void returnCamaraPosition()
    {
        if (moved)
        {
            cameraPlayer.position = savedPosition;
            cameraPlayer.rotation = savedRotation;
            moved = false;
        }
    }

    /// <summary>
    /// True shows the mobile input and hides the conversation canvas; false does the reverse.
    /// </summary>
    public void InputMobileEnable(bool action)
    {
        if (mobileInput != null)
        {
            mobileInput.SetActive(action);
        }
        canvasConversation.SetActive(!action);
    }
}
