// The Unity player's part: starts the news stand-in, loads the first scene and plays the game from
// lines typed on standard input.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

/// <summary>
/// Boots the game once, then turns each line of input into simulated input or an inspection,
/// running frames through Host after most commands.
/// </summary>
public static class Game
{
    const string Usage = "commands: key KEY | button NAME | axis NAME VALUE | click PATH | slide PATH VALUE | toggle PATH on|off | wait SECONDS | look | inspect PATH | quit";
    /// <summary>
    /// Stays null until StartNews runs. The guard there keeps a single server for the whole process
    /// even if Boot is called again.
    /// </summary>
    static News.NewsServer news;

    /// <summary>Starts the news stand-in (once) and points HTTP requests at it.</summary>
    public static void StartNews()
    {
        if (news != null) return;
        // The news files are served from a "news" folder beside the executable.
        news = News.NewsServer.Start(Path.Combine(AppContext.BaseDirectory, "news"));
        Environment.SetEnvironmentVariable("HTTP_PROXY", news.ProxyUrl);
    }

    /// <summary>A fresh world with PlayerPrefs in prefsPath, the scenes registered and the first one loaded and started.</summary>
    public static void Boot(string prefsPath)
    {
        // News starts before the world is reset, so the proxy is already set when the first
        // scene's code runs.
        StartNews();
        Host.Reset(prefsPath);
        Scenes.Register();
        Host.LoadScene("Intro_TelriRa");
        Host.Frame();
    }

    /// <summary>
    /// prefsPath defaults to "town.prefs" in the working directory.
    /// </summary>
    public static int Run(TextReader input, string prefsPath = "town.prefs")
    {
        Boot(prefsPath);
        string line;
        // Reading stops at end of input, at a quit command, or when Host reports a quit request,
        // which is checked before each read.
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
            if (!Execute(line)) break;
        // The return value is always 0, even when commands threw.
        return 0;
    }

    /// <summary>Runs one typed line; false for quit.</summary>
    public static bool Execute(string line)
    {
        // A listener that throws is logged and play goes on, as in Unity.
        try { return Command(line); }
        catch (Exception e)
        {
            // The exception is kept in Host.Errors. Only its type, message and first stack line
            // are printed.
            Host.Errors.Add(e);
            Host.Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
            return true;
        }
    }

    static bool Command(string line)
    {
        // Blank lines and lines starting with # do nothing and do not run a frame.
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        int sp = line.IndexOf(' ');
        // The first space splits the command from its argument. For example, "slide
        // Canvas/Panel2/Quality 2" gives cmd "slide" and arg "Canvas/Panel2/Quality 2".
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        int last = arg.LastIndexOf(' ');
        // The last space splits arg again, here into head "Canvas/Panel2/Quality" and tail "2". A
        // path that contains spaces therefore still works as head.
        string head = last < 0 ? arg : arg.Substring(0, last), tail = last < 0 ? "" : arg.Substring(last + 1);
        // The input mode is read once per command and decides which input path the button command
        // uses.
        var touch = CrossPlatformInputManager.activeInputMethod == CrossPlatformInputManager.ActiveInputMethod.Touch;
        switch (cmd)
        {
            case "quit":
                return false;
            // When a case guard fails, for example an unknown key name or a value that is not a
            // number, control falls to default and the usage line is printed. Key names are
            // matched ignoring case.
            case "key" when Enum.TryParse(arg, true, out KeyCode key):
                Host.PressKey(key);
                Host.Frame();
                break;
            case "button" when arg != "":
                // In touch mode, down and up are sent in separate Frame calls, so the press and
                // the release land in different frames.
                if (touch)
                {
                    CrossPlatformInputManager.SetButtonDown(arg);
                    Host.Frame();
                    CrossPlatformInputManager.SetButtonUp(arg);
                    Host.Frame();
                }
                else
                {
                    Host.PressButton(arg);
                    Host.RunFrames(2);
                }
                break;
            // The axis is set in both Host and CrossPlatformInputManager, so code reading either
            // one sees the value.
            case "axis" when Number(tail, out float a):
                Host.SetAxis(head, a);
                CrossPlatformInputManager.SetAxis(head, a);
                Host.Frame();
                break;
            case "click":
                // Find has already printed the reason when nothing is found, and a frame still
                // runs.
                if (Find<Button>(arg) is Button b)
                {
                    if (!b.isActiveAndEnabled || !b.interactable) Host.Print("not clickable: " + arg);
                    b.Click();
                }
                Host.Frame();
                break;
            case "slide" when Number(tail, out float v):
                if (Find<Slider>(head) is Slider s) s.value = v;
                Host.Frame();
                break;
            case "toggle" when tail == "on" || tail == "off":
                if (Find<Toggle>(head) is Toggle t) t.isOn = tail == "on";
                Host.Frame();
                break;
            // A wait is at least 1/60 s, so "wait 0" still advances time.
            case "wait" when Number(arg, out float secs):
                Host.RunSeconds(Math.Max(secs, 1f / 60));
                break;
            case "look":
                Host.Frame();
                Look();
                break;
            case "inspect" when arg != "":
                // Inspect prints before the frame, so it shows the state left by the previous
                // command.
                Inspect(arg);
                Host.Frame();
                break;
            // Unknown commands and failed guards reach this case and print the usage line.
            default:
                Host.Print(Usage);
                break;
        }
        return true;
    }

