// "BelriliaDia": the town, its menu, the player group and everything a player can do there.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;
using EnterExit;
using NPCmode = NPCcontroller.NPCmode;
using NPCGenere = NPCcontroller.NPCGenere;

public static partial class Scenes
{
    /// <summary>
    /// Player builds this chain bone by bone, and Town finds the first girl's collections under it.
    /// </summary>
    const string Spine3 = "Armature/PelvisRoot/Hips/Spine/Spine1/Spine2/Spine3";

    static void Town()
    {
        // GameState keeps itself and its children across loads. A later load builds it again, as the
        // scene file would; that copy destroys itself in Awake, so the scene is wired to the first.
        var built = BuildGameState();
        // A non-null Instance means an earlier load already built GameState, so the scene uses
        // that instance.
        var gs = GameState.Instance != null ? GameState.Instance : built;
        var rig = gs.MainCameraGame;
        // This path matches the Pivot and MainCamera children that BuildGameState creates under
        // the rig.
        var rigCamera = rig.transform.Find("Pivot/MainCamera").gameObject;
        var click = gs.AudioClicMenu;

        var sun = Go("Directional Light");
        sun.AddComponent<Light>().shadows = LightShadows.Hard;
        Go("Admob").AddComponent<Admob>();
        var music = Go("Music");
        music.AddComponent<AudioSource>().clip = Clip("town_music");
        var menuMusic = Go("MenuMusic");
        menuMusic.AddComponent<AudioSource>().clip = Clip("menu_music");
        var camMenu = Go("CameraMenu", null, 0, 2, -8, tag: "MainCamera");
        Cam(camMenu);
        var trees = Go("Trees");
        Go("Tree1", trees, 5, 0, 5);
        Go("Tree2", trees, -5, 0, 5);
        // The townspeople group starts inactive, and MenuGame receives it as NPC.
        var npcs = Go("NPC", active: false);
        // Place records a name and a ground position with y 0. The list's order becomes the order
        // of the pause menu's places and the index passed to TeleportPlayer.
        var places = new List<(string, Vector3)>();
        void Place(string name, float x, float z) { places.Add((name, V(x, 0, z))); }

        // The menu canvas: PanelMenu 0 main, 1 options, 2 in-game, 3 selection, 4 news,
        // 5 how to play, 6 pause (holding 7, its buttons, and 8, the places).
        var mg = Go("MenuGame").AddComponent<MenuGame>();
        var m = mg.gameObject;
        var main = Go("Main", m);
        var opt = Go("Options", m, active: false);
        var hud = Go("HUD", m, active: false);
        var sel = Go("Selection", m, active: false);
        var news = Go("News", m, active: false);
        var how = Go("HowTo", m, active: false);
        var pause = Go("Pause", m, active: false);
        var pbtn = Go("Buttons", pause);
        var plc = Go("Places", pause, active: false);
        // The array order follows the numbering in the comment above, so any index into PanelMenu
        // depends on it.
        mg.PanelMenu = new[] { main, opt, hud, sel, news, how, pause, pbtn, plc };

        // Play is the EventSystem's first selection.
        Events(Btn(main, "Play", "ui_play", mg.PlayMainGame));
        Btn(main, "Options", "ui_options", mg.OpenConfiguration);
        Btn(main, "How", "ui_howto", mg.OpenHow);
        Btn(main, "Extras", "ui_extras", mg.LoadExtras);
        Btn(main, "News", "ui_news", mg.Seenewandchangelogs);
        Btn(main, "Restart", "ui_restart", mg.RestarGame);
        Btn(main, "Exit", "ui_exit", mg.ExitGame);
        mg.versionText = Label(main, "Version").gameObject;
        // The TV hint is built with a fixed text and no key, then hidden.
        mg.tvText = Label(main, "TV", text: "Android TV: gamepad and remote").gameObject;
        mg.tvText.SetActive(false);
        mg.MainMenu = main;
        mg.LoadPanel = Go("Load", m, active: false);
        mg.loader = Img(mg.LoadPanel, "Loader");
        Label(mg.LoadPanel, "Text", "ui_loading");

        // Order: shadows, invert, controller, trees, NPC, effects, hair. Each starts on.
        mg.toogles = new[] {
            Tgl(opt, "Shadows", "ui_shadows", mg.ToggleShadows),
            Tgl(opt, "Invert", "ui_invert", mg.ToggleCameraInverted),
            Tgl(opt, "Controller", "ui_controller", mg.ToggleController),
            Tgl(opt, "Trees", "ui_trees", mg.ToggleTree),
            Tgl(opt, "NPC", "ui_npc", mg.ToggleNPC),
            Tgl(opt, "Effects", "ui_effects", mg.ToggleEffects),
            Tgl(opt, "Hair", "ui_hair", mg.ToggleHair) };
        // Quality and resolution start at 0. Sensitivity starts at 6 within 1–20, and distance
        // starts at 400 within 50–1000.
        mg.sliders = new[] {
            Sld(opt, "Quality", 0, 2, 0, mg.ChangeShadowQuality),
            Sld(opt, "Resolution", 0, 5, 0, mg.ChangeResolution),
            Sld(opt, "Sensitivity", 1, 20, 6, mg.ChangeCameraSentive),
            Sld(opt, "Distance", 50, 1000, 400, mg.ChangeCameraDistance) };
        // The labels follow the slider order. The last two have no key, so they start empty.
        mg.labelSliders = new[] {
            Label(opt, "QualityLabel", "ui_quality").gameObject,
            Label(opt, "ResolutionLabel", "ui_resolution").gameObject,
            Label(opt, "SensitivityLabel").gameObject,
            Label(opt, "DistanceLabel").gameObject };
        // Options returns to panel 0, the main menu.
        Btn(opt, "Back", "ui_back", () => mg.BackMenu(0));

        Btn(hud, "Pause", null, mg.OpenPause);

        Btn(sel, "Start", "ui_start", mg.StarGame);
        Btn(sel, "Back", "ui_back", mg.BackToMenu);
        // The Ad button has no key and an empty text, so it gets an empty label.
        mg.btnPublicidad = Btn(main, "Ad", null, mg.BotonPublicidad, "").gameObject;
        mg.TestAdmob = Label(main, "AdStatus").gameObject;

        mg.texto = Label(news, "Text");
        mg.sprite1 = Img(news, "Image");
        mg.textoChangelogs = Label(news, "Changelog");
        // The close button first switches to panel 0 and then calls CloseNewsChangeLogs.
        Btn(news, "Close", "ui_back", () => { mg.ChangePanel(0); mg.CloseNewsChangeLogs(); });

        Label(how, "Text", "ui_howtotext");
        // The how-to Back button calls OpenHow again, the same method that opened it.
        Btn(how, "Back", "ui_back", mg.OpenHow);

        // Resume calls the same OpenPause as the HUD's Pause button.
        Btn(pbtn, "Resume", "ui_resume", mg.OpenPause);
        Btn(pbtn, "Places", "ui_places", () => mg.PlacesGame(true));
        Btn(pbtn, "Options", "ui_options", mg.OpenConfigurationPause);
        Btn(pbtn, "Menu", "ui_menu", mg.PlayMainGameBack);
        Btn(pbtn, "Exit", "ui_exit", mg.ExitGame);
        Btn(plc, "Back", "ui_back", () => mg.PlacesGame(false));

        mg.audioClic = click;
        mg.audioTeleport = Clip("teleport");
        mg.CameraMenu = camMenu;
        mg.NPC = npcs;
        mg.Arboles = trees;
        mg.Camera = rig;
        mg.Controllers = gs.MobileInput;
        mg.freeLookCam = rig.GetComponent<FreeLookCam>();
        mg.MainCameraGame = rigCamera;
        // The menu camera gets a new PostProcessingBehaviour here. The rig camera's behaviour was
        // already added in BuildGameState.
        mg.effectosArray = new[] { camMenu.AddComponent<PostProcessingBehaviour>(), rigCamera.GetComponent<PostProcessingBehaviour>() };
        // The snapshots are created with only a name set.
        mg.Amsmain = new AudioMixerSnapshot { name = "Main" };
        mg.Amsmainpause = new AudioMixerSnapshot { name = "Pause" };
        mg.AudioMenu = menuMusic;

        // The player group: the selection camera and every character to choose from.
        var pl = Go("Player", active: false);
        mg.Player = pl;
        var cs = pl.AddComponent<CharacterSelector>();
        var girls = Go("Girls", pl);
        var boys = Go("Boys", pl, active: false);
        // There are eight girls and two boys, and only the first of each is active. The Boys group
        // itself is also inactive.
        for (int i = 1; i <= 8; i++) Player(girls, "Girl" + i, true, i == 1, gs, rigCamera);
        for (int i = 1; i <= 2; i++) Player(boys, "Boy" + i, false, i == 1, gs, rigCamera);
        // true includes inactive objects, so the hair bones of every character are collected, not
        // just the visible ones.
        mg.HairPhisic = pl.GetComponentsInChildren<DynamicBone>(true);
        var camSel = Go("CameraSelector", pl, 0, 1.5f, 3, tag: "MainCamera");
        // At z 3 and turned 180°, the selection camera looks back along −z toward the group's
        // origin.
        camSel.transform.rotation = Quaternion.Euler(0, 180, 0);
        Cam(camSel);
        mg.CameraSelector = camSel;
        mg.character = cs;
        cs.MenuGame = mg;
        cs.girl = girls;
        cs.boy = boys;
        cs.SwitchButton = Btn(sel, "Switch", null, cs.SwitchCharacter, "Girl").gameObject;
        cs.gui = Go("GirlUI", sel);
        cs.bui = Go("BoyUI", sel, active: false);
        // Each pair of buttons passes −1 or +1 to step back or forward.
        Btn(cs.gui, "Prev", null, () => cs.ChangeGirl(-1), "<");
        Btn(cs.gui, "Next", null, () => cs.ChangeGirl(1), ">");
        Btn(cs.gui, "Hair-", null, () => cs.ChangeGirlHair(-1), "Hair <");
        Btn(cs.gui, "Hair+", null, () => cs.ChangeGirlHair(1), "Hair >");
        Btn(cs.gui, "Wings-", null, () => cs.ChageWingsGirl(-1), "Wings <");
        Btn(cs.gui, "Wings+", null, () => cs.ChageWingsGirl(1), "Wings >");
        Btn(cs.gui, "Hat-", null, () => cs.ChangeHatGirl(-1), "Hat <");
        Btn(cs.gui, "Hat+", null, () => cs.ChangeHatGirl(1), "Hat >");
        Btn(cs.bui, "Prev", null, () => cs.ChangeBodyBoy(-1), "<");
        Btn(cs.bui, "Next", null, () => cs.ChangeBodyBoy(1), ">");
        cs.peopleIcon = Img(sel, "PeopleIcon").gameObject;
        // Two 4 by 4 sprites, with the matching colours below in the same order: girl, then boy.
        cs.people = new[] { Sprite.Create(Tex("girl"), new Rect(0, 0, 4, 4), Vector2.zero), Sprite.Create(Tex("boy"), new Rect(0, 0, 4, 4), Vector2.zero) };
        cs.colors = new[] { new Color(1, 0.6f, 0.8f), new Color(0.4f, 0.6f, 1) };
        // These lookups use the first girl only. The paths match what Player builds: WingsMochilas
        // under Spine3, and Neck/Head under Spine3.
        var first = girls.transform.GetChild(0);
        cs.HairsCollection = first.Find(Spine3 + "/Neck/Head/HairsCollection").gameObject;
        cs.WingsCollection = first.Find(Spine3 + "/WingsMochilas").gameObject;
        cs.HatsCollection = first.Find(Spine3 + "/Neck/Head/HatsCollection").gameObject;
        cs.CameraController = rig.GetComponent<CameraController>();

        // Shared cosmetics the townspeople take their hair and hats from.
        var oc = Go("ObjectsCollections", null, 0, 0, -30);
        oc.AddComponent<CosmeticsNPC>();
        // Items returns the created objects, so the three hairs each get a DynamicBone.
        Items(Go("HairsCollection", oc), "Hair", 3).ForEach(h => h.AddComponent<DynamicBone>());
        Items(Go("HatsCollection", oc), "Hat", 2);
        Items(Go("WingsMochilas", oc), "Wings", 2);
        Items(Go("HairsCollectionBoy", oc), "HairBoy", 2);

        // A door the player and walking townspeople open; it is also the ghost house's door.
        var door = Go("Door", null, 20, 0, 0);
        door.AddComponent<Animator>();
        var ds = door.AddComponent<DoorSystem>();
        ds.openClip = Clip("door_open");
        ds.CloseClip = Clip("door_close");
        // Front and Back are 1.5 m triggers on either side of the door, 1.25 m out along x, and
        // both are tagged Door.
        ds.colliderFront = Zone(door, "Front", -1.25f, 0, V(1.5f, 2, 2), "Door");
        ds.collierBack = Zone(door, "Back", 1.25f, 0, V(1.5f, 2, 2), "Door");
        ds.colliderFront.AddComponent<DoorCollider>();
        ds.collierBack.AddComponent<DoorCollider>();
        // The teleport spot sits just before the door, at x 18.6.
        Place("Door", 18.6f, 0);

        // Townspeople: Ana walks through the door to her target; Luis and Marta stand; Marta
        // gives the timed collection quest; the old man is of the older kind.
        var target = Go("AnaTarget", null, 30, 0, 0);
        // Arguments: parent, name, x, z, mode, kind, id, name key, hair id, hat id. Only Ana uses
        // AI mode, which is also what turns canWalk on.
        var ana = Townsperson(npcs, "Ana", 8, 0, NPCmode.AI, NPCGenere.Girl, "1", "npc_name_ana", 0, 0);
        // Ana's NPCnav heads for the target at x 30, past the door.
        ana.GetComponent<NPCnav>().target = target.transform;
        Place("Ana", 31, 0);
        var luis = Townsperson(npcs, "Luis", 50, 0, NPCmode.Stand, NPCGenere.Boy, "2", "npc_name_luis", 1, 0);
        Place("Luis", 50, -0.5f);
        // Marta's NPCcontroller is kept because the quest fields are set on it below.
        var marta = Townsperson(npcs, "Marta", 40, 0, NPCmode.Stand, NPCGenere.Girl, "3", "npc_name_marta", 2, 1).GetComponent<NPCcontroller>();
        Place("Marta", 40, -0.5f);
        // The quest starts inactive at x 40, and Marta receives it as EventGame.
        var ev = Go("GameEvent", null, 40, 0, 0, active: false);
        var ge = ev.AddComponent<GameEvent>();
        ge.hasTime = true;
        ge.takerClip = Clip("taker");
        ge.MainMusic = music;
        var eui = Go("EventUI", ev);
        ge.time = Label(eui, "Time");
        ge.count = Label(eui, "Count");
        ge.ObjectCollection = Go("Objects", ev);
        for (int i = 0; i < 3; i++)
        {
            // Gems are 1 by 2 by 1 triggers at z 4, 7 and 10, placed relative to the event at x
            // 40.
            var o = Zone(ge.ObjectCollection, "Gem" + (i + 1), 0, 4 + 3 * i, V(1, 2, 1));
            o.AddComponent<ObjectTaker>().GameEvent = ge;
        }
        // The in-game Revive button brings knocked-out townspeople back.
        var revive = Btn(hud, "Revive", null, null, "Revive");
        // marta is already the controller, so her gameObject is used to keep the array uniform.
        foreach (var t in new[] { ana, luis, marta.gameObject }) revive.onClick.AddListener(t.GetComponent<NPCcontroller>().ReviveNPC);
        marta.hasEvent = true;
        marta.EventID = 1;
        marta.EventGame = ev;

        // The old man is built directly. His talk logic is an NPCInteraction on the TalkZone child
        // instead of an NPCcontroller, and he also gets Character and CharacterHit.
        var old = Go("Old", npcs, 60, 0, 0, tag: "NPC");
        Body(old);
        old.AddComponent<Animator>();
        var oldAgent = old.AddComponent<NavMeshAgent>();
        old.AddComponent<NPCnav>();
        old.AddComponent<Character>();
        old.AddComponent<CharacterHit>();
        old.AddComponent<RagdollHelper>();
        Bones(old);
        var ni = Zone(old, "TalkZone", 0, 0, V(3, 2, 3), "NPC").AddComponent<NPCInteraction>();
        ni.NPC = old;
        ni.npcNav = oldAgent;
        ni.nPCGenere = NPCInteraction.NPCGenere.Boy;
        ni.mode = NPCInteraction.NPCmode.Stand;
        ni.nameString = "npc_name_old";
        ni.idNPC = "1";
        // The camera spot is 1.6 m up and 1.5 m in front, turned 180° to face the old man.
        ni.CamaraPosition = Go("CamaraPosition", old, 0, 1.6f, 1.5f);
        ni.CamaraPosition.transform.rotation = Quaternion.Euler(0, 180, 0);
        Place("Old", 59.7f, -0.5f);

        // A chair.
        var chair = Go("Chair", null, 80, 0, 0);
        var chs = chair.AddComponent<ChairSystem>();
        // The chair's trigger sits 1 m toward −z from the chair.
        chs.colliders = Zone(chair, "ChairZone", 0, -1, V(2, 2, 2));
        chs.colliders.AddComponent<ChairCollider>();
        chs.placesSIT = Go("SitPlace", chair, 0, 0.5f, 0);
        Place("Chair", 80, -1);

        // A car: F (or the mobile buttons) gets in and out, L lights, C camera.
        var car = Go("Car", null, 100, 0, 0);
        // All three car components start disabled. The collider below is solid.
        car.AddComponent<CarUserControl>().enabled = false;
        car.AddComponent<CarController>().enabled = false;
        car.AddComponent<CarAudio>().enabled = false;
        Box(car, V(2, 1.5f, 4), false, 0.75f);
        var ee = Zone(car, "EnterZone", 0, 0, V(6, 2, 6)).AddComponent<EnterExitSingle>();
        // The spawn point is 2.2 m to the car's −x side, inside the enter zone.
        Go("SpawnPoint", ee.gameObject, -2.2f, 0, 0).AddComponent<SpawnPoint>();
        ee.Auto = car;
        ee.playertagname = "Player";
        ee.Timetoinsure = 0.5f;
        ee.menu = mg;
        // Both car cameras start inactive and tagged MainCamera. One is inside at 1.2 m; the other
        // is 3 m up and 6 m behind.
        ee.CammaraAuto = Go("CamaraAuto", car, 0, 1.2f, 0, false, "MainCamera");
        Cam(ee.CammaraAuto);
        ee.CammaraAutoOutside = Go("CamaraAutoOutside", car, 0, 3, -6, false, "MainCamera");
        Cam(ee.CammaraAutoOutside);
        ee.LucesAuto = Go("Lights", car, 0, 0.5f, 2, false);
        ee.LucesAuto.AddComponent<Light>();
        ee.CamaraThirdPerson = rig;
        // The third-person GUI and the main mobile UI are the same MobileInput object from
        // GameState.
        ee.GUIPrincipalThirdPerson = gs.MobileInput;
        ee.GUIPrincipal = hud;
        ee.UIMobilPrincipal = gs.MobileInput;
        ee.UIMobil = Go("CarUI", active: false);
        Btn(ee.UIMobil, "Exit", null, ee.salirMovil, "Exit car");
        Btn(ee.UIMobil, "Camera", null, ee.CamaraMovil, "Camera");
        Btn(ee.UIMobil, "Lights", null, ee.LucesMovil, "Lights");
        // This HUD button has neither a key nor a text, so it gets no label.
        Btn(hud, "Enter Car", null, ee.entrarMovil);
        Place("Car", 97.5f, 0);

        // A PC.
        var pc = Go("PC", null, 120, 0, 0);
        var pcc = pc.AddComponent<PCcontroller>();
        // Screen textures in order: off, boot, desktop, game.
        pcc.PCScreens = new Texture[] { Tex("screen_off"), Tex("screen_boot"), Tex("screen_desktop"), Tex("screen_game") };
        var pp = pc.AddComponent<PCplayer>();
        pp.PCcontroller = pcc;
        pp.pcScreen = Go("Screen", pc, 0, 1, 0.5f);
        pp.pcScreen.AddComponent<MeshRenderer>().material = Mat("pc_screen");
        pp.eventCollider = Zone(pc, "PCZone", 0, -1, V(2, 2, 2)).AddComponent<EventCollider>();
        Place("PC", 120, -1);

        // Items to carry: E uses, F picks up and drops.
        var hit = Clip("hit");
        // The items stand 3 m apart from x 140 to 149, each 0.5 m up.
        Item("Stick", 140, Weapon.WeaponType.stick, hit);
        Item("Knife", 143, Weapon.WeaponType.knife, hit);
        var lamp = Item("Lantern", 146, Weapon.WeaponType.Lamp, hit);
        // The lantern holds a disabled Light on LinternaGlass, and a separate Light on an inactive
        // child.
        var glass = Go("LinternaGlass", lamp);
        glass.AddComponent<Light>().enabled = false;
        Go("Light", glass, active: false).AddComponent<Light>();
        var umbrella = Item("Umbrella", 149, Weapon.WeaponType.Cosmetic, hit);
        // The umbrella's canopy is a solid, flat box 0.5 m above the item.
        Box(Go("Canopy", umbrella, 0, 0.5f, 0), V(1, 0.2f, 1), false, 0);
        // Each item's place is 0.5 m off the item line, at the same x.
        foreach (var (n, x) in new[] { ("Stick", 140f), ("Knife", 143f), ("Lantern", 146f), ("Umbrella", 149f) }) Place(n, x, -0.5f);

        // Ghost receives Place, so its notes, items and triggers join the same list after
        // everything added so far.
        Ghost(ds, sun, music, Place);

        // A place of interest, the news kiosk, the football camera, water, clothing on a
        // skeleton and the weekend stand.
        var view = Go("Viewpoint", null, 160, 0, 0);
        Box(view, V(4, 2, 4));
        var li = view.AddComponent<LugarDeInteres>();
        li.PanelInfo = Go("PanelInfo", view);
        li.PanelInfo.AddComponent<Animator>();
        li.texto = Label(li.PanelInfo, "Text");
        li.textoADecir = "The old clock tower, built when the town was founded.";
        Place("Viewpoint", 160, 0);

        // Two kiosks on one hub: one shows the news and picture, the other is set to the changelog.
        var hub = Go("Hub UI");
        // Each kiosk adds an inactive button and a hidden panel to the shared hub. The news
        // kiosk's text label sits on the hub itself; the other kiosk's sits inside its panel.
        NoticisLoad Kiosk(string name, string place, float x, bool news, string panel, string key, string text)
        {
            var k = Go(name, null, x, 0, 0);
            Box(k, V(3, 2, 3));
            var n = k.AddComponent<NoticisLoad>();
            n.news = news;
            n.btnNoticas = Btn(hub, "Button " + panel, key, n.botonNoticia, text, false).gameObject;
            var shown = Go(panel, hub, active: false);
            n.texto = Label(news ? hub : shown, "Text");
            Btn(shown, "Exit", "ui_back", n.CloseNews);
            n.menuPartida = hud;
            n.ControlesMovil = gs.MobileInput;
            Place(place, x, 0);
            return n;
        }
        var nl = Kiosk("Kiosk", "Kiosk", 180, true, "News", "ui_news", null);
        // The first Kiosk call named its panel "News", so this Find finds that panel.
        nl.sprite1 = Img(hub.transform.Find("News").gameObject, "Image");
        // The changelog kiosk has no key, only the text "Changelog", and its return value is not
        // kept.
        Kiosk("ChangelogKiosk", "Changelog", 190, false, "Changelog", null, "Changelog");

        var field = Go("Football", null, 200, 0, 0);
        Box(field, V(4, 2, 4));
        var fb = field.AddComponent<Futbol>();
        // The service camera starts inactive, 5 m up and 5 m behind the field.
        fb.camarServicio = Go("ServiceCamera", field, 0, 5, -5, false);
        Cam(fb.camarServicio);
        Place("Football", 200, 0);

        var water = Go("Water", null, 220, 0, 0);
        // The unit grid is scaled to 10 by 10 m.
        water.transform.localScale = V(10, 1, 10);
        water.AddComponent<MeshRenderer>().material = Mat("water");
        // Grid(11) gives 11 by 11 = 121 vertices.
        water.AddComponent<MeshFilter>().mesh = Grid(11);
        var wc = water.AddComponent<WaterController>();
        wc.uvAnim = wc.vertexAnim = true;
        Place("Water", 220, -6);

        var man = Go("Mannequin", null, 240, 0, 0);
        // Each Skinned object gets its own skeleton. The shirt and the cap are then pointed at the
        // body's object.
        var body = Skinned(man, "Body", "Skeleton");
        var shirt = Skinned(man, "Shirt", "ShirtBones");
        shirt.AddComponent<Equipmentizer>().target = body;
        var cap = Skinned(man, "Cap", "CapBones");
        cap.AddComponent<CombineAnimation>().SourceObject = body;
        Place("Mannequin", 240, -2);

        Go("WeekendStand", null, 260, 0, 0).AddComponent<EventDay>();
        Place("Weekend", 260, -2);

        // The places list of the pause menu, one place beside each thing above.
        var placeRoot = Go("Places");
        // Places is sized from the list, so every Place call above, including those made in Ghost,
        // gets a button.
        mg.Places = new GameObject[places.Count];
        for (int i = 0; i < places.Count; i++)
        {
            // k is copied each pass, so every button teleports to its own index rather than the
            // final one.
            int k = i;
            var (n, p) = places[i];
            mg.Places[i] = Go(n, placeRoot, p.x, p.y, p.z);
            Btn(plc, n, null, () => mg.TeleportPlayer(k), n);
        }
    }

