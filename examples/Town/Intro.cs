// "Intro_TelriRa": the first configuration screen, then the town loads with a progress bar.
using UnityEngine;

public static partial class Scenes
{
    static void Intro()
    {
        Go("Directional Light").AddComponent<Light>().shadows = LightShadows.Hard;
        Cam(Go("Main Camera", null, 0, 1, -10, tag: "MainCamera"));
        // Level, holding the ground and the houses, is passed to Configuration below.
        var level = Go("Level");
        Go("Ground", level);
        Go("Houses", level, 0, 0, 20);

        // SetupToggleButton finds the toggles by their path from the scene root.
        var canvas = Go("Canvas");
        var cfg = canvas.AddComponent<Configuration>();
        var p1 = Go("Panel1", canvas);
        // Tgl returns the toggle's GameObject. Every toggle starts on, and its listener is added
        // only after that, so building calls no handler.
        cfg.toogleTree = Tgl(p1, "Trees", "ui_trees", cfg.ToggleTree);
        cfg.toogleNPC = Tgl(p1, "NPC", "ui_npc", cfg.ToggleNPC);
        cfg.toogleEffects = Tgl(p1, "Effects", "ui_effects", cfg.ToggleEffects);
        var p2 = Go("Panel2", canvas);
        // Quality runs 0 to 2 and resolution 0 to 5. Both maximums are at most 5, so Sld makes
        // them whole-number sliders.
        cfg.sliderGraficos = Sld(p2, "Quality", 0, 2, 0, cfg.ChangeShadowQuality);
        cfg.qualityLabel = Label(p2, "QualityLabel", "ui_quality").gameObject;
        cfg.sliderResolution = Sld(p2, "Resolution", 0, 5, 0, cfg.ChangeResolution);
        cfg.resolutionLabel = Label(p2, "ResolutionLabel", "ui_resolution").gameObject;
        var apply = Btn(p2, "Apply", "ui_apply", cfg.SaveConfiguration);
        cfg.btnAplicar = apply.gameObject;
        // Apply becomes the EventSystem's first selection.
        Events(apply);
        // The loading panel starts hidden and holds the Loader image that Configuration receives.
        var load = Go("PanelLoad", canvas, active: false);
        cfg.loader = Img(load, "Loader");
        Label(load, "Text", "ui_loading");
        cfg.panel1 = p1;
        cfg.panel2 = p2;
        cfg.panelLoad = load;
        cfg.Level = level;

        // The touch controls, hidden on a TV.
        var touch = Go("TouchControls");
        Img(touch, "Joystick");
        Img(touch, "Talk");
        // DetecGamePad gets the Device label on the canvas and the touch controls group it can
        // hide.
        var pad = Go("DetecGamePad").AddComponent<DetecGamePad>();
        pad.texto = Label(canvas, "Device");
        pad.canvascontrolles = touch;
    }
}
