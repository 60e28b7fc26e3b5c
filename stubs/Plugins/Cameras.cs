// Stand-in for Standard Assets' Cameras (not the real package): the fields the game sets, no camera behaviour.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public bool isInverted;
        public bool isToucheMouse;
        public float m_TurnSpeed;
    }

    public class ProtectCameraFromWallClip : MonoBehaviour { }
}
