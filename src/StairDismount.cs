using UnityEngine;

/// <summary>
/// The stair dismount score; each RagdollPartScript adds to it on a hard hit.
/// </summary>
public class StairDismount : MonoBehaviour
{
    public int score;
}