    /// <summary>
    /// Builds the GameState root. Everything in it is a child, so it stays together when GameState
    /// keeps its children across loads.
    /// </summary>
    static GameState BuildGameState()
    {
        var root = Go("GameState");
        var gs = root.AddComponent<GameState>();
        gs.AudioClicMenu = Clip("click");
        gs.AudioSelected = Clip("selected");

        // The conversation canvas, with the paths NPCcontroller and NPCInteraction look up.
        var pc = Go("PanelConversation", root, active: false);
        Label(Go("P_name", pc), "Name");
        var conv = Go("P_Conversation", pc);
        Label(conv, "Conversation");
        // The conversation buttons have no listeners here, and OK starts hidden.
        Btn(conv, "Button OK", "ui_ok", null, active: false);
        var pb = Go("Panel_Buttons", pc);
        Btn(pb, "Button Talk", "ui_talk", null);
        Btn(pb, "Button Dances", "ui_dance", null);
        // Follow has no key and an empty text, so its label starts empty.
        Btn(pb, "Button Follow", null, null, "");
        Btn(pb, "Button Event", "ui_quest", null);
        Btn(pb, "Button Bye", "ui_bye", null);
        var pe = Go("Panel_ButtonsEvent", pc, active: false);
        Btn(pe, "Button Yes", "ui_yes", null);
        Btn(pe, "Button No", "ui_no", null);
        gs.PanelConversation = pc;
        gs.PanelPause = Go("PanelPause", root);
        Img(gs.PanelPause, "Icon");

        // The on-screen controls: a joystick and the virtual buttons.
        gs.MobileInput = Go("MobileInput", root, active: false);
        Img(gs.MobileInput, "Joystick");
        // Each virtual button is an Image with a TouchButton.
        foreach (var n in new[] { "Talk", "Attack", "Pause btn" }) Img(gs.MobileInput, n).gameObject.AddComponent<TouchButton>();

        // The game camera rig.
        var rig = Go("MainCameraGame", root, active: false);
        rig.AddComponent<FreeLookCam>();
        rig.AddComponent<ProtectCameraFromWallClip>();
        rig.AddComponent<CameraController>();
        var cam = Go("MainCamera", Go("Pivot", rig, 0, 1.6f, 0), 0, 0, -3, tag: "MainCamera");
        Cam(cam);
        cam.AddComponent<PostProcessingBehaviour>();
        gs.MainCameraGame = rig;

        // The template every sound is cloned from.
        Go("SoundPlayers", root).AddComponent<AudioSource>();
        return gs;
    }

