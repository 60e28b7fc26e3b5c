/*
 * Runs the title screen, options, pause screen and in-game overlay by switching entries of
 * PanelMenu on and off and by showing or hiding the menu camera, player, NPC, trees and controller
 * objects. Start applies each saved PlayerPrefs option through the same Toggle and Change methods
 * the UI calls, and each of those methods writes its value back to PlayerPrefs. Play moves through
 * PlayMainGame, then StarGame; OpenPause, TeleportPlayer and PlayMainGameBack handle the paused
 * and return states, and GameState.pause decides which panel gets controller focus. Coroutines
 * poll for a rewarded video ad and download news, changelog and image content into UI elements.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.PostProcessing; //post-process effects
using UnityStandardAssets.CrossPlatformInput;

public class MenuGame : MonoBehaviour
{
    //Loading extras
    [Header("MENU GAME")]
    private bool isLoadExtras;
    private RectTransform objectRectTransform;
    /// <summary>
    /// Load assigns this only after its 0.1 second wait, so it is still null during the first
    /// frames of a load.
    /// </summary>
    private AsyncOperation async;
    public Image loader;
    /// <summary>
    /// Load sets this to the loader's current rect width, and Update then widens it each frame
    /// while isLoadExtras is set.
    /// </summary>
    private float loaderWidth;
    public GameObject MainMenu;
    public GameObject LoadPanel;
    public GameObject CameraMenu;
    public GameObject NPC;
    public GameObject Arboles;
    public GameObject Player;
    public PostProcessingBehaviour[] effectosArray;
    /// <summary>
    /// Read by slot: 0 shadows, 1 camera invert, 2 controller, 3 trees, 4 NPC, 6 hair physics, as
    /// used by Start and CheckPlataform.
    /// </summary>
    public GameObject[] toogles;
    /// <summary>
    /// Slot 0 is quality, 1 resolution, 2 camera sensitivity and 3 camera distance; labelSliders
    /// uses the same slots for the text shown beside each slider.
    /// </summary>
    public GameObject[] sliders;
    public GameObject[] labelSliders;
    /// <summary>
    /// ChangePanel tracks one active entry through currentpanel. Entries 1, 2, 6, 7 and 8 are also
    /// switched directly by the pause, places and configuration code, and that tracking does not
    /// see those changes.
    /// </summary>
    public GameObject[] PanelMenu;
    /// <summary>
    /// Starts at 0, so the first ChangePanel call hides entry 0.
    /// </summary>
    private int currentpanel;
    public AudioClip audioClic;
    public AudioClip audioTeleport;
    public GameObject versionText;
    public GameObject Camera;
    public GameObject CameraSelector;
	public GameObject Controllers;
    public GameObject btnPublicidad;
    /// <summary>
    /// Controls whether Escape or the Pause button opens the pause screen in Update. StarGame sets
    /// it and PlayMainGameBack clears it.
    /// </summary>
    public bool thidpersongame;
    public CharacterSelector character;
    public UnityStandardAssets.Cameras.FreeLookCam freeLookCam;

	//Admon
	public GameObject TestAdmob;
	public DynamicBone[] HairPhisic;

    //Snaphost audio mixer
    public AudioMixerSnapshot Amsmain;
    public AudioMixerSnapshot Amsmainpause;
    public GameObject AudioMenu;

    /// <summary>
    /// Follows the controller setting through ToggleController, so SelectedSound plays only in
    /// controller mode.
    /// </summary>
    private bool canSoundSelection;

    [Header("Places")]
    public GameObject[] Places;

    //TV
    public GameObject tvText;

    /// <summary>
    /// Records which of its two states OpenHow last switched to.
    /// </summary>
    private bool isSeeHowto;

    public GameObject MainCameraGame;

    [Header("News ans changelogs")]
    public string newsUrl = "http://updates.example/assets/games/simucona/news.txt";
    public string imageUrl = "http://updates.example/assets/games/simucona/img.png";
    public string changelogUrl = "http://updates.example/assets/games/simucona/changeslog.txt";
    public Text texto;
    public Text textoChangelogs;
    public Image sprite1;
    void Start()
	{
        versionText.GetComponent<Text>().text = Application.version;

		//shadows
		ToggleShadows(SetupToggleButton(GetGameObjectPath(toogles[0]), "ShadowsEnable", true));

		//invertir cámara
		ToggleCameraInverted(SetupToggleButton(GetGameObjectPath(toogles[1]), "CameraInvert", true));

		//Controller
		ToggleController(SetupToggleButton(GetGameObjectPath(toogles[2]), "Controller", false));

		//Trees
		ToggleTree(SetupToggleButton(GetGameObjectPath(toogles[3]), "showTree", true));

		//NPC: shown when the game starts
		SetupToggleButton(GetGameObjectPath(toogles[4]), "showNPC", true);

		//Hair
		ToggleHair(SetupToggleButton(GetGameObjectPath(toogles[6]), "hairphy", true));

		//Resolution
        ChangeResolution(PlayerPrefs.GetInt("Resolution"));

		//Shadows
		ChangeShadowQuality(PlayerPrefs.GetInt("shadows"));

		//CameraSensitive
		ChangeCameraSentive(PlayerPrefs.GetFloat("CameraSentive", 6));

		// Defaults of 6 for sensitivity and 400 for distance apply only when no value has been
		// saved yet.
		ChangeCameraDistance(PlayerPrefs.GetFloat("CameraDistance", 400));
		 

		//setting preferences
		sliders[0].GetComponent<Slider>().value = PlayerPrefs.GetInt("shadows");
		sliders[1].GetComponent<Slider>().value = PlayerPrefs.GetInt("Resolution");

		sliders[2].GetComponent<Slider>().value = PlayerPrefs.GetFloat("CameraSentive");
		sliders[3].GetComponent<Slider>().value = PlayerPrefs.GetFloat("CameraDistance");
		//limites
		sliders[0].GetComponent<Slider>().maxValue = 2;

		// Runs after the controller toggle above so that an Android TV result overrides the saved
		// Controller choice.
		CheckPlataform();

        try
        {
            // If the ad request throws, the catch shows the error text and CheckAds polling is
            // never started.
            Admob.instance.RequestRewardBasedVideo();
            TestAdmob.GetComponent<Text>().text = "Cargando!";
            StartCoroutine(CheckAds());
        }
        catch (System.Exception)
        {
            TestAdmob.GetComponent<Text>().text = "Ocurrio un error";
        }

        
    }//start


    void Update()
    {
        if (isLoadExtras)
        {
            // Each frame adds ten times the current progress, so at progress 0.5 the bar widens by
            // 5 units. Height stays at 120. The catch covers the frames before Load assigns async.
            try
            {
                //setea el avance de las opraciones
                loaderWidth += (async.progress * 10);
                loader.rectTransform.sizeDelta = new Vector2(loaderWidth, 120);

            }
            catch (System.NullReferenceException)
            {
                Debug.Log("Async not loaded!");
            }
        }

        //Pausar
        if (Input.GetKeyDown(KeyCode.Escape) || CrossPlatformInputManager.GetButtonDown("Pause btn"))
        {
            if (thidpersongame)
            {
                OpenPause();
            }

        }
    }

    //Jugar menú principal
    public void PlayMainGame()
    {
        PlayMenuSound();
        try
        {
            Admob.instance.RequestRewardBasedVideo();
            TestAdmob.GetComponent<Text>().text = "Cargando!";
        }
        catch (System.Exception)
        {
        }

        // Shows panel 3 with the player object in place of the menu camera; gameplay itself starts
        // only in StarGame.
        CameraMenu.SetActive(false);
		Player.SetActive(true);
		ChangePanel(3);
        AudioMenu.SetActive(false);
    }


    //inicialzar juego
    public void StarGame()
    {
        PlayMenuSound();
        ChangePanel(2);
        // Switches from the selection camera to the gameplay camera and free-look, then removes
        // the virtual mouse axes and shows the on-screen controllers.
        CameraSelector.SetActive(false);
        Camera.SetActive(true);
		Player.GetComponentInChildren<CharacterSelector>().PlayGame();
		freeLookCam.enabled = true;
		DisablAxis();
		Controllers.SetActive(true);
        // NPC visibility comes from the saved showNPC value, which defaults to 1 (shown).
        NPC.SetActive(PlayerPrefs.GetInt("showNPC", 1) == 1);

        thidpersongame = true;
    }

    //activar menu
    public void ActiveMenu(bool action)
    {
        PanelMenu[2].SetActive(action);
    }

    
    public void DisablAxis()
    {
        CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse X");
        CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse Y");
    }

    //regresar de jugar al menú
    public void BackToMenu()
    {
        PlayMenuSound();
        // Hides gameplay objects, restores the menu camera, panel 0 and menu audio, and requests
        // another ad.
        NPC.SetActive(false);
		Player.SetActive(false);

        CameraMenu.SetActive(true);
        ChangePanel(0);
		Amsmain.TransitionTo(0.1f);

        AudioMenu.SetActive(true);

        try
        {
            Admob.instance.RequestRewardBasedVideo();
        }
        catch (System.Exception)
        {
        }


    }
	public void PlayMainGameBack()
	{
        // Goes back from gameplay to character selection: restores main audio, hides the in-game
        // controls and pause panel, resets the character's position and selection, and clears
        // thidpersongame so the pause key is ignored again.
        Amsmain.TransitionTo(0.1f);
        GameState.Instance.Pause();
		PanelMenu[6].SetActive(false);
		Camera.SetActive(false);
		Controllers.SetActive(false);
		ChangePanel(3);
		DisablAxis();
		CameraSelector.SetActive(true);
		
		
		ActiveMenu(false);

		CameraMenu.SetActive(false);


		Player.GetComponentInChildren<CharacterSelector>().resetPositionPlay();
		Player.GetComponentInChildren<CharacterSelector>().RestarSelection();

		Player.SetActive(true);
        thidpersongame = false;
        PlayMenuSound();
	}

    public void OpenConfiguration()
    {
        PlayMenuSound();
        ChangePanel(1);
        SelectButtonUI();
    }

    public void SelectButtonUI()
    {
        // While paused, focus goes to the first Button inside entry 7. Otherwise it goes to the
        // first Button inside the tracked panel, which must contain at least one Button.
        var panel = GameState.pause ? PanelMenu[7] : PanelMenu[currentpanel];
        // Clearing the selection first makes the next call take effect even when that button is
        // already selected, because EventSystem skips selecting the object that is already
        // current.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(panel.GetComponentInChildren<Button>().gameObject);
    }

    //funciones de los botones
    public void BackMenu(int panel)
    {
        PlayMenuSound();
        // While paused, the configuration screen was opened over the pause panels by
        // OpenConfigurationPause, so this undoes that directly and leaves ChangePanel tracking
        // untouched.
        if (GameState.pause)
        {
            PanelMenu[1].SetActive(false);
            PanelMenu[6].SetActive(true);
            PanelMenu[7].SetActive(true);

        }
        else
        {
            ChangePanel(panel);
        }


        SelectButtonUI();
    }

    public void RestarGame()
    {
        PlayMenuSound();
        // Destroys the NPC and tree objects, then loads the intro scene by name without waiting.
        Destroy(NPC);

        Destroy(Arboles);
        SceneManager.LoadScene("Intro_TelriRa");


    }

    public void OpenURL(string url)
    {
        PlayMenuSound();
        Application.OpenURL(url);
    }

    public void ChangePanel(int newPanel)
    {
        // Hides the tracked panel before showing the new one; showing the panel that is already
        // tracked leaves it visible.
        PanelMenu[currentpanel].SetActive(false);
        PanelMenu[newPanel].SetActive(true);

        currentpanel = newPanel;
    }


    //Abrir como jugar
    //Como jugar
    public void OpenHow()
    {
        PlayMenuSound();
        // Flips between panel 5 with a far clip plane of 30 and panel 0 with a far clip plane of
        // 102.
        if (!isSeeHowto)
        {
            CameraMenu.GetComponent<Camera>().farClipPlane = 30;
            isSeeHowto = true;

            ChangePanel(5);
        }
        else
        {
            CameraMenu.GetComponent<Camera>().farClipPlane = 102;
            isSeeHowto = false;
            ChangePanel(0);
        }
        
    }
    /// <summary>
    /// Turns on the progress bar in Update, records the loader's starting width, then starts the
    /// scene load asynchronously; yielding the operation resumes this coroutine once loading
    /// completes.
    /// </summary>
    private IEnumerator Load(string level)
    {

        //Indica si los extras ya se cargó o no
        isLoadExtras = true;

        //obtner el LoaderComponent
        objectRectTransform = loader.GetComponent<RectTransform>();

        //Obtenermos el ancho de la caja
        loaderWidth = objectRectTransform.rect.width;
        Debug.Log(loaderWidth);

        //Esperamos UN poco antes de cargar el objeto. Incluso si 0 es el tiempo de realidad no hay inconveniente
        yield return new WaitForSeconds(.1f);

        //Cargamos el objeto 
        async = SceneManager.LoadSceneAsync(level);
        yield return async;

    }

    public void LoadExtras()
    {
        MainMenu.SetActive(false);
        LoadPanel.SetActive(true);
        // Removes the NPC before the Extra scene starts loading behind the loading panel.
        Destroy(NPC);
        StartCoroutine(Load("Extra"));
    }
    public void ToggleTree(bool active)
    {
        Arboles.SetActive(active);
        PlayerPrefs.SetInt("showTree", active ? 1 : 0);
    }
	public void ToggleHair(bool active)
	{
		PlayerPrefs.SetInt("hairphy", active ? 1 : 0);
		// Turns each DynamicBone in HairPhisic on or off; an empty array only stores the
		// preference.
		foreach (var hair in HairPhisic)
		{
			hair.enabled = active;
		}
	}

    //activar desacatar NPC
    public void ToggleNPC(bool active)
    {
        NPC.SetActive(active);
        PlayerPrefs.SetInt("showNPC", active ? 1 : 0);
    }

    //cameraInvert
    public void ToggleCameraInverted(bool active)
    {
        PlayerPrefs.SetInt("CameraInvert", active ? 1 : 0);
        freeLookCam.isInverted = active;
    }

    public void ToggleController(bool active)
    {
        PlayerPrefs.SetInt("Controller", active ? 1 : 0);


        // Controller mode switches input to hardware, and also turns on the selection sound.
        ChangeInputMetod(active);
        canSoundSelection = active;
    }

    //Efectos de post-process
    //-- toogle
    public void ToggleEffects(bool active)
    {

        PlayerPrefs.SetInt("showEffects", active ? 1 : 0);
        // Stores the choice, then enables or disables every post-processing behaviour in
        // effectosArray.
        ShutdownEffects(active);
    }

    //-- toggle shaddows
    public void ToggleShadows(bool active)
    {
        PlayerPrefs.SetInt("ShadowsEnable", active ? 1 : 0);
        if (active)
        {
            // Requires a scene object named "Directional Light" that has a Light component;
            // ChangeShadowQuality relies on the same object.
            GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.Hard;
        }
        else
        {
            GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.None;
        }

    }

    /// <summary>
    /// Sets the Toggle found at the given path from the saved pref, where a missing pref counts as
    /// defaultState (1 or 0), and returns the same bool. The caller passes that bool to the
    /// matching Toggle method, which writes it back.
    /// </summary>
    private bool SetupToggleButton(string toggle, string pref, bool defaultState)
    {
        transform.Find(toggle).GetComponent<Toggle>().isOn = PlayerPrefs.GetInt(pref, defaultState ? 1 : 0) == 1;
        return PlayerPrefs.GetInt(pref, defaultState ? 1 : 0) == 1;
    }

    /// <summary>
    /// Builds the path by walking up through the parents. For example, an object "Shadows" under
    /// "Options" under "Canvas" gives "/Canvas/Options/Shadows".
    /// </summary>
    public static string GetGameObjectPath(GameObject obj)
    {
        var path = "/" + obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }
        return path;
    }
    // change shadow quality
    public void ChangeShadowQuality(float newQuality)
    {
        // Truncates the slider value to a case. For example, 1 gives quality level 1, a shadow
        // distance of 25, hard-only shadows, a LOD bias of 0.9 and medium light resolution, and
        // sets the label key "ui_quality1". Any value outside 0 to 2 takes the default branch.
        switch ((int)newQuality)
        {
            case 0:
                GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
                // SetQualityLevel loads that level's preset, so the shadow distance and LOD values
                // are set after it to override the preset.
                QualitySettings.SetQualityLevel(0);
                QualitySettings.shadowDistance = 20;
                ToggleEffects(false);
                QualitySettings.shadows = ShadowQuality.HardOnly;
                QualitySettings.lodBias = 0.8f;
                break;
            case 1:
                QualitySettings.SetQualityLevel(1);
                QualitySettings.shadowDistance = 25;
                ToggleEffects(false);
                QualitySettings.shadows = ShadowQuality.HardOnly;
                QualitySettings.lodBias = 0.9f;
                GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Medium;
                break;
            case 2:
                QualitySettings.SetQualityLevel(2);
                QualitySettings.shadowDistance = 30;
                QualitySettings.lodBias = 1;
                GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Medium;
                ToggleEffects(false);
                break;
            default:
                // Unlike the numbered cases, this branch also forces hard shadows on the light,
                // whatever the ShadowsEnable toggle says.
                GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.Hard;
                GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
                QualitySettings.SetQualityLevel(2);
                QualitySettings.shadowDistance = 25;
                QualitySettings.lodBias = 1;

                ToggleEffects(false);
                break;
        }
        // All branches end with post-processing off, because each calls ToggleEffects(false),
        // which also saves showEffects as 0.
        PlayerPrefs.SetInt("shadows", (int)newQuality);
        labelSliders[0].GetComponent<TextoUI>().key = "ui_quality" + (int)newQuality;
        labelSliders[0].GetComponent<TextoUI>().UpdateText();
        Application.targetFrameRate = 60;
        // vSyncCount must be 0 for targetFrameRate to take effect.
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    //apagar usar efectos
    public void ShutdownEffects(bool acction)
    {
        foreach (var fx in effectosArray)
        {
            fx.enabled = acction;
        }
    }

    //Cambios los grarficos
    public void ChangeResolution(float newResolution)
    {
        // Only stores the index and updates the label key, for example "ui_res1" for 1.
        PlayerPrefs.SetInt("Resolution", (int)newResolution);
        labelSliders[1].GetComponent<TextoUI>().key = "ui_res" + (int)newResolution;
        labelSliders[1].GetComponent<TextoUI>().UpdateText();
    }
    public void ChangeCameraDistance(float newDistance)
    {
        PlayerPrefs.SetFloat("CameraDistance", newDistance);
        // Shows the localized label followed by the value in bold rich text.
        var newtext=LanguageManager.GetText("ui_camaradistance")+ "  <b>" + newDistance + "</b>";
        labelSliders[3].GetComponent<Text>().text = newtext;
        // The slider value becomes the gameplay camera's far clip distance.
        MainCameraGame.GetComponent<Camera>().farClipPlane = newDistance;
    }
    public void ChangeCameraSentive(float newSensitivity)
    {
        PlayerPrefs.SetFloat("CameraSentive", newSensitivity);
        var newtext = LanguageManager.GetText("ui_sensitive") + "  <b>" + newSensitivity + "</b>";
        labelSliders[2].GetComponent<Text>().text = newtext;
        // The slider value becomes the free-look camera's turn speed.
        freeLookCam.m_TurnSpeed = newSensitivity;
    }

    //salir del juego
    public void ExitGame()
    {
        PlayMenuSound();
        Application.Quit();
    }

    public void PlayMenuSound()
    {
        GameState.Instance.Create2DSound(GameState.Instance.AudioClicMenu, 90, 110, 1);
    }

	//****Publiicidad	
	public void BotonPublicidad()
	{
		// Does nothing until a rewarded video is loaded. After it is shown, the ad button gets
		// white text on a black normal color.
		if (Admob.instance.RewardIdLoaded())
		{
            PlayMenuSound();
            Admob.instance.ShowRewardBasedVideo();
			character.AdsCharcter();
			btnPublicidad.GetComponentInChildren<Text>().color = Color.white;
			// Button.colors returns a struct copy, so the edited copy must be assigned back.
			var colors = btnPublicidad.GetComponent<Button>().colors;
			colors.normalColor = Color.black;
			btnPublicidad.GetComponent<Button>().colors = colors;
			
		}
	}

    public IEnumerator LoadAds()
	{
		// Waits one second and then starts CheckAds, so the first check comes about two seconds
		// after the call.
		yield return new WaitForSeconds(1f);
		
		StartCoroutine(CheckAds());

	}

	public IEnumerator  CheckAds()
	{
		yield return new WaitForSeconds(1f);
		// Checks once per second, starting itself again until a reward is loaded, and then sets
		// the button's localized text.
		if(Admob.instance.RewardIdLoaded())
		{
			
			btnPublicidad.GetComponentInChildren<Text>().text = LanguageManager.GetText("more_characters");
		}
		else
		{
			StartCoroutine(CheckAds());
		}
	}

	//*********Nueva versión******** 

	public void Seenewandchangelogs()
	{
	        // Starts the downloads and shows panel 4 straight away; the text and image fill in
	        // when each request finishes.
	        SeeNews();
		SeeChangelogs();
		ChangePanel(4);
	}

	public void Seechangelog()
	{
	}
	public void SeeNew()
	{
	}
	public void SeeNews()
	{
		StartCoroutine(LoadText());
		StartCoroutine(LoadImage());
	}
	public void CloseNewsChangeLogs()
	{
		// Reactivates the NPC but does not change the panel.
		System.GC.Collect();
		NPC.SetActive(true); //ponere sta meirda aqui por que si la wea truena al cerrar el juego
	}

	public void SeeChangelogs()
	{
		StartCoroutine(LoadChangelog());
	}

	// Loads Text
	IEnumerator LoadText()
	{
		// The using block disposes the request after its text has been copied.
		using (WWW www = new WWW(newsUrl))

		{
			yield return www;
			texto.text = www.text;
		}
	}
	IEnumerator LoadImage()
	{
		WWW www = new WWW(imageUrl);
		try
		{
			yield return www;
		}
		finally
		{
			// Runs after the download, turning the whole texture into a sprite with its pivot at
			// the bottom-left corner.
			sprite1.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
			www.Dispose();
		}
	}
	IEnumerator LoadChangelog()
	{
		WWW www = new WWW(changelogUrl);
		try
		{
			yield return www;
		}
		finally
		{
			textoChangelogs.text = www.text;
			www.Dispose();
		}
	}

    public void ChangeInputMetod(bool action)
    {
        if (action)
        {
            // True selects hardware input with touch-mouse look off; false selects touch input
            // with touch-mouse look on.
            CrossPlatformInputManager.SwitchActiveInputMethod(CrossPlatformInputManager.ActiveInputMethod.Hardware);
            freeLookCam.isToucheMouse = false;
        }
        else
        {
            CrossPlatformInputManager.SwitchActiveInputMethod(CrossPlatformInputManager.ActiveInputMethod.Touch);
            freeLookCam.isToucheMouse = true;
        }

    }



    //Places selector
    public void TeleportPlayer(int id)
    {
        // Expects to be called from the places panel while paused. It calls GameState's Pause,
        // restores pause entry 7 for next time, hides entries 6 and 8, moves the character to
        // Places[id] and restores the in-game controls and main audio.
        GameState.Instance.Pause();
        PlayMenuSound();
        PanelMenu[8].SetActive(false);
        PanelMenu[7].SetActive(true);
        PanelMenu[6].SetActive(false);
        freeLookCam.enabled=true;
        // id must be a valid index into Places.
        character.SetPositionCurrentCharacter(Places[id].transform);
        GameState.Instance.Create2DSound(audioTeleport, 90, 110, 1);
        PanelMenu[2].SetActive(true);
        Controllers.SetActive(true);
        Amsmain.TransitionTo(0.1f);
    }

    public void OpenPause()
    {
        PlayMenuSound();
        // Both branches call GameState.Instance.Pause(), so the branch taken depends on
        // GameState.pause as read before that call.
        if (!GameState.pause)
        {
            Controllers.SetActive(false);
            freeLookCam.enabled = false;
            PanelMenu[2].SetActive(false);
            PanelMenu[6].SetActive(true);
            System.GC.Collect();
            Amsmainpause.TransitionTo(0.1f);
            GameState.Instance.Pause();
        }
        else
        {
            Controllers.SetActive(true);
            freeLookCam.enabled = true;
            PanelMenu[6].SetActive(false);
            PanelMenu[2].SetActive(true);
            System.GC.Collect();
            GameState.Instance.Pause();
            Amsmain.TransitionTo(0.1f);

        }

        
    }


    public void PlacesGame(bool action)
    {
        PlayMenuSound();

        // Switches between the pause list (7) and the places list (8).
        if(action)
        {
            PanelMenu[7].SetActive(false);
            PanelMenu[8].SetActive(true);

        }
        else
        {
            PanelMenu[8].SetActive(false);
            PanelMenu[7].SetActive(true);

        }
    }

    //para no inludar el script
    public void OpenConfigurationPause()
    {
        PlayMenuSound();
        
        // Hides both pause entries; BackMenu reverses this while GameState.pause is set.
        PanelMenu[6].SetActive(false);
        PanelMenu[7].SetActive(false);
        PanelMenu[1].SetActive(true);
    }

    public void ShowArshiachievements()
    {
        GameState.Instance.Create2DSound(GameState.Instance.AudioClicMenu, 90, 110, 1);
    }

    public void SelectedSound()
    {
        // Plays only when controller mode is on.
        if (canSoundSelection)
        {
            GameState.Instance.Create2DSound(GameState.Instance.AudioSelected, 90, 110, 1);
        }    

    }


    //Check Android TV

    public void CheckPlataform()
    {
        // Asks Android's UiModeManager, through JNI, for the current UI mode type and compares it
        // with Configuration.UI_MODE_TYPE_TELEVISION.
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass Context = new AndroidJavaClass("android.content.Context");
        AndroidJavaObject UI_MODE_SERVICE = Context.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
        AndroidJavaObject uiModeManager = currentActivity.Call<AndroidJavaObject>("getSystemService", UI_MODE_SERVICE);
        int type = uiModeManager.Call<int>("getCurrentModeType");
        AndroidJavaClass Configuration = new AndroidJavaClass("android.content.res.Configuration");
        int UI_MODE_TYPE_TELEVISION = Configuration.GetStatic<int>("UI_MODE_TYPE_TELEVISION");

        if (UI_MODE_TYPE_TELEVISION == type)
        {
            //Force controller
            PlayerPrefs.SetInt("Controller", 1);
            // The pref is written as 1 first, so the toggle and input method always come out in
            // controller mode on a TV, whatever was saved before.
            ToggleController(SetupToggleButton(GetGameObjectPath(toogles[2]), "Controller", true));
            tvText.SetActive(true);
        }
        else
        {
            // On other devices the saved choice is re-applied, defaulting to touch.
            ToggleController(SetupToggleButton(GetGameObjectPath(toogles[2]), "Controller", false));
            Debug.Log("This is NOT an AndroidTV device");
        }
    }
}
