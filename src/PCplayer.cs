/*
 * A computer the player can switch on and off. When its EventCollider reports the player inside
 * and the talk input fires, an off screen shows texture 1 and LoadOS starts. After 2.5 s LoadOS
 * shows the final screen. A later press switches back to texture 0, but only once booting has
 * finished. If isAvailable is false at Start, the collider object is destroyed and the script
 * disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;
public class PCplayer : MonoBehaviour
{
    public PCcontroller PCcontroller;
    public GameObject pcScreen;
    public bool isOn;
    /// <summary>
    /// True during the 2.5 s boot, blocking the switch-off branch until LoadOS clears it.
    /// </summary>
    public bool canoff;
    public EventCollider eventCollider;
    public bool isAvailable = true;
    void Start()
    {
        if (!isAvailable)
        {
            eventCollider.GetComponent<Collider>().enabled = false;
            Destroy(eventCollider.gameObject);
            this.enabled = false;
        }
    }
    void Update()
    {
        if (isAvailable)
        {
            if (Input.GetKeyDown(KeyCode.F) || CrossPlatformInputManager.GetButtonUp("Talk"))
            {
                if (eventCollider.playerIsOnEvent)
                {
                    if (!isOn)
                    {
                        pcScreen.GetComponent<Renderer>().material.mainTexture = PCcontroller.PCScreens[1];
                        canoff = true;
                        isOn = true;
                        StartCoroutine(LoadOS());
                    }
                    else if (!canoff)
                    {
                        isOn = false;
                        pcScreen.GetComponent<Renderer>().material.mainTexture = PCcontroller.PCScreens[0];
                    }
                }
            }
        }
        
    }

    IEnumerator LoadOS()
    {
        yield return new WaitForSeconds(2.5f);
        canoff = false;
        // Random.Range(0,3) gives 0, 1 or 2, so texture 2 shows one time in three and texture 3
        // otherwise, which needs at least four textures.
        if (Random.Range(0,3) == 0)
        {
            pcScreen.GetComponent<Renderer>().material.mainTexture = PCcontroller.PCScreens[2];
        }
        else
        {
            pcScreen.GetComponent<Renderer>().material.mainTexture = PCcontroller.PCScreens[Random.Range(3, 3)];
        }

    }
}
