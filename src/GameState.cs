/*
 * Holds player stats and shared scene objects in one GameState, reached through Instance and kept
 * across scene loads. Its sound helpers copy the "SoundPlayers" object, set up and play the clip,
 * and destroy the copy 0.1 s after the clip's length. Pause flips a static flag and freezes or
 * resumes scaled time.
 */
using UnityEngine;
using System;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;


[Serializable]
//class para guardar los datos del videojuego
//class for save data
class SaveData
{
    private int Level;
    private int Hungry;
    private int Kills;
    private float Coins;

    /// <summary>
    /// Parameter order (Level, Coins, Hungry, Kills) differs from the field order, so callers must
    /// pass them by position.
    /// </summary>
    public SaveData(int Level, float Coins, int Hungry, int Kills)
    {
        this.Level = Level;
        this.Coins = Coins;
        this.Hungry = Hungry;
        this.Kills = Kills;
    }
    public float GetMoney()
    {
        return Coins;
    }
}

public class GameState : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; until then Instance returns null.
    /// </summary>
    public static GameState gameInstance = null;
    public static GameState Instance { get { return gameInstance; } }
    public int Hungry = 100;
    [Header("Player Variables")]
    public int Level;
    public float Coins;
    public int Kills;
    [Header("NPC Interaction GameObjects")]
    public GameObject PanelConversation;
    public GameObject PanelPause;
    public GameObject MobileInput;
    public GameObject MainCameraGame;
    [Header("Game Varaibles")]
    public int GhostEvent;
    public GameObject audioSource;
    public int NPCFollowing;
    public static bool pause;
    public AudioClip AudioClicMenu;
    public AudioClip AudioSelected;

    public bool playerIsTalking;
    public bool playerisOnEvent;

    public void Start()
    {
    // Found by name, so the sound helpers need an active object called "SoundPlayers" with an
    // AudioSource in the scene.
    audioSource = GameObject.Find("SoundPlayers");
  
    }

    //function to set this script as an instance for this scene
    void Awake()
    {

        if (gameInstance == null)
        {
            gameInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A later copy, such as one from a reloaded scene, removes itself and leaves the first
            // instance in place.
            Destroy(gameObject);
        }

    }
    //functions to use in the game
    public void Vibrate()
    {
        if (SystemInfo.supportsVibration)
        {
            Handheld.Vibrate();
        }
        else
        {
            Debug.LogError("supportsVibration false");
        }
    }
    public void SumKills()
    {
        Kills++;
    }

    public void CreateSound(AudioClip clip, Vector3 position, float minPitch = 90, float maxPitch = 110, float volume = 1.0f, float range = 20)
    {
        var sound = Instantiate(audioSource, position, Quaternion.identity);
        var sound_source = sound.GetComponent<AudioSource>();

        sound_source.clip = clip;
        // Pitch is picked in percent and divided by 100, so the defaults 90 to 110 give 0.9 to
        // 1.1.
        sound_source.pitch = (UnityEngine.Random.Range(minPitch, maxPitch) / 100);
        sound_source.volume = volume;
        sound_source.maxDistance = range;
        sound_source.Play();
        Destroy(sound, clip.length + 0.1f);

    }

    public void Create2DSound(AudioClip clip, float minPitch = 90, float maxPitch = 110, float volume = 1.0f)
    {
        // Placed at Camera.main, so a main camera must exist; spatialBlend 0 makes the sound fully
        // 2D, and the mixer group is cleared.
        var sound = Instantiate(audioSource, Camera.main.transform.position, Quaternion.identity);
        var sound_source = sound.GetComponent<AudioSource>();

        sound_source.clip = clip;
        sound_source.pitch = (UnityEngine.Random.Range(minPitch, maxPitch) / 100);
        sound_source.volume = volume;
        sound_source.spatialBlend = 0;
        sound_source.outputAudioMixerGroup = null;
        sound_source.Play();
        Destroy(sound, clip.length + 0.1f);

    }

    public void CreateSoundRange(AudioClip clip, Vector3 position, float volume, float start, float finish)
    {
        var sound = Instantiate(audioSource, position, Quaternion.identity);
        var sound_source = sound.GetComponent<AudioSource>();
        sound_source.clip = clip;
        sound_source.volume = volume;
        sound_source.time = start;
        sound_source.Play();
        // Stops playback after finish minus start seconds of DSP time; for example, start 2 and
        // finish 5 plays 3 s of the clip.
        sound_source.SetScheduledEndTime(AudioSettings.dspTime + (finish - start));
        Destroy(sound, clip.length + 0.1f);
    }

    public void Pause()
    {
        pause = !pause;
        // A time scale of 0 halts everything driven by scaled time, including WaitForSeconds
        // coroutines.
        Time.timeScale = pause ? 0 : 1;
    }
}
