using UnityEngine;

/// <summary>
/// The camera rig that the player's camera sits in. CharacterControllerUser and CharacterSelector
/// hold it; the rig itself has no behaviour here.
/// </summary>
public class CameraController : MonoBehaviour
{
}
