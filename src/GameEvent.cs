/*
 * Runs a timed collection challenge: the goal is the number of children of ObjectCollection, and
 * each frame it shows the remaining seconds and the progress while counting down if hasTime is
 * set. Reaching the goal hides the collection and this object and turns the main music back on.
 * Running out of time resets every child, the count and the 75 s timer before hiding this object,
 * so enabling it again restarts the challenge.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class GameEvent : MonoBehaviour
{
    [Header("Event Variables")]
    public bool isComplete;
    public bool hasTime;
    public bool isInProcess;
    public GameObject ObjectCollection;
    public int totalObject;
    public int currentObject;
    public Text time;
    public Text count;
    public GameObject MainMusic;
    public AudioClip takerClip;
    public float timeLeft = 75.0f; // Tiempo en segundos

    void Start()
    {
        GC.Collect();
        // The goal is fixed here from the child count; children added later do not raise it.
        totalObject = ObjectCollection.transform.childCount;
        isInProcess = true;
        MainMusic.GetComponent<AudioSource>().enabled = false;
    }

    void Update(){
        // The cast drops the fraction, so 12.7 seconds shows as "12".
        time.text = "" + (int)timeLeft;
        count.text = currentObject + "/" + totalObject;

        if (hasTime){

            // Completion is checked before the decrement, so meeting the goal stops the clock that
            // same frame.
            if (totalObject == currentObject){
                isComplete = true;
                hasTime = false;
                ObjectCollection.SetActive(false);
                gameObject.SetActive(false);
                GC.Collect();
                MainMusic.GetComponent<AudioSource>().enabled = true;
                GameState.Instance.playerisOnEvent = false;
            }else{
                timeLeft -= Time.deltaTime;
            }

            if (timeLeft < 0){
                MainMusic.GetComponent<AudioSource>().enabled = true;
                time.text = "" + 0;

                if (totalObject == currentObject){
                    isComplete = true;
                    hasTime = false;
                    ObjectCollection.SetActive(false);
                    gameObject.SetActive(false);
                    GameState.Instance.playerisOnEvent = false;
                    GC.Collect();
                    
                }else{
                    // On failure the state is reset and hasTime is set again, so the countdown
                    // resumes as soon as this object is enabled again.
                    isComplete = false;
                    hasTime = false;
                    ObjectCollection.SetActive(true);
                    currentObject = 0;
                    timeLeft = 75f;
                    RestarObjects();
                    isInProcess = false;
                    hasTime = true;
                    GC.Collect();
                    GameState.Instance.playerisOnEvent = false;
                    gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Reactivates every child, bringing back the items collected during the failed attempt.
    /// </summary>
    public void RestarObjects() {

        for (int i = 0; i < ObjectCollection.transform.childCount; i ++){
            ObjectCollection.transform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