    // A selectable character.
    static void Player(GameObject parent, string name, bool girl, bool active, GameState gs, GameObject cam)
    {
        // Every character is tagged Player, and only the first of each group is created active.
        var c = Go(name, parent, active: active, tag: "Player");
        Body(c);
        var anim = c.AddComponent<Animator>();
        // Movement and input components start disabled.
        c.AddComponent<Character>().enabled = false;
        c.AddComponent<CharacterControllerUser>().enabled = false;
        // The hand point is 0.3 m right, 1 m up and 0.3 m forward, scaled down to a tenth.
        var hand = Go("Hand", c, 0.3f, 1, 0.3f);
        hand.transform.localScale = V(0.1f, 0.1f, 0.1f);
        var pa = c.AddComponent<PlayerActions>();
        pa.hand = hand;
        pa.animator = anim;
        pa.audiolantern = Clip("lantern");
        pa.audiopickup = Clip("pickup");
        var cp = c.AddComponent<CamaraPlayer>();
        cp.canvasConversation = gs.PanelConversation;
        cp.mobileInput = gs.MobileInput;
        cp.cameraPlayer = cam.transform;
        // Boys stop here, without hair, bones or cosmetic collections. Only girls carry the paths
        // that Town looks up.
        if (!girl) return;
        Go("Hair", c, 0, 1.7f, 0, false);
        var t = c;
        // Each name in the path becomes a child of the one before, so t ends as the Spine3 object.
        foreach (var bone in Spine3.Split('/')) t = Go(bone, t);
        // Each girl gets 4 wings, 6 hairs and 3 hats. The shared townspeople collection holds
        // fewer.
        Items(Go("WingsMochilas", t), "Wings", 4);
        var head = Go("Head", Go("Neck", t));
        Items(Go("HairsCollection", head), "Hair", 6).ForEach(h => h.AddComponent<DynamicBone>());
        Items(Go("HatsCollection", head), "Hat", 3);
    }

