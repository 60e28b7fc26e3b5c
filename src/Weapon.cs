using UnityEngine;

/// <summary>
/// An item the player can pick up. PlayerActions sets isAttacking during a swing, and a townsperson
/// hit by it plays hitAudio.
/// </summary>
public class Weapon : MonoBehaviour
{
    public enum WeaponType
    {
        stick,
        knife,
        Lamp,
        Cosmetic
    }

    public WeaponType weaponType;
    public bool isAttacking;
    public AudioClip hitAudio;
    [Tooltip("Rotation relative to the hand while held.")]
    public Quaternion weaponRotation = Quaternion.identity;
}
