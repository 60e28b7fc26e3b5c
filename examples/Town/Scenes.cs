// The three scenes the code loads by name, built the way their scene files would be: objects,
// components, the fields an inspector sets and the listeners of the buttons, toggles and sliders.
// Art and sound are blank placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        // These are the names the scene builders are loaded by. Intro_TelriRa is the one Boot
        // loads first.
        Host.RegisterScene("Intro_TelriRa", Intro);
        Host.RegisterScene("BelriliaDia", Town);
        Host.RegisterScene("Extra", Extra);
    }

    // The UI's event system, selecting first for gamepads and remotes.
    static void Events(Selectable first)
    {
        // first must be non-null, because its gameObject is read.
        Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>().firstSelectedGameObject = first.gameObject;
    }

    static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

    /// <summary>
    /// The parent is set with worldPositionStays false and the position is assigned as local, so x,
    /// y and z are relative to the parent. Deactivation comes last, after the tag.
    /// </summary>
    public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = V(x, y, z);
        if (tag != null) g.tag = tag;
        if (!active) g.SetActive(false);
        return g;
    }

    static Camera Cam(GameObject g) { return g.AddComponent<Camera>(); }
    /// <summary>
    /// Creates one second of mono audio at 44100 Hz that is not streamed.
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }
    static Texture2D Tex(string name) { var t = new Texture2D(4, 4); t.name = name; return t; }
    static Material Mat(string name) { var m = new Material(); m.name = name; return m; }

    /// <summary>
    /// Defaults give a trigger whose centre is 1 m up, so a box 2 m tall spans from the ground to 2
    /// m.
    /// </summary>
    static BoxCollider Box(GameObject g, Vector3 size, bool trigger = true, float cy = 1)
    {
        var b = g.AddComponent<BoxCollider>();
        b.size = size;
        b.center = V(0, cy, 0);
        b.isTrigger = trigger;
        return b;
    }

    static CapsuleCollider Capsule(GameObject g, float radius, float height, bool trigger)
    {
        var c = g.AddComponent<CapsuleCollider>();
        c.radius = radius;
        c.height = height;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// The capsule is 1.8 m tall with its centre at 0.9 m, so its bottom sits at the object's
    /// origin.
    /// </summary>
    static CharacterController Body(GameObject g)
    {
        var c = g.AddComponent<CharacterController>();
        c.radius = 0.3f;
        c.height = 1.8f;
        c.center = V(0, 0.9f, 0);
        return c;
    }

    // A trigger zone child, centred one metre up.
    static GameObject Zone(GameObject parent, string name, float x, float z, Vector3 size, string tag = null)
    {
        var g = Go(name, parent, x, 0, z, tag: tag);
        Box(g, size);
        return g;
    }

    // UI: a Text (with a TextoUI when it has a language key), buttons with a "Text" label.
    public static Text Label(GameObject parent, string name, string key = null, string text = "")
    {
        var g = Go(name, parent);
        g.AddComponent<RectTransform>();
        var t = g.AddComponent<Text>();
        t.text = text;
        // Without a key no TextoUI is added, and the text stays exactly as given.
        if (key != null) g.AddComponent<TextoUI>().key = key;
        return t;
    }

    public static Image Img(GameObject parent, string name)
    {
        var g = Go(name, parent);
        // Images are given a height of 120 and zero width delta.
        g.AddComponent<RectTransform>().sizeDelta = V(0, 120, 0);
        return g.AddComponent<Image>();
    }

    public static Button Btn(GameObject parent, string name, string key, UnityAction click, string text = null, bool active = true)
    {
        var g = Go(name, parent, active: active);
        g.AddComponent<RectTransform>();
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        // A child "Text" label is made only when a key or a text is given. With a key alone, its
        // text starts empty.
        if (key != null || text != null) Label(g, "Text", key, text ?? "");
        // click may be null, so listeners can be added later by the caller.
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    public static GameObject Tgl(GameObject parent, string name, string key, UnityAction<bool> change)
    {
        var g = Go(name, parent);
        g.AddComponent<RectTransform>();
        var t = g.AddComponent<Toggle>();
        // isOn is set before the listener is attached, so building does not call change.
        t.isOn = true;
        Label(g, "Label", key);
        t.onValueChanged.AddListener(change);
        return g;
    }

    public static GameObject Sld(GameObject parent, string name, float min, float max, float value, UnityAction<float> change)
    {
        var g = Go(name, parent);
        g.AddComponent<RectTransform>();
        var s = g.AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        // Whole numbers only when max is at most 5. So quality (0–2) and resolution (0–5) step by
        // one, while sensitivity (1–20) and distance (50–1000) are continuous.
        s.wholeNumbers = max <= 5;
        // The value is set before the listener is added, so the start value calls nothing.
        s.value = value;
        s.onValueChanged.AddListener(change);
        return g;
    }
}