    /// <summary>
    /// Names are numbered from 1, so Items(g, "Hat", 2) makes Hat1 and Hat2.
    /// </summary>
    static List<GameObject> Items(GameObject parent, string name, int count)
    {
        var list = new List<GameObject>();
        for (int i = 1; i <= count; i++) list.Add(Go(name + i, parent));
        return list;
    }

    // A kinematic bone the ragdoll releases.
    static void Bones(GameObject g) { Go("Hips", g, 0, 1, 0).AddComponent<Rigidbody>().isKinematic = true; }

    static GameObject Townsperson(GameObject parent, string name, float x, float z, NPCmode mode, NPCGenere genere, string id, string key, int hair, int hat)
    {
        var n = Go(name, parent, x, 0, z, tag: "NPC");
        Body(n);
        n.AddComponent<Animator>();
        var agent = n.AddComponent<NavMeshAgent>();
        // Speed is 1 and stopping distance 0.5 m. Ana is the only one with a target.
        agent.speed = 1;
        agent.stoppingDistance = 0.5f;
        n.AddComponent<NPCnav>();
        n.AddComponent<RagdollHelper>();
        Bones(n);
        // This 3 by 2 by 3 trigger sits on the townsperson itself, beside the solid character
        // capsule.
        Box(n, V(3, 2, 3));
        var c = n.AddComponent<NPCcontroller>();
        c.mode = mode;
        c.canWalk = mode == NPCmode.AI;
        c.nPCGenere = genere;
        c.idNPC = id;
        c.nameString = key;
        c.CosmeticID = hair;
        c.CosmeticIDHat = hat;
        // The camera spot is 1.6 m up and 1.5 m in front, turned to face the townsperson. The head
        // base is at 1.7 m and the hat base at 1.9 m.
        c.CamaraPosition = Go("CamaraPosition", n, 0, 1.6f, 1.5f);
        c.CamaraPosition.transform.rotation = Quaternion.Euler(0, 180, 0);
        c.HeadBase = Go("HeadBase", n, 0, 1.7f, 0);
        c.PrimaryHair = Go("PrimaryHair", c.HeadBase);
        c.HatBase = Go("HatBase", n, 0, 1.9f, 0);
        return n;
    }

