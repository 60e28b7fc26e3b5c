/*
 * Destroys any colliding object whose name is exactly "Auto".
 */
using UnityEngine;

public class ColissionAuto : MonoBehaviour
{
   
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name == "Auto")
        {
            Destroy(col.gameObject);
        }
    }
}
