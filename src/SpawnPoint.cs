using UnityEngine;

/// <summary>
/// Marker child of a vehicle: the driver gets out at its position.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
}
