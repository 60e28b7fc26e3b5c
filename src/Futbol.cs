/*
 * Flips camarServicio on or off each time a collider tagged "Player" enters this trigger.
 */
using UnityEngine;

public class Futbol : MonoBehaviour
{
    public GameObject camarServicio;
    /// <summary>
    /// Should start out matching camarServicio's active state, or the first entry sets the state it
    /// already has.
    /// </summary>
    public bool estado;

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (estado)
            {
                camarServicio.SetActive(false);
                estado = false;
            }
            else
            {
                camarServicio.SetActive(true);
                estado = true;
            }
        }
    }
}