    /// <summary>
    /// Parsing uses the invariant culture, so "0.5" is read the same under every system locale and
    /// "0,5" is rejected.
    /// </summary>
    static bool Number(string s, out float v) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v); }

    /// <summary>
    /// Returns null after printing whether the object or just the component of type T was missing.
    /// </summary>
    static T Find<T>(string path) where T : Component
    {
        var go = Host.FindPath(path);
        var c = go == null ? null : go.GetComponent<T>();
        if (c == null) Host.Print(go == null ? "no object at " + path : "no " + typeof(T).Name + " at " + path);
        return c;
    }

    /// <summary>Prints the path and text of every active Text that shows something.</summary>
    public static void Look()
    {
        // ToList takes a snapshot before any output is printed.
        foreach (var go in Host.AllObjects().Where(g => g.activeInHierarchy).ToList())
            foreach (var t in go.GetComponents<Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text)) Host.Print(Host.PathOf(go) + ": " + t.text.Replace("\n", " / "));
    }

    /// <summary>Prints an object's state, position and its components' public fields and properties.</summary>
    public static void Inspect(string path)
    {
        var go = Host.FindPath(path);
        if (go == null) { Host.Print("no object at " + path); return; }
        // "inactive (parent)" means the object is active itself but an ancestor is not.
        Host.Print(Host.PathOf(go) + (go.activeInHierarchy ? " active" : go.activeSelf ? " inactive (parent)" : " inactive") + " at " + Show(go.transform.position));
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Transform) continue;
            var type = c.GetType();
            Host.Print("  " + type.Name + (c is Behaviour bh && !bh.enabled ? " (disabled)" : ""));
            // Walks from the concrete type up through its bases and stops at Component, Behaviour
            // or MonoBehaviour, so engine base members are left out. DeclaredOnly stops each level
            // from printing inherited members again.
            for (var t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                foreach (var f in t.GetFields(flags)) Host.Print("    " + f.Name + " = " + Show(f.GetValue(c)));
                // What an Animator was told, kept in its private tables.
                if (t == typeof(Animator))
                    foreach (var f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType.Name.StartsWith("Dictionary")))
                        Host.Print("    " + f.Name + " = " + Show(f.GetValue(c)));
                foreach (var p in t.GetProperties(flags))
                {
                    // material and mesh would make an instance, as in Unity: their shared ones are shown.
                    if (p.GetIndexParameters().Length > 0 || p.GetMethod == null || !p.GetMethod.IsPublic || p.Name is "material" or "materials" or "mesh") continue;
                    object v;
                    // A getter that throws is skipped, and the rest are still printed.
                    try { v = p.GetValue(c); } catch (Exception) { continue; }
                    Host.Print("    " + p.Name + " = " + Show(v));
                }
            }
        }
    }

    /// <summary>
    /// The order of the cases matters. A destroyed Unity object tests false and prints "null"
    /// before the typed cases. The general Object case comes after the specific ones. string comes
    /// before IEnumerable because a string is also a sequence of chars.
    /// </summary>
    static string Show(object v)
    {
        switch (v)
        {
            case null: return "null";
            case Object o when !o: return "null";
            case GameObject g: return Host.PathOf(g);
            case Component c: return Host.PathOf(c.gameObject) + " (" + c.GetType().Name + ")";
            case Material mat: return mat.name + (mat.mainTexture ? " texture " + mat.mainTexture.name : "");
            case Sprite sp: return "sprite " + sp.texture.width + "x" + sp.texture.height;
            case Object o: return o.name;
            // "0.###" keeps at most three decimals, so 1.23456 shows as "1.235" and 2 shows as
            // "2".
            case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
            case double d: return d.ToString("0.###", CultureInfo.InvariantCulture);
            case Vector3 p: return "(" + Show(p.x) + ", " + Show(p.y) + ", " + Show(p.z) + ")";
            case Vector2 p: return "(" + Show(p.x) + ", " + Show(p.y) + ")";
            case Quaternion q: return "euler " + Show(q.eulerAngles);
            case string s: return "\"" + s.Replace("\n", "\\n") + "\"";
            case IEnumerable e:
                var items = e.Cast<object>().ToList();
                // At most 12 items are shown. A list of 20 shows its first 12 followed by ", ...
                // 20 in all".
                return "[" + string.Join(", ", items.Take(12).Select(Show)) + (items.Count > 12 ? ", ... " + items.Count + " in all" : "") + "]";
            default: return v.ToString();
        }
    }
}

public static class Program
{
    /// <summary>
    /// Plays from standard input with the default prefs file.
    /// </summary>
    public static int Main() { return Game.Run(Console.In); }
}
