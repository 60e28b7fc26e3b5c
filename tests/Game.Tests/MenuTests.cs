/*
 * Drives the town menu, the first configuration screen, the extras menu, the TV device check and
 * an older main menu with clicks, toggles, sliders and key presses. After each step it checks
 * which objects are shown, which button is selected, what PlayerPrefs holds, the time scale and
 * the host's log of sounds, mixer snapshots, ads and quitting. The last test registers a builder
 * for its scene with Host and loads it, wiring every field and button of the menu component in
 * code. Within a test each step relies on the state the previous steps left, so their order
 * matters.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Scenes;

// Jobs 3 (town menu), 4 (first configuration screen), 5 (extras menu), 6 (older main menu) and
// 29 (Android TV).
public class MenuTests : GameTest
{

    [Fact]
    public void TownMenuPlaysPausesResumesTeleportsGoesBackToTheMenuAndExits()
    {
        Play();
        // Starting play shows the HUD, the townspeople, the game camera and the mobile input
        // together.
        Assert.True(Shown("MenuGame/HUD") && Shown("NPC") && Shown("GameState/MainCameraGame") && Shown("GameState/MobileInput"));
        Do("key Escape");
        Assert.True(Shown("MenuGame/Pause/Buttons") && !Shown("MenuGame/HUD") && GameState.pause);
        // Pausing stops time with a time scale of 0 and switches the mixer to its Pause snapshot,
        // as the log entry shows.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("mixer: Pause", Host.Log);
        Do("click MenuGame/Pause/Buttons/Resume");
        Assert.True(Shown("MenuGame/HUD") && !Shown("MenuGame/Pause") && !GameState.pause);
        Teleport("Chair");
        // The Chair teleport target puts the player at (80, 0, -1), checked to within 0.01.
        Assert.True(Vector3.Distance(new Vector3(80, 0, -1), Player.transform.position) < 0.01f);
        Assert.Contains("sound: teleport", Host.Log);
        Do("key Escape", "click MenuGame/Pause/Buttons/Menu");
        Assert.True(Shown("MenuGame/Selection") && !Shown("GameState/MainCameraGame") && !GameState.pause);
        // Going back to the menu puts the player back at the origin and clears the pause flag.
        Assert.True(Player.transform.position.magnitude < 0.01f);
        Do("click MenuGame/Selection/Back", "click MenuGame/Main/Exit");
        Assert.True(Shown("MenuGame/Main") && Shown("CameraMenu"));
        // Quitting is checked by quit being the last log entry.
        Assert.Equal("quit", Host.Log.Last());
    }

    [Fact]
    public void TownOptionsAreSavedAndAppliedAndTheMenusSelectAButton()
    {
        ToTown();
        Do("click MenuGame/Main/Options");
        // Opening options selects Back, so a button has focus without a click.
        Assert.Same(Find("MenuGame/Options/Back"), EventSystem.current.currentSelectedGameObject);
        // Each control is set once, and the checks that follow read both the applied effect and
        // the stored value.
        Do("toggle MenuGame/Options/Shadows off", "toggle MenuGame/Options/Invert off", "toggle MenuGame/Options/Controller on",
           "slide MenuGame/Options/Quality 2", "slide MenuGame/Options/Sensitivity 10", "toggle MenuGame/Options/Effects off");
        Assert.Equal(LightShadows.None, Find<Light>("Directional Light").shadows);
        Assert.False(Find<FreeLookCam>("GameState/MainCameraGame").isInverted);
        Assert.Equal(CrossPlatformInputManager.ActiveInputMethod.Hardware, CrossPlatformInputManager.activeInputMethod);
        // Quality slider value 2 is labelled Medium.
        Assert.Equal("Medium", Find<Text>("MenuGame/Options/QualityLabel").text);
        // The label shows the sensitivity in bold after two spaces, and the same 10 becomes the
        // camera's turn speed.
        Assert.Equal("Camera sensitivity  <b>10</b>", Find<Text>("MenuGame/Options/SensitivityLabel").text);
        Assert.Equal(10, Find<FreeLookCam>("GameState/MainCameraGame").m_TurnSpeed);
        var fx = new[] { Find<PostProcessingBehaviour>("CameraMenu"), Find<PostProcessingBehaviour>("GameState/MainCameraGame/Pivot/MainCamera") };
        Assert.All(fx, f => Assert.False(f.enabled));
        Do("toggle MenuGame/Options/Effects on");
        Assert.All(fx, f => Assert.True(f.enabled));
        // Worked values: ShadowsEnable 0 and CameraInvert 0 from the two toggles turned off,
        // Controller 1 from the one turned on, shadows 2 from quality 2, and showEffects 1 because
        // Effects was turned back on.
        Assert.Equal(new[] { 0, 0, 1, 2, 1 }, new[] { "ShadowsEnable", "CameraInvert", "Controller", "shadows", "showEffects" }.Select(k => PlayerPrefs.GetInt(k)));
        Do("click MenuGame/Options/Back");
        Assert.True(Shown("MenuGame/Main"));
        // Back returns to the main menu with Play selected again.
        Assert.Same(Find("MenuGame/Main/Play"), EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void TownMenuShowsHowToAndNewsThenRestartAndExtrasLoadTheirScenes()
    {
        ToTown();
        Do("click MenuGame/Main/How");
        Assert.True(Shown("MenuGame/HowTo") && !Shown("MenuGame/Main"));
        Do("click MenuGame/HowTo/Back", "click MenuGame/Main/News", "wait 0.1");
        // News, picture and changelog come from the news server stand-in.
        Assert.True(Shown("MenuGame/News"));
        // After 0.1 seconds of waiting the news text, the changelog and a 4-pixel-wide picture are
        // all in place.
        Assert.StartsWith("Town news: the autumn fair", Find<Text>("MenuGame/News/Text").text);
        Assert.StartsWith("v1.0.1 - Fixed traffic lights", Find<Text>("MenuGame/News/Changelog").text);
        Assert.Equal(4, Find<Image>("MenuGame/News/Image").sprite.texture.width);
        Do("click MenuGame/News/Close", "click MenuGame/Main/Restart");
        // Restart loads the Intro_TelriRa scene instead of reloading the town.
        Assert.Equal("Intro_TelriRa", Host.ActiveScene);
        ToTown();
        Do("click MenuGame/Main/Extras", "wait 1");
        // Extras needs a second of waiting before its scene becomes active.
        Assert.Equal("Extra", Host.ActiveScene);
    }

    [Fact]
    public void FirstConfigurationScreenSavesTheChoicesAndLoadsTheTownWithAProgressBar()
    {
        // Effects is turned off and then on again, so it must end up stored as 1.
        Do("slide Canvas/Panel2/Quality 2", "slide Canvas/Panel2/Resolution 3", "toggle Canvas/Panel1/Trees off",
           "toggle Canvas/Panel1/NPC off", "toggle Canvas/Panel1/Effects off", "toggle Canvas/Panel1/Effects on");
        Assert.Equal("Medium", Find<Text>("Canvas/Panel2/QualityLabel").text);
        // Resolution value 3 is also labelled Medium.
        Assert.Equal("Medium", Find<Text>("Canvas/Panel2/ResolutionLabel").text);
        Do("click Canvas/Panel2/Apply", "wait 0.1");
        // Apply removes Panel1 outright and shows a load bar that already has a width above zero
        // after 0.1 seconds.
        Assert.True(Shown("Canvas/PanelLoad") && Find("Canvas/Panel1") == null);
        Assert.True(Find<Image>("Canvas/PanelLoad/Loader").rectTransform.sizeDelta.x > 0);
        // Worked values: shadows 2 and Resolution 3 from the sliders, showTree 0 and showNPC 0
        // from the toggles turned off, and showEffects 1 after the toggle went off and on.
        Assert.Equal(new[] { 2, 3, 0, 0, 1 }, new[] { "shadows", "Resolution", "showTree", "showNPC", "showEffects" }.Select(k => PlayerPrefs.GetInt(k)));
        // Apply also stores the string Config under the key Config.
        Assert.Equal("Config", PlayerPrefs.GetString("Config"));
        Do("wait 1");
        Assert.Equal("BelriliaDia", Host.ActiveScene);
        // The quality chosen on this screen is carried into the town's options slider.
        Assert.Equal(2, Find<Slider>("MenuGame/Options/Quality").value);
    }

    [Fact]
    public void TreesTownspeopleAndHairTurnedOffStayOffInTheTownAfterARestart()
    {
        Do("toggle Canvas/Panel1/Trees off", "toggle Canvas/Panel1/NPC off");
        Play();
        // Trees and townspeople turned off on the first screen stay hidden once play starts.
        Assert.False(Shown("Trees") || Shown("NPC"));
        Do("key Escape", "click MenuGame/Pause/Buttons/Options", "toggle MenuGame/Options/Hair off");
        // Every DynamicBone under the player is checked, inactive children included, and NotEmpty
        // keeps the check from passing when there are none.
        var hair = Find("Player").GetComponentsInChildren<DynamicBone>(true);
        Assert.NotEmpty(hair);
        Assert.All(hair, h => Assert.False(h.enabled));
        Restart();
        Play();
        // After the restart the town reads the stored choices back: the objects stay hidden, all
        // three toggles are off and the hair bones stay disabled.
        Assert.False(Shown("Trees") || Shown("NPC"));
        Assert.False(Find<Toggle>("MenuGame/Options/Trees").isOn || Find<Toggle>("MenuGame/Options/NPC").isOn || Find<Toggle>("MenuGame/Options/Hair").isOn);
        Assert.All(Find("Player").GetComponentsInChildren<DynamicBone>(true), h => Assert.False(h.enabled));
    }

    [Fact]
    public void ExtrasMenuPlaysRunsTheCarMinigameAndGoesBackToTheTown()
    {
        ToTown();
        Do("click MenuGame/Main/Extras", "wait 1", "click MenuExtras/Menu/Play");
        // Play in extras shows the character, the controls and the game menu and hides the menu
        // camera.
        Assert.True(Shown("Personaje") && Shown("Controles") && Shown("MenuExtras/Game") && !Shown("Camera"));
        Do("click MenuExtras/Game/Menu", "click MenuExtras/Menu/MiniGame", "click MenuExtras/MiniGame/Start");
        Assert.True(Shown("MiniGameCar") && !Shown("Personaje") && !Shown("MenuExtras/Menu"));
        Do("click MiniGameCar/Back", "click MenuExtras/Menu/Back", "wait 1");
        // Back from extras returns to the town scene after a second.
        Assert.Equal("BelriliaDia", Host.ActiveScene);
    }

    [Fact]
    public void AndroidTvHidesTheTouchControlsAndTheMenuSaysSo()
    {
        // The TV comes from the device stand-in.
        Environment.SetEnvironmentVariable("DEVICE_UI_MODE", "tv");
        CrossPlatformInputManager.SwitchActiveInputMethod(CrossPlatformInputManager.ActiveInputMethod.Touch);
        Restart();
        Assert.False(Shown("TouchControls"));
        Assert.Equal(CrossPlatformInputManager.ActiveInputMethod.Hardware, CrossPlatformInputManager.activeInputMethod);
        Assert.Equal("This is an AndroidTV device", Find<Text>("Canvas/Device").text);
        ToTown();
        Assert.True(Shown("MenuGame/Main/TV"));
        // In the town the input stays on hardware and the Controller toggle is shown on.
        Assert.Equal(CrossPlatformInputManager.ActiveInputMethod.Hardware, CrossPlatformInputManager.activeInputMethod);
        Assert.True(Find<Toggle>("MenuGame/Options/Controller").isOn);
    }

    [Fact]
    public void OlderMainMenuStartsEachModeAndShowsOptionsAdsNewsAndExtras()
    {
        // No scene holds MenuCodigo: this one is built the way its scene file would be.
        MenuCodigo m = null;
        // The builder is registered under OldMenu and fills in m, and m is read only after that
        // scene is loaded.
        Host.RegisterScene("OldMenu", () =>
        {
            Go("Directional Light").AddComponent<Light>();
            m = Go("Menu").AddComponent<MenuCodigo>();
            var menu = m.Menu = Go("Main", m.gameObject);
            m.SistemaDeEvents = Go("EventSystem");
            m.SistemaDeEvents.AddComponent<EventSystem>();
            m.admob = Go("Admob").AddComponent<Admob>();
            m.versionText = Label(menu, "Version").gameObject;
            m.Camara = Go("Camera");
            m.Camara.AddComponent<Camera>().farClipPlane = 1000;
            m.effectosArray = new[] { m.Camara.AddComponent<PostProcessingBehaviour>() };
            // These thirteen fields are set by reflection, each to a new inactive object of the
            // same name. GetField finds only public fields, so a name that matches none gives null
            // and SetValue then throws.
            foreach (var f in new[] { "Personaje", "Controles", "PersonajeTercera", "Tour", "TourTwo", "MenuIngame", "GhostCam",
                "panelJuego", "MiniGameCarOb", "panelSeleccion", "CamaraTerceraPersona", "controllerMobileThird", "Extras" })
                typeof(MenuCodigo).GetField(f).SetValue(m, Go(f, active: false));
            m.Arboles = Go("Trees");
            m.NPC = Go("NPC");
            var opt = m.Opciones = Go("Options", active: false);
            // The toggles, sliders and buttons are wired straight to the menu component's own
            // handlers.
            m.toogleEffects = Tgl(opt, "Effects", null, m.ToggleEffects);
            m.toogleTree = Tgl(opt, "Trees", null, m.ToggleTree);
            m.qualityLabel = Label(opt, "Quality", "ui_quality").gameObject;
            m.resolutionLabel = Label(opt, "Resolution", "ui_resolution").gameObject;
            // Both sliders run from 0 to 5 and start at 0, so the later slide to 5 is the top of
            // the range.
            m.sliderGraficos = Sld(opt, "QualitySlider", 0, 5, 0, m.ChangeShadowQuality);
            m.sliderResolution = Sld(opt, "ResolutionSlider", 0, 5, 0, m.ChangeResolution);
            m.btnVolver = Btn(opt, "Back", null, m.OpcionesSalir).gameObject;
            m.normalAudio = new AudioMixerSnapshot { name = "Normal" };
            m.underwaterAudio = new AudioMixerSnapshot { name = "Underwater" };
            m.soruceAudioMenu = Go("Audio").AddComponent<AudioSource>();
            // The clip's name start is what appears in the log as sound: start.
            m.audioClipInicio = AudioClip.Create("start", 100, 1, 100, false);
            m.audioClic = AudioClip.Create("click", 100, 1, 100, false);
            m.texto = Label(menu, "News");
            m.textoChangelogs = Label(menu, "Changelog");
            m.sprite1 = Img(menu, "Picture");
            m.panelNew = new[] { Go("NewsPanel"), Go("NewsList"), Go("ChangelogList") };
            // Only the first of the three news panels gets a Close button.
            Btn(m.panelNew[0], "Close", null, m.CloseNewsChangeLogs);
            m.btnPublicidad2 = Go("Ad2");
            m.btnPlay = Btn(menu, "Play", null, m.IniciarJuego).gameObject;
            Btn(menu, "Fly", null, m.IniciarGhostcam);
            // Tour is started with the argument 1, which the checks below expect to show TourTwo.
            Btn(menu, "Tour", null, () => m.IniciarTour(1));
            Btn(menu, "Third", null, m.IniciarJuegoTercera);
            Btn(menu, "Options", null, m.OpcionesVer);
            Btn(menu, "Ad", null, m.BotonPublicidad);
            Btn(menu, "NewsButton", null, m.Seenewandchangelogs);
            Btn(menu, "ExtrasButton", null, m.OpenExtras);
            Btn(m.Extras, "MiniGame", null, m.MiniGameCar);
            m.btnMiniGame = Btn(m.panelJuego, "Start", null, m.StartMiniGameCar).gameObject;
            Btn(m.MiniGameCarOb, "Back", null, m.Back_tomenu);
            Btn(m.MenuIngame, "Menu", null, m.MenuAbrir);
            Btn(m.panelSeleccion, "Play", null, m.PlayGame);
        });
        Host.LoadScene("OldMenu");
        // One frame lets the menu's startup run before the checks.
        Host.Frame();
        // Startup writes the application version into the label and begins with effects off and
        // the townspeople hidden.
        Assert.Equal(Application.version, Find<Text>("Menu/Main/Version").text);
        Assert.False(Find<PostProcessingBehaviour>("Camera").enabled);
        Assert.False(Shown("NPC"));
        var selected = m.SistemaDeEvents.GetComponent<EventSystem>();
        // Each mode is opened and then closed through MenuIngame/Menu, and after each return the
        // menu camera is back and Play is selected again.
        foreach (var (click, shown) in new[] { ("Main/Play", "Personaje"), ("Main/Fly", "GhostCam"), ("Main/Tour", "TourTwo") })
        {
            Do("click Menu/" + click);
            Assert.True(Shown(shown) && Shown("MenuIngame") && !Shown("Camera"));
            Do("click MenuIngame/Menu");
            Assert.True(!Shown(shown) && Shown("Menu/Main") && Shown("Camera"));
            Assert.Same(m.btnPlay, selected.currentSelectedGameObject);
        }
        Assert.Contains("sound: start", Host.Log);
        Assert.Contains("mixer: Normal", Host.Log);
        Do("click Menu/Main/Options");
        Assert.True(Shown("Options") && !Shown("Menu/Main"));
        Assert.Same(m.btnVolver, selected.currentSelectedGameObject);
        // Quality 5, the top of the slider, turns post-processing on.
        Do("slide Options/QualitySlider 5");
        Assert.True(Find<PostProcessingBehaviour>("Camera").enabled);
        Do("click Options/Back", "click Menu/Main/Ad", "click Menu/Main/NewsButton", "wait 0.1");
        Assert.Contains("ad: reward video shown", Host.Log);  // from the ad-service stand-in
        // After the reward video the second ad button is hidden.
        Assert.False(Shown("Ad2"));
        // From the news server stand-in.
        Assert.Equal("Town news: the harbour market reopens next week.", m.texto.text.Trim());
        Assert.StartsWith("v1.0.1 - Parks", m.textoChangelogs.text);
        Do("click NewsPanel/Close", "click Menu/Main/ExtrasButton", "click Extras/MiniGame", "click panelJuego/Start");
        // Starting the car minigame hides the extras panel and the menu camera.
        Assert.True(Shown("MiniGameCarOb") && !Shown("Extras") && !Shown("Camera"));
        Do("click MiniGameCarOb/Back", "click Menu/Main/Third", "click panelSeleccion/Play");
        // Third-person play, chosen through the selection panel, shows the third-person character,
        // camera and mobile controller and turns the townspeople back on.
        Assert.True(Shown("PersonajeTercera") && Shown("CamaraTerceraPersona") && Shown("controllerMobileThird") && Shown("NPC"));
        // No errors may be logged at any point in the run.
        Assert.Empty(Host.Errors);
    }
}
