/*
 * Holds the screen textures that PCplayer picks by index.
 */
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;

public class PCcontroller : MonoBehaviour
{
    public Texture[] PCScreens;
}
