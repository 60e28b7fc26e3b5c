// Stand-in for Standard Assets' Cameras (not the real package): while enabled, the rig turns its own
// transform with the look axes; no following, smoothing or wall clipping.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        const float TiltLimit = 60;
        public bool isInverted;
        public bool isToucheMouse;
        public float m_TurnSpeed = 1;

        void Update()
        {
            float look = CrossPlatformInputManager.GetAxis("Mouse X") * m_TurnSpeed;
            float tilt = CrossPlatformInputManager.GetAxis("Mouse Y") * m_TurnSpeed;
            if (look == 0 && tilt == 0) return;
            var angles = transform.localEulerAngles;
            float current = angles.x > 180 ? angles.x - 360 : angles.x;
            // Pitching up is a negative x angle, so a plain push up looks up and an inverted one looks down.
            float pitch = Mathf.Clamp(current + (isInverted ? tilt : -tilt), -TiltLimit, TiltLimit);
            transform.localRotation = Quaternion.Euler(pitch, angles.y + look, 0);
        }
    }

    public class ProtectCameraFromWallClip : MonoBehaviour { }
}
