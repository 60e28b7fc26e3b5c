/*
 * Drives the main menu scene by turning assigned GameObjects on and off in button handlers,
 * switching between the menu, options, extras, news and the play modes: first person, free-flying
 * camera, two tours, third person with character selection, and a car mini-game. Start restores
 * saved effects, tree, resolution and shadow settings from PlayerPrefs and applies them to both
 * the scene and the option widgets. Entering a play mode switches to the normal audio snapshot,
 * and MenuAbrir switches back to the underwater snapshot and requests a new rewarded video. The
 * thidpersongame flag decides whether MenuAbrir reopens the character selection panel instead of
 * the plain menu. Coroutines fetch news text, an image and a changelog from fixed URLs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class MenuCodigo : MonoBehaviour
{
//---------------------|MAIN|------------------------
	public bool thidpersongame = false;
	public GameObject Personaje;
	public GameObject Controles;
	public GameObject PersonajeTercera;
	public GameObject Menu;	
	public GameObject Camara;	
	public GameObject Tour;
	public GameObject TourTwo;
	public GameObject MenuIngame;	
	public GameObject Arboles;
	public GameObject NPC;
	public GameObject Opciones;
	public GameObject GhostCam;
    //--------------------|OPCIONES UI|--------------|
	public GameObject qualityLabel;
	public GameObject resolutionLabel;
	public GameObject toogleTree;
	public GameObject toogleNPC;
    public GameObject sliderGraficos;
    public GameObject sliderResolution;
	public GameObject toogleEffects;
	public GameObject btnVolver;
	public GameObject btnPlay;
    //--------------------|Audio|--------------|
	public AudioMixerSnapshot normalAudio;
	public AudioMixerSnapshot underwaterAudio;
	public AudioClip audioClipInicio;
	public AudioSource soruceAudioMenu;
	public GameObject SistemaDeEvents;
    //--------------------|ADMOB|--------------|
    public Admob admob;
    //--------------------|CONTROLLER MOBILE|--------------|
    public GameObject controllerMobileThird;
    public TouchButton botonesMobilTouch;
    public GameObject versionText;
    public GameObject btnPublicidad;
    public GameObject btnPublicidad2;
    public GameObject btnMiniGame;
    public GameObject panelJuego;
    public GameObject MiniGameCarOb;
    /// <summary>
    /// ShutdownEffects switches all of these on or off together and dereferences each entry, so no
    /// element may be left unassigned.
    /// </summary>
    public UnityEngine.PostProcessing.PostProcessingBehaviour[] effectosArray;
    //--------------------|Lists UI|--------------|
    public GameObject MenList;
    public GameObject GirlsList;

    //--------------------|SELECCION NPC|--------------|
    public GameObject panelSeleccion;
    public GameObject CamaraTerceraPersona;
    public CharacterSelector CharacterSelector;
    bool isInGame = false;
    public AudioClip audioClic;
//--------------------|NOTICIAS|--------------|
    public Text texto;
    public Text textoChangelogs;
    public Image sprite1;
    public GameObject [] panelNew;
    /// <summary>
    /// LoadText, LoadImage and LoadChangelog read these fixed addresses, and the text responses are
    /// displayed exactly as downloaded.
    /// </summary>
    string newsUrl = "http://sim-news.example/assets/sim/news.txt";
    string imageUrl = "http://sim-news.example/assets/sim/img.png";
    string changelogUrl = "http://sim-news.example/assets/sim/changeslog.txt";
    public GameObject Extras;

    //--------------------|MAIN CODIGO|------------------------
    void Start ()
	{
        // Requesting a video at startup lets BotonPublicidad and IsRewardReady find one already
        // loaded.
        admob.RequestRewardBasedVideo();
        versionText.GetComponent<Text>().text = Application.version;

        // SetupToggleButton first writes the saved value (default on) into the UI toggle found at
        // the path GetGameObjectPath builds. The same value is then applied and saved again by
        // ToggleEffects and ToggleTree.
        ToggleEffects(SetupToggleButton(GetGameObjectPath(toogleEffects), "showEffects", true));
        ToggleTree(SetupToggleButton(GetGameObjectPath(toogleTree), "showTree", true));
        // NPCs always start hidden, and this call overwrites showNPC with 0. PlayGame later turns
        // them on.
        ToggleNPC(false);
        // Resolution defaults to 4 and shadows to 0. Both are clamped to 0–5, the range that
        // ChangeShadowQuality's switch handles.
        ChangeResolution(Mathf.Clamp(PlayerPrefs.GetInt("Resolution", 4), 0, 5));
        ChangeShadowQuality(Mathf.Clamp(PlayerPrefs.GetInt("shadows", 0), 0, 5));
        // The Change calls above have already saved the clamped values, so these reads return
        // those values rather than the defaults.
        sliderResolution.GetComponent<Slider>().value = PlayerPrefs.GetInt("Resolution");
        sliderGraficos.GetComponent<Slider>().value = PlayerPrefs.GetInt("shadows");

        underwaterAudio.TransitionTo(0);
    }

	void Update()
	{    		
	}

	public void Salirdeljuego ()
	{
			Application.Quit();
	}

	public void IniciarJuego ()
	{
        thidpersongame = false;
        isInGame = true;
        soruceAudioMenu.PlayOneShot(audioClipInicio);
        normalAudio.TransitionTo(0);        
        Personaje.SetActive (true);
		Controles.SetActive (true);
        Extras.SetActive(false);
        Camara.SetActive (false);
		MenuIngame.SetActive (true);
		System.GC.Collect ();
     
    }

    //Fly Mode
    public void IniciarGhostcam ()
	{
        thidpersongame = false;
        isInGame = true;
        soruceAudioMenu.PlayOneShot(audioClipInicio);
        normalAudio.TransitionTo(0);
        GhostCam.SetActive (true);
		Controles.SetActive (true);
		Menu.SetActive (false);
		Camara.SetActive (false);
		Opciones.SetActive (false);
		MenuIngame.SetActive (true);
		Cursor.visible = true;
	}

    //Inicio tour
	public void IniciarTour (int modo)
	{
        thidpersongame = false;
        isInGame = true;
        soruceAudioMenu.PlayOneShot(audioClipInicio);
        normalAudio.TransitionTo(0);
        if (modo == 0) {            
            Tour.SetActive(true);
        } else if (modo == 1) {
            TourTwo.SetActive(true);
        }        
		System.GC.Collect ();
		Menu.SetActive (false);
		Camara.SetActive (false);
		MenuIngame.SetActive (true);
    }

    //Ir al menu
    public void MenuAbrir ()
	{
        System.GC.Collect();
        soruceAudioMenu.PlayOneShot(audioClipInicio);
        underwaterAudio.TransitionTo(0f);        
        Personaje.SetActive (false);
        GhostCam.SetActive (false);
		Tour.SetActive (false);
        TourTwo.SetActive(false);
        Controles.SetActive(false);
		Menu.SetActive (true);
		Camara.SetActive (true);
		MenuIngame.SetActive (false);
        // Clearing the selection before selecting btnPlay again makes the EventSystem reselect it
        // even if it was already selected. This gives keyboard and gamepad navigation a starting
        // point.
        SistemaDeEvents.GetComponent<EventSystem>().firstSelectedGameObject = btnPlay;
        SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(null);
		SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(btnPlay);

        // In the third-person case this overrides the menu state set above. It hides Menu and both
        // cameras, then shows the selection panel and character again after
        // CharacterSelector.resetPositionPlay.
        if (thidpersongame == true)
        {
            CharacterSelector.resetPositionPlay();
            Camara.SetActive(false);
            CamaraTerceraPersona.SetActive(false);
            Menu.SetActive(false);
            panelSeleccion.SetActive(true);
            PersonajeTercera.SetActive(true);
            controllerMobileThird.SetActive(false);
            thidpersongame = true;

        }

		isInGame = false;


        // A fresh rewarded video is requested on every return to the menu.
        admob.RequestRewardBasedVideo();


    }

    //Opciones
    public void OpcionesVer ()
	{
        soruceAudioMenu.PlayOneShot(audioClic);
        Menu.SetActive (false);
		Opciones.SetActive (true);
        SistemaDeEvents.GetComponent<EventSystem>().firstSelectedGameObject = btnVolver;
		SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(null);
		SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(btnVolver);
        System.GC.Collect();
    }
	
	//Opciones
	public void OpcionesSalir ()
	{
        soruceAudioMenu.PlayOneShot(audioClic);
        Menu.SetActive (true);
		Opciones.SetActive (false);
        SistemaDeEvents.GetComponent<EventSystem>().firstSelectedGameObject = btnPlay;
		SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(null);
		SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(btnPlay);
	}

	/// <summary>
	/// When a video is loaded, this shows it, immediately requests the next one and hides
	/// btnPublicidad2. Otherwise it only requests a video, so a later press can succeed.
	/// </summary>
	public void BotonPublicidad ()
	{   
        soruceAudioMenu.PlayOneShot(audioClic);
        if (admob.RewardIdLoaded ()) {
			admob.ShowRewardBasedVideo ();
            admob.RequestRewardBasedVideo();
            btnPublicidad2.SetActive(false);
        } else {
            admob.RequestRewardBasedVideo ();
		}
	}
    /// <summary>
    /// Opens the mini-game panel from Extras. StartMiniGameCar starts the game, and
    /// Back_tomenu_miniGame returns to Extras.
    /// </summary>
    public void MiniGameCar ()
    {
        soruceAudioMenu.PlayOneShot(audioClipInicio);
        Extras.SetActive(false);
        panelJuego.SetActive(true);
        SistemaDeEvents.GetComponent<EventSystem>().firstSelectedGameObject = btnMiniGame;
        SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(null);
        SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(btnMiniGame);
    }
    public void StartMiniGameCar ()
    {
        soruceAudioMenu.PlayOneShot(audioClipInicio);
        normalAudio.TransitionTo(0);
        isInGame = true;
        Camara.SetActive(false);
        panelJuego.SetActive(false);
        MiniGameCarOb.SetActive(true);
    }


    //seleccion del personaje
    public void Back_tomenu()
    {
        soruceAudioMenu.PlayOneShot(audioClic);
        SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(null);
        Camara.SetActive(true);
        Menu.SetActive(true);
        panelSeleccion.SetActive(false);
        PersonajeTercera.SetActive(false);
    }

    

    public void Back_tomenu_miniGame()
    {
        soruceAudioMenu.PlayOneShot(audioClic);
        SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(null);
        panelJuego.SetActive(false);
        Extras.SetActive(true);
    }

    

    //Toggles
    public void ToggleTree(bool active)
	{
        Arboles.SetActive(active);
        PlayerPrefs.SetInt("showTree", active ? 1 : 0);
    }
	public void ToggleNPC(bool active)
	{
		NPC.SetActive(active);
		PlayerPrefs.SetInt("showNPC", active ? 1 : 0);
    }
    public void ToggleEffects(bool active)
    {
        PlayerPrefs.SetInt("showEffects", active ? 1 : 0);
        ShutdownEffects(active);
    }
    /// <summary>
    /// Reads pref, falling back to defaultState, and sets the Toggle found with transform.Find at
    /// that path. It returns the same value so the caller can apply it.
    /// </summary>
    bool SetupToggleButton(string toggle, string pref, bool defaultState)
	{
		transform.Find(toggle).GetComponent<Toggle>().isOn = (PlayerPrefs.GetInt(pref, defaultState ? 1 : 0) == 1);
		return PlayerPrefs.GetInt(pref, defaultState ? 1 : 0) == 1;
	}
	/// <summary>
	/// Walks up the parents to the root, prepending each name. For example, Toggle under Options
	/// under Canvas gives /Canvas/Options/Toggle.
	/// </summary>
	public static string GetGameObjectPath(GameObject obj)
	{
		string path = "/" + obj.name;
		while (obj.transform.parent != null)
		{
			obj = obj.transform.parent.gameObject;
			path = "/" + obj.name + path;

			
		}
		return path;
	}

	//shadow quality array
	public void ChangeShadowQuality(float newQuality)
	{
		switch ((int)newQuality)
		{
            case 0:
                GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.None;
                QualitySettings.SetQualityLevel(0);
                ShutdownEffects(false);
                ToggleEffects(false);
                break;
			case 1:
                GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.None;
                QualitySettings.SetQualityLevel(1);
                ShutdownEffects(false);
                ToggleEffects(false);
                break;
			case 2:
                GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.Hard;
                GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
                QualitySettings.shadowDistance = 10;
                QualitySettings.SetQualityLevel(2);
                ShutdownEffects(false);
                ToggleEffects(false);
                break;
			case 3:
                GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.Hard;
                GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
                QualitySettings.shadowDistance = 30;
                ToggleEffects(false);
                QualitySettings.SetQualityLevel(3);
                break;
			case 4:
                GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.Hard;
                GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
                QualitySettings.shadowDistance = 30;
                QualitySettings.SetQualityLevel(4);
                break;
			case 5:
                GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.Soft;
                GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.High;
                QualitySettings.shadowDistance = 50;
                QualitySettings.SetQualityLevel(5);
                ShutdownEffects(true);
                ToggleEffects(true);
                break;
		}
		// Saved as an int so Start can restore it. The label's TextoUI key becomes, for example,
		// ui_quality3 before UpdateText is called.
		PlayerPrefs.SetInt("shadows", (int)newQuality);
		qualityLabel.GetComponent<TextoUI>().key = "ui_quality" + (int)newQuality;
		qualityLabel.GetComponent<TextoUI>().UpdateText();
		// These are reapplied on every quality change: a 30 fps target with vSync off so the
		// target governs frame pacing, no MSAA, and a screen that never sleeps.
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
		QualitySettings.antiAliasing = 0;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

    //post effects
    public void ShutdownEffects(bool acction)
    {
        foreach (var fx in effectosArray)
        {
            fx.enabled = acction;
        }
    }

    /// <summary>
    /// Enables both reward buttons only while a video is loaded. The buttons reflect the state at
    /// the moment of the call.
    /// </summary>
    public void IsRewardReady()
	{
		if (admob.RewardIdLoaded ()) {
			btnPublicidad.GetComponent<Button> ().interactable = true;
            btnPublicidad2.GetComponent<Button> ().interactable = true;
        } else {
			btnPublicidad.GetComponent<Button> ().interactable = false;
            btnPublicidad2.GetComponent<Button> ().interactable = false;
        }
	}

	/// <summary>
	/// First step of third-person play: it shows the selection panel and the character, and
	/// PlayGame continues from there. Setting thidpersongame is what makes MenuAbrir come back to
	/// this panel.
	/// </summary>
	public void IniciarJuegoTercera ()
	{
        SistemaDeEvents.GetComponent<EventSystem>().SetSelectedGameObject(null);
        Camara.SetActive(false);
		Menu.SetActive(false);
        panelSeleccion.SetActive(true);
		PersonajeTercera.SetActive (true);
        thidpersongame = true;
    }

    //desde seleccion del personaje
    public void PlayGame()
    {
        isInGame = true;
        panelSeleccion.SetActive(false);
        CamaraTerceraPersona.SetActive(true);
        controllerMobileThird.SetActive(true);
        soruceAudioMenu.PlayOneShot(audioClipInicio);
        normalAudio.TransitionTo(0);
        System.GC.Collect();
        ToggleNPC(true);
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    //Resolution
    //array resoluciones
    public void ChangeResolution(float newResolution)
	{
		PlayerPrefs.SetInt("Resolution", (int)newResolution);
		resolutionLabel.GetComponent<TextoUI>().key = "ui_res" + (int)newResolution;
		resolutionLabel.GetComponent<TextoUI>().UpdateText();
    }

    /// <summary>
    /// Loads the scene named Intro_TelriRa, which must be included in the build.
    /// </summary>
    public void RestarGame()
    {        
        UnityEngine.SceneManagement.SceneManager.LoadScene("Intro_TelriRa");
    }
    //Noticias
    public void Seenewandchangelogs()
    {
        SeeNews();
        SeeChangelogs();

        Menu.SetActive(false);
        panelNew[0].SetActive(true);
        panelNew[1].SetActive(true);
        Camara.GetComponent<Camera>().farClipPlane = 1f;
        NPC.SetActive(false);
    }
    /// <summary>
    /// panelNew[1] and panelNew[2] swap between news and changelog, while panelNew[0] stays active.
    /// The array needs at least three entries.
    /// </summary>
    public void Seechangelog()
    {
        panelNew[1].SetActive(false);
        panelNew[2].SetActive(true);
    }
    public void SeeNew()
    {
        panelNew[2].SetActive(false);
        panelNew[1].SetActive(true);
    } 
    public void SeeNews()
    {
        StartCoroutine(LoadText());
        StartCoroutine(LoadImage());
    }
    public void CloseNewsChangeLogs()
    {
       System.GC.Collect();
        Camara.GetComponent<Camera>().farClipPlane = 1000f;
        // showNPC holds the last ToggleNPC value: Start stores 0 and PlayGame stores 1. NPCs
        // therefore reappear only after third-person play has begun.
        NPC.SetActive(PlayerPrefs.GetInt("showNPC", 1) == 1);
        Menu.SetActive(true);
        panelNew[0].SetActive(false);
        panelNew[1].SetActive(false);
        panelNew[2].SetActive(false);
    }    
    public void SeeChangelogs()
    {
        StartCoroutine(LoadChangelog());
    }


    /// <summary>
    /// The yield waits for the download, and the using block disposes the request after its text is
    /// copied.
    /// </summary>
    IEnumerator LoadText()
    {
        using (WWW www = new WWW(newsUrl))
        {
            yield return www;
            texto.text = www.text; // set the text in the menuscene to display your text
        }
    }

    /// <summary>
    /// The sprite covers the whole downloaded texture, with its pivot at the bottom-left
    /// (Vector2.zero). The request is disposed after the sprite is built.
    /// </summary>
    IEnumerator LoadImage()
    {
        WWW www = new WWW(imageUrl);
        try
        {
            yield return www;
        }
        finally
        {
            sprite1.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), Vector2.zero);
            www.Dispose();
        }
    }
    /// <summary>
    /// Same pattern as LoadImage, copying the response text into textoChangelogs before disposing.
    /// </summary>
    IEnumerator LoadChangelog()
    {
        WWW www = new WWW(changelogUrl);
        try
        {
            yield return www;
        }
        finally
        {
            textoChangelogs.text = www.text; // set the text in the menuscene to display your text
            www.Dispose();
        }
    }


    public void BackExtras()
    {
        soruceAudioMenu.PlayOneShot(audioClic);
        Extras.SetActive(false);
        Menu.SetActive(true);
    }
    public void OpenExtras()
    {
        soruceAudioMenu.PlayOneShot(audioClic);
        Menu.SetActive(false);
        Extras.SetActive(true);
    }
}