    static GameObject Item(string name, float x, Weapon.WeaponType type, AudioClip hit)
    {
        // The item stands 0.5 m up and is tagged WeaponHand, with a solid 1 m capsule and a
        // kinematic Rigidbody.
        var w = Go(name, null, x, 0.5f, 0, tag: "WeaponHand");
        Capsule(w, 0.1f, 1, false);
        w.AddComponent<Rigidbody>().isKinematic = true;
        var wp = w.AddComponent<Weapon>();
        wp.weaponType = type;
        wp.hitAudio = hit;
        // A separate 2 m trigger child, tagged Weapon and 1 m in radius, marks the pickup range.
        Capsule(Go("PickupZone", w, tag: "Weapon"), 1, 2, true);
        return w;
    }

    // A SkinnedMeshRenderer bound to its own named bones Hips/Spine/Head.
    static GameObject Skinned(GameObject parent, string name, string skeleton)
    {
        var g = Go(name, parent);
        // The chain runs Hips, then Spine 0.5 m above it, then Head 0.6 m above Spine, so Head is
        // 1.1 m above Hips.
        var hips = Go("Hips", Go(skeleton, g));
        var spine = Go("Spine", hips, 0, 0.5f, 0);
        var head = Go("Head", spine, 0, 0.6f, 0);
        // The cap is bound only to its Head bone. The body and shirt are bound to all three bones.
        g.AddComponent<SkinnedMeshRenderer>().bones = name == "Cap" ? new[] { head.transform } : new[] { hips.transform, spine.transform, head.transform };
        return g;
    }

    /// <summary>
    /// Makes n by n vertices over a unit square centred on the origin, with UVs from 0 to 1.
    /// </summary>
    static Mesh Grid(int n)
    {
        var mesh = new Mesh { name = "water_grid" };
        var v = new Vector3[n * n];
        var uv = new Vector2[n * n];
        for (int i = 0; i < v.Length; i++)
        {
            // For n = 11 and i = 23, the column is 1 and the row is 2. That gives vertex x = 0.1 −
            // 0.5 = −0.4, z = 0.2 − 0.5 = −0.3, and UV (0.1, 0.2).
            v[i] = V((i % n) / (n - 1f) - 0.5f, 0, (i / n) / (n - 1f) - 0.5f);
            uv[i] = new Vector2((i % n) / (n - 1f), (i / n) / (n - 1f));
        }
        mesh.vertices = v;
        mesh.uv = uv;
        return mesh;
    }
}
