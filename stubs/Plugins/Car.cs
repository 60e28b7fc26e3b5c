// Stand-in for Standard Assets' Vehicles.Car (not the real package): the game only turns these on and off.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarUserControl : MonoBehaviour { }
    public class CarController : MonoBehaviour { }
    public class CarAudio : MonoBehaviour { }
}
