// Stand-in for Standard Assets' Vehicles.Car (not the real package): CarUserControl drives its car
// with the axes at a plain fixed speed; no engine, wheels or sound.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarUserControl : MonoBehaviour
    {
        const float Speed = 10, TurnSpeed = 90;

        void Update()
        {
            transform.rotation = transform.rotation * Quaternion.Euler(0, CrossPlatformInputManager.GetAxis("Horizontal") * TurnSpeed * Time.deltaTime, 0);
            transform.position += transform.forward * (CrossPlatformInputManager.GetAxis("Vertical") * Speed * Time.deltaTime);
        }
    }

    public class CarController : MonoBehaviour { }
    public class CarAudio : MonoBehaviour { }
}
