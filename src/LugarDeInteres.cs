/*
 * Shows a text panel when a collider tagged "Player" enters this trigger: it copies textoADecir
 * into texto and fires "Intro" on the panel's Animator. When that collider leaves, it fires
 * "Salida".
 */
using UnityEngine;
using UnityEngine.UI;

public class LugarDeInteres : MonoBehaviour
{
    public GameObject PanelInfo;
    public Animator animador;
    public Text texto;
    [TextArea(3, 10)]
    public string textoADecir = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any animador set in the inspector with the Animator on PanelInfo.
        animador = PanelInfo.GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider otro)
    {
        if (otro.gameObject.tag == "Player")
        {
            texto.text = textoADecir;
            animador.SetTrigger("Intro");
        }
    }

    private void OnTriggerStay(Collider otro)
    {
        
    }

    private void OnTriggerExit(Collider otro)
    {
        if (otro.gameObject.tag == "Player")
        {
            animador.SetTrigger("Salida");
        }
    }

}
