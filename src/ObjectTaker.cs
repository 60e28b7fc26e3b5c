/*
 * A collectible: touching it as the player adds one to the linked GameEvent's currentObject, plays
 * takerClip, vibrates, and deactivates the object so it counts once.
 */
using UnityEngine;



public class ObjectTaker : MonoBehaviour
{
    public GameEvent GameEvent;
    

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GameEvent.currentObject += 1;
            GameState.Instance.CreateSound(GameEvent.takerClip, this.transform.position, 90, 110, 1, 20);
            GameState.Instance.Vibrate();
            gameObject.SetActive(false);
        }
    }
}
