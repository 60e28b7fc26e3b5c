/*
 * Sets isFinish when a collider tagged "Auto" enters this trigger; nothing here ever resets it.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour
{
    public bool isFinish;

    public void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == "Auto"){
            isFinish = true;
            Debug.Log("Finish");
        }
    }
}
