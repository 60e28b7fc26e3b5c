// "Extra": the extras menu, free play, the car minigame and the stair dismount.
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public static partial class Scenes
{
    /// <summary>
    /// Builds the extras scene. MenuExtras on "MenuExtras" holds references to every panel, camera
    /// and group made below, and its object m is the parent of all the UI panels.
    /// </summary>
    static void Extra()
    {
        Go("Directional Light").AddComponent<Light>();
        var mx = Go("MenuExtras").AddComponent<MenuExtras>();
        var m = mx.gameObject;
        mx.camera = Go("Camera", null, 0, 1, -10, tag: "MainCamera");
        Cam(mx.camera);
        var menu = Go("Menu", m);
        var load = Go("Loading", m, active: false);
        var game = Go("Game", m, active: false);
        var mini = Go("MiniGame", m, active: false);
        // The order is menu, loading, game, Info, minigame. Info is not kept anywhere else, so
        // this array is the only way to reach it.
        mx.panels = new[] { menu, load, game, Go("Info", m, active: false), mini };
        // Play is handed to Events, so it is the EventSystem's first selection.
        Events(Btn(menu, "Play", "ui_play", mx.IniciarJuego));
        Btn(menu, "MiniGame", "ui_minigame", mx.MiniGameCar);
        Btn(menu, "Back", "ui_back", mx.BackToMain);
        mx.loader = Img(load, "Loader");
        Label(load, "Text", "ui_loading");
        Btn(game, "Menu", "ui_menu", mx.MenuAbrir);
        Btn(mini, "Start", "ui_start", mx.StartMiniGameCar);
        Btn(mini, "Back", "ui_back", mx.Back_tomenu_miniGame);

        // Free play: a character with its own camera and the on-screen controls.
        mx.Personaje = Go("Personaje", active: false);
        // Because the camera is a child of Personaje, it starts inactive with it. It sits 1.6 m up
        // and 3 m behind the character's origin.
        var pc = Go("Camera", mx.Personaje, 0, 1.6f, -3, tag: "MainCamera");
        Cam(pc);
        pc.AddComponent<CameraController>();
        var p = Go("Player", mx.Personaje, tag: "Player");
        Body(p);
        p.AddComponent<Animator>();
        p.AddComponent<Character>();
        p.AddComponent<CharacterControllerUser>();
        mx.Controles = Go("Controles", active: false);
        Img(mx.Controles, "Joystick");

        // The car minigame: the player drives the car across the finish line into a wall.
        mx.MiniGameCarOb = Go("MiniGameCar", null, 0, 0, 100, false);
        Cam(Go("CarCamera", mx.MiniGameCarOb, 0, 5, -8, tag: "MainCamera"));
        Btn(mx.MiniGameCarOb, "Back", "ui_back", mx.Back_tomenu);
        var car = Go("Auto", mx.MiniGameCarOb, tag: "Auto");
        // The collider is solid, and its centre is half of its 1.5 m height, so its base rests on
        // the car's origin.
        Box(car, V(2, 1.5f, 4), false, 0.75f);
        car.AddComponent<Rigidbody>().useGravity = false;
        car.AddComponent<CarUserControl>();
        car.AddComponent<CarController>();
        car.AddComponent<CarAudio>();
        // The finish line at z 15 keeps Box's default trigger, so the car passes through it. The
        // wall at z 30 is solid, so the car stops against it.
        Box(Go("FinishLine", mx.MiniGameCarOb, 0, 0, 15), V(10, 2, 1)).gameObject.AddComponent<FinishLine>();
        Box(Go("Wall", mx.MiniGameCarOb, 0, 0, 30), V(10, 3, 1), false).gameObject.AddComponent<ColissionAuto>();

        // The stair dismount: a ragdoll falls down the stairs, scoring hard hits.
        var stairs = Go("StairDismount", null, 50, 0, 0);
        var sd = stairs.AddComponent<StairDismount>();
        // Step i sits i*0.5 m up and i*0.5 m forward, and its 0.5 m box is centred 0.25 m up. For
        // example, Step4 starts at y 1.5 and its top is at y 2.0.
        for (int i = 0; i < 4; i++) Box(Go("Step" + (i + 1), stairs, 0, i * 0.5f, i * 0.5f), V(3, 0.5f, 1), false, 0.25f);
        // The dummy starts 4 m up at the same x as the stairs, above the top step.
        var dummy = Go("Dummy", null, 50, 4, 0);
        // Each tuple is a part name followed by its local x and y.
        foreach (var (n, x, y) in new[] { ("Head", 0f, 1.6f), ("Torso", 0f, 1f), ("LegL", -0.2f, 0.4f), ("LegR", 0.2f, 0.4f) })
        {
            var part = Go(n, dummy, x, y, 0.5f);
            Box(part, V(0.4f, 0.4f, 0.4f), false, 0);
            var body = part.AddComponent<Rigidbody>();
            body.useGravity = false;
            // Gravity is off, so each part keeps falling at this starting 6 m/s unless something
            // else changes its velocity.
            body.velocity = V(0, -6, 0);
            // Every part reports to the same StairDismount.
            part.AddComponent<RagdollPartScript>().mainScript = sd;
        }
    }
}
