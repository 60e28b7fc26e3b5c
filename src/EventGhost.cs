/*
 * Runs a scripted ghost sequence in three triggered steps and then a collection of three notes,
 * saving progress in PlayerPrefs so a reload resumes where the player stopped. Start reads the
 * saved step, chapter and collected-note count, and re-places items already taken. Update polls
 * the EventCollider triggers, switches the scene to night, and moves currentevent from 0 to 3 as
 * each trigger fires. At step 3 the player reads note currentnote, then picks up its item, and
 * TakeItem advances the count. The first trigger also starts a coroutine chain (EventGhost1, then
 * ShowEventTitle, then ActiveInputsFunction) that plays a cutscene and hands control back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class EventGhost : MonoBehaviour
{
    /// <summary>
    /// Closed and disabled while the opening cutscene runs; RevertGame enables it again but does
    /// not reopen it.
    /// </summary>
    public DoorSystem door;

    public GameObject Ghost;
    /// <summary>
    /// Triggers for the three steps, indexed 0 to 2; Update reads playerIsOnEvent on each one and
    /// destroys the component once its step fires.
    /// </summary>
    public EventCollider[] eventCollider;
    /// <summary>
    /// While true, Update does nothing at all; it is set when the opening cutscene starts and
    /// cleared at the end of ActiveInputsFunction.
    /// </summary>
    public bool isOnEvent = false;
    public GameObject soundGame;
    public GameObject Particles;
    public GameObject blood;
    public GameObject principalSound;
    public GameObject sun;

    public GameObject canvastexto;
    public GameObject PanelNotaS;
    public GameObject panelnota;
    public GameObject panelLateralNotas;

    /// <summary>
    /// skyOriginal is put back by MakeDay; SkyNigh is applied by MakeNight.
    /// </summary>
    public Material skyOriginal;
    public Material SkyNigh;
    /// <summary>
    /// fogColor is applied at night; currentFogColor holds the fog colour that MakeNight saved, so
    /// MakeDay can restore it.
    /// </summary>
    public Color fogColor;
    public Color currentFogColor;
    /// <summary>
    /// Each entry needs a child at "LamparaHigh/Ligth" with a Light, or MakeNight and MakeDay throw
    /// when they read gameObject from a null Find result.
    /// </summary>
    public GameObject[] LightsCollection;
    /// <summary>
    /// GhostItems, GhostNotes and GhostNotesUI are parallel arrays indexed by note number 0 to 2;
    /// ItemsPositons gives the spot where each taken item is placed.
    /// </summary>
    public GameObject[] GhostItems;
    public GameObject[] GhostNotes;
    public GameObject[] GhostNotesUI;
    public GameObject[] ItemsPositons;

    public GameObject EventTwo;
    public GameObject EventThree;

    public bool isActive = false;
    /// <summary>
    /// Guards MakeNight and MakeDay, so calling them every frame applies the change only once.
    /// </summary>
    public bool isNight = false;
    public bool isGhostEvent = false;
    public bool secondEvent = false;
    public bool isOnNote = false;

    /// <summary>
    /// Filled in Start with three localized texts and indexed by currentnote.
    /// </summary>
    public string[] StoryText;
    /// <summary>
    /// currentnote is the note in progress, 0 to 3, where 3 means all are collected; finalnote
    /// mirrors the count saved under "GhostEvent1".
    /// </summary>
    public int currentnote = 0;
    public int finalnote = 0;
    private bool CollectinNotes;

    public GameObject PanelText;
    public GameObject[] TitleText;

    public AudioClip NoteClipOpen;

    /// <summary>
    /// GhostEnable and ActiveInputs are built in Start and kept, so StartCoroutine resumes these
    /// stored enumerators instead of fresh ones.
    /// </summary>
    IEnumerator GhostEnable;
    IEnumerator ShowTitleEnu;
    IEnumerator ActiveInputs;

    public GameObject CutSceneCamera;
    public GameObject PlayerGame;

    /// <summary>
    /// Saved step under "GhostCurrentEvent": 0 not started, 1 waiting for trigger 1, 2 waiting for
    /// trigger 2, 3 collecting notes.
    /// </summary>
    public int currentevent;

    /// <summary>
    /// Saved under "GhostChapter"; PositionObject moves it from 0 to 1 once all three items are
    /// taken.
    /// </summary>
    public int currentChapter;

    // Start is called before the first frame update
    void Start()
    {
        // With the default 0 for both keys, a new game starts at chapter 0, step 0.
        currentevent = PlayerPrefs.GetInt("GhostCurrentEvent", 0);
        currentChapter = PlayerPrefs.GetInt("GhostChapter", 0);
        ActiveInputs = ActiveInputsFunction();
        GhostEnable = DisableGhost();
        // Read with no default, so it is 0 when the key has never been saved.
        finalnote = PlayerPrefs.GetInt("GhostEvent1");
        StoryText = new string[3];
        // Loads keys "ghost_event1" to "ghost_event3"; for example, i = 0 gives "ghost_event1".
        for (int i = 0; i < StoryText.Length; i++){
            StoryText[i] = LanguageManager.GetText("ghost_event" + (i + 1));
        }

        // Re-places the items already taken before the first Update; with a saved count of 3 this
        // also advances the chapter.
        PositionObject();
        // Resumes at the saved count. For example, 2 collected makes note index 2 the next one to
        // read.
        if(finalnote > 0){
            currentnote = finalnote;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isOnEvent)
        {
            if (currentChapter == 0)
            {
                if (eventCollider[0].playerIsOnEvent)
                {
                    Debug.Log("Inicia");

                    MakeNight();

                    // PlayerGame is taken from whoever entered the trigger; the note handling,
                    // Close_note, OpenNote and ActiveInputsFunction all read it later.
                    PlayerGame = eventCollider[0].playerEnter;

                    // The player, its controller, the mobile input, the pause panel and the main
                    // camera are hidden while the cutscene camera runs; ActiveInputsFunction turns
                    // each of them back on.
                    PlayerGame.SetActive(false);
                    PlayerGame.GetComponent<CharacterControllerUser>().enabled = false;

                    GameState.Instance.MobileInput.SetActive(false);
                    GameState.Instance.PanelPause.SetActive(false);
                    GameState.Instance.MainCameraGame.SetActive(false);
                    eventCollider[0].enabled = false;
                    CutSceneCamera.SetActive(true);
                    door.CloseDoor();
                    door.enabled = false;
                    Particles.SetActive(true);
                    blood.SetActive(true);

                    // Blocks Update until ActiveInputsFunction clears it: 5 s in EventGhost1 plus
                    // 6 s for the title plus 5 s before input returns, about 16 s in all.
                    isOnEvent = true;
                    GameState.Instance.playerisOnEvent = true;

                    StartCoroutine(EventGhost1());
                  
                    eventCollider[0].GetComponent<EventCollider>().enabled = false;
                    eventCollider[0].playerIsOnEvent = false;
                    // With the component destroyed and isOnEvent set, this opening runs once per
                    // scene load.
                    Destroy(eventCollider[0]);
                    // Branches on the saved step so a reload mid-chapter reopens the right
                    // trigger. 0 begins step 1; 1 re-enables EventTwo; 2 re-enables EventThree; 3
                    // re-shows the current note and item if fewer than 3 are collected.
                    if (currentevent == 0)
                    {
                        Debug.Log("1");

                        // The step is saved at once, so quitting before trigger 1 still resumes at
                        // step 1.
                        currentevent = 1;
                        PlayerPrefs.SetInt("GhostCurrentEvent", currentevent);
                        EventTwo.SetActive(true);
                    }
                    else if (currentevent == 1)
                    {
                        EventTwo.SetActive(true);
                    }
                    else if (currentevent == 2)
                    {
                        Debug.Log("2");
                        EventThree.SetActive(true);
                    }
                    else if (currentevent == 3)
                    {
                        Debug.Log("3");
                        EventTwo.SetActive(false);

                        // With 3 notes collected there is no note left to show, so it skips
                        // indexing past the last one.
                        if (finalnote < 3)
                        {
                            Ghost.SetActive(false);

                            canvastexto.SetActive(true);
                            panelLateralNotas.SetActive(true);

                            GhostNotes[currentnote].SetActive(true);
                            GhostItems[currentnote].SetActive(true);
                            GhostNotesUI[currentnote].SetActive(true);
                        }
                        Debug.Log("3");
                    }
                }
            }

            if (currentChapter == 0)
            {
                // Counts only at step 1. It advances to step 2, plays "Next1", swaps EventTwo for
                // EventThree, and GhostEnable hides the ghost 5 s later.
                if (eventCollider[1].playerIsOnEvent && currentevent == 1)
                {
                    MakeNight();
                    Ghost.SetActive(true);
                    currentevent = 2;
                    PlayerPrefs.SetInt("GhostCurrentEvent", currentevent);
                    Ghost.GetComponent<Animator>().SetTrigger("Next1");
                    EventTwo.SetActive(false);
                    EventThree.SetActive(true);
                    StartCoroutine(GhostEnable); // En este se desactiva
                    eventCollider[1].playerIsOnEvent = false;
                    eventCollider[1].enabled = false;
                    Destroy(eventCollider[1]);
                }

                if (eventCollider[2].playerIsOnEvent && currentevent == 2)
                {
                    MakeNight();

                    Ghost.SetActive(false);
                    Ghost.SetActive(true);

                    Ghost.GetComponent<Animator>().SetTrigger("Next2");
                    GhostNotes[0].SetActive(true);
                    EventThree.SetActive(false);

                    canvastexto.SetActive(true);
                    // A new enumerator is needed because the one started at step 1 has already run
                    // to its end, and starting it again would not hide the ghost.
                    GhostEnable = DisableGhost();
                    StartCoroutine(GhostEnable);
                    currentevent = 3;
                    eventCollider[2].playerIsOnEvent = false;
                    Destroy(eventCollider[2]);
                    PlayerPrefs.SetInt("GhostCurrentEvent", currentevent);
                    // Destroy takes effect at the end of the frame, so this write still reaches
                    // the component.
                    eventCollider[2].enabled = false;
                }

                // Each frame while notes remain, the player first reads note currentnote and then
                // picks up the matching item; both use F or the "Talk" button.
                if (currentevent == 3 && currentnote < 3){

                    // Reading freezes the player and the camera, shows StoryText[currentnote],
                    // swaps the side list for the note panel, and reveals this note's item;
                    // Close_note gives control back.
                    if (GhostNotes[currentnote].GetComponent<EventCollider>().playerIsOnEvent){
                        if (Input.GetKeyDown(KeyCode.F) || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Talk")){
                            GameState.Instance.Create2DSound(NoteClipOpen, 90, 110, 1.0f);
                            PlayerGame.GetComponent<CharacterControllerUser>().enabled = false;
                            GameState.Instance.MainCameraGame.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().enabled = false;
                            GameState.Instance.MobileInput.SetActive(false);
                            Ghost.SetActive(false);

                            panelnota.GetComponent<Text>().text = StoryText[currentnote];
                            GhostNotesUI[currentnote].SetActive(true);
                            panelLateralNotas.SetActive(false);
                            PanelNotaS.SetActive(true);
                            GhostItems[currentnote].SetActive(true);
                            isOnNote = true;
 
                            // The note's collider is turned off and its flag cleared, so the same
                            // note cannot be opened again where it lies.
                            GhostNotes[currentnote].GetComponent<CapsuleCollider>().enabled = false;

                            GhostNotes[currentnote].GetComponent<EventCollider>().playerIsOnEvent = false;
                        }
                    }

                    // The collider and flag are cleared before TakeItem raises currentnote, so
                    // next frame the next index is checked and this item is not counted twice.
                    if (GhostItems[currentnote].GetComponent<EventCollider>().playerIsOnEvent){
                        if (Input.GetKeyDown(KeyCode.F) || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Talk")){
                  
                            // Skips the pickup sound when no player was recorded.
                            if (PlayerGame != null)
                            {
                                GameState.Instance.Create2DSound(PlayerGame.GetComponent<PlayerActions>().audiopickup, 90, 110, 1.0f);
                            }

                            GhostItems[currentnote].GetComponent<CapsuleCollider>().enabled = false;

                            GhostItems[currentnote].GetComponent<EventCollider>().playerIsOnEvent = false;
                            TakeItem();
                        }
                    }
                }
            }

            // Chapter 1 only keeps the scene dark; the isNight guard in MakeNight stops any
            // repeated work.
            if(currentChapter == 1){
                MakeNight();
                Debug.Log("Capitulo 2");
            }
        }
    }

    /// <summary>
    /// Counts a taken item, saves it, and re-places the collected items. For example, going from 2
    /// to 3 saves 3, PositionObject moves the game to chapter 1, and the note UI is hidden instead
    /// of a fourth note being shown.
    /// </summary>
    public void TakeItem()
    {
        currentnote++;
        PlayerPrefs.SetInt("GhostEvent1", currentnote);
        PositionObject();

        if (currentnote < 3){
            GhostNotes[currentnote].SetActive(true);
        }else{
            canvastexto.SetActive(false);
            panelLateralNotas.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the note panel and gives back the player and camera control that OpenNote or the
    /// reading step in Update took; it needs PlayerGame to be set.
    /// </summary>
    public void Close_note()
    {
        
        System.GC.Collect();
        // Only a note read where it lies is hidden; one reopened from the side list is not.
        if (isOnNote)
        {
            GhostNotes[currentnote].SetActive(false);
            isOnNote = false;
        }
        PanelNotaS.SetActive(false);
        panelLateralNotas.SetActive(true);
        GameState.Instance.Create2DSound(NoteClipOpen, 90, 110, 1.0f);
        PlayerGame.GetComponent<CharacterControllerUser>().enabled = true;
        GameState.Instance.MainCameraGame.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().enabled = true;
        GameState.Instance.MobileInput.SetActive(true);
    }

    /// <summary>
    /// Reopens an already-read note from the side list, where number indexes StoryText (0 to 2). It
    /// leaves isOnNote false, so Close_note does not hide a note in the world.
    /// </summary>
    public void OpenNote(int number){

        GameState.Instance.Create2DSound(NoteClipOpen, 90, 110, 1.0f);
        GameState.Instance.MainCameraGame.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().enabled = false;
        PlayerGame.GetComponent<CharacterControllerUser>().enabled = false;
        GameState.Instance.MobileInput.SetActive(false);
        panelLateralNotas.SetActive(false);
        panelnota.GetComponent<Text>().text = StoryText[number];
        PanelNotaS.SetActive(true);
    }

    /// <summary>
    /// A disabled collider can be re-enabled later. destroyCollider removes it for good.
    /// </summary>
    public void DisableCollider(GameObject item, bool destroyCollider){
        item.GetComponent<CapsuleCollider>().enabled = false;
        if(destroyCollider){
            Destroy(item.GetComponent<CapsuleCollider>());
        }
    }

    /// <summary>
    /// Re-reads the saved count and puts each collected item at its ItemsPositons slot, active but
    /// with its collider off. Counts 1 and 2 only disable the colliders, so they can come back;
    /// count 3 destroys them. Any other count changes nothing.
    /// </summary>
    public void PositionObject(){

        finalnote = PlayerPrefs.GetInt("GhostEvent1");
        if (finalnote == 1){
            GhostItems[0].transform.position = ItemsPositons[0].transform.position;
            GhostItems[0].SetActive(true);
            DisableCollider(GhostItems[0], false);
        }else if (finalnote == 2){
            GhostItems[0].transform.position = ItemsPositons[0].transform.position;
            GhostItems[0].SetActive(true);
            DisableCollider(GhostItems[0], false);

            GhostItems[1].transform.position = ItemsPositons[1].transform.position;
            GhostItems[1].SetActive(true);
            DisableCollider(GhostItems[1], false);
        }else if (finalnote == 3){
            GhostItems[0].transform.position = ItemsPositons[0].transform.position;
            GhostItems[0].SetActive(true);
            DisableCollider(GhostItems[0], true);

            GhostItems[1].transform.position = ItemsPositons[1].transform.position;
            GhostItems[1].SetActive(true);
            DisableCollider(GhostItems[1], true);

            GhostItems[2].transform.position = ItemsPositons[2].transform.position;
            GhostItems[2].SetActive(true);
            DisableCollider(GhostItems[2], true);

            // Runs only once for chapter 0: it moves to chapter 1, step 0, and saves both values.
            if(currentChapter == 0){
                currentChapter = 1;
                currentevent = 0;
                PlayerPrefs.SetInt("GhostChapter", currentChapter);
                PlayerPrefs.SetInt("GhostCurrentEvent", currentevent);
            }
        }
    }

    /// <summary>
    /// Reverses MakeNight by turning the lamps off, restoring the saved fog colour, setting the sun
    /// to 1.0 and putting the original skybox back; it does nothing unless it is night.
    /// </summary>
    public void MakeDay()
    {
        if (isNight)
        {
            isNight = false;
            for (int i = 0; i < LightsCollection.Length; i++)
            {
                var Lampara = LightsCollection[i].transform.Find("LamparaHigh/Ligth").gameObject;
                Lampara.GetComponent<Light>().enabled = false;
            }
            RenderSettings.fogColor = currentFogColor;
            sun.GetComponent<Light>().intensity = 1.0f;
            RenderSettings.skybox = skyOriginal;
            isGhostEvent = false;
        }
    }

    public void MakeNight()
    {
        if (!isNight)
        {
            RenderSettings.skybox = SkyNigh;
            // The current fog colour is saved before it is overwritten; the isNight guard stops a
            // second call from replacing the saved colour with the night colour.
            currentFogColor = RenderSettings.fogColor;
            RenderSettings.fogColor = fogColor;
            sun.GetComponent<Light>().intensity = 0.03f;
            for (int i = 0; i < LightsCollection.Length; i++)
            {
                var Lampara = LightsCollection[i].transform.Find("LamparaHigh/Ligth").gameObject;
                Lampara.GetComponent<Light>().enabled = true;
            }
            // Silences the main sound source; the sun drops to 0.03 and every lamp is turned on.
            principalSound.GetComponent<AudioSource>().volume = 0f;
            isNight = true;
        }
    }

    /// <summary>
    /// Five seconds into the cutscene, it shows the ghost with the "Next" trigger and queues the
    /// chapter title 6 s later.
    /// </summary>
    IEnumerator EventGhost1()
    {
        yield return new WaitForSeconds(5.0f);

        Ghost.SetActive(true);
        Ghost.GetComponent<Animator>().SetTrigger("Next");

        ShowTitle(currentChapter, 6f);
    }

    /// <summary>
    /// Stores the enumerator so that ShowEventTitle can stop itself through it.
    /// </summary>
    public void ShowTitle(int id, float time){
        ShowTitleEnu = ShowEventTitle(id, time);
        StartCoroutine(ShowTitleEnu);
    }

    IEnumerator ShowEventTitle(int id, float time)
    {
        yield return new WaitForSeconds(time);
        // Adds one so that chapter 0 is shown as 1; then it starts ActiveInputs, which was built
        // once in Start.
        ShowTitlePanel(id + 1);
        StopCoroutine(ShowTitleEnu);
        StartCoroutine(ActiveInputs);
    }

    /// <summary>
    /// Five seconds after the title, it reverses each step of the cutscene setup, clears the
    /// effects through RevertGame, and lets Update run again.
    /// </summary>
    IEnumerator ActiveInputsFunction()
    {
        yield return new WaitForSeconds(5.0f);
        Debug.Log("Activar controles");

        PlayerGame.SetActive(true);
        PlayerGame.GetComponent<CharacterControllerUser>().enabled = true;
        CutSceneCamera.SetActive(false);

        GameState.Instance.MobileInput.SetActive(true);
        GameState.Instance.PanelPause.SetActive(true);
        GameState.Instance.MainCameraGame.SetActive(true);
        RevertGame();
        isOnEvent = false;
    }

    public void ShowTitlePanel(int id)
    {
        // Title is the localized "ghost_chapter", a space and the number; the subtitle key appends
        // the number, so id 1 reads "ghost_chaptert1".
        TitleText[0].GetComponent<Text>().text = LanguageManager.GetText("ghost_chapter") + " " +  id;
        TitleText[1].GetComponent<Text>().text = LanguageManager.GetText("ghost_chaptert" + id);
        PanelText.SetActive(true);
    }

    /// <summary>
    /// Undoes the opening trigger's effects: the door works again, the particles and blood are
    /// hidden, and the ghost is turned off.
    /// </summary>
    public void RevertGame(){
        door.enabled = true;
        Particles.SetActive(false);
        blood.SetActive(false);
        Ghost.SetActive(false);
    }

    /// <summary>
    /// Hides the ghost 5 s after a step's animation is triggered.
    /// </summary>
    IEnumerator DisableGhost(){
        yield return new WaitForSeconds(5.0f);
        Ghost.SetActive(false);
        StopCoroutine(GhostEnable);
    }
}
