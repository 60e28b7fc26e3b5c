// Base of the tests: a fresh world booted at the first scene as the start does, with its own
// PlayerPrefs file, driven with the start's typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "town-" + Guid.NewGuid().ToString("N") + ".prefs");

    protected GameTest()
    {
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
        Environment.SetEnvironmentVariable("DEVICE_UI_MODE", null);
        CrossPlatformInputManager.SwitchActiveInputMethod(CrossPlatformInputManager.ActiveInputMethod.Hardware);
        foreach (var axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" }) CrossPlatformInputManager.UnRegisterVirtualAxis(axis);
        // The statics a new process would start with.
        GameState.pause = false;
        SetStatic(typeof(LanguageManager), "isInit", false);
        SetStatic(typeof(CharacterControllerUser), "lookAngle", 0f);
        SetStatic(typeof(CharacterControllerUser), "tiltAngle", 0f);
        UnityEngine.Random.InitState(1);
        Host.Echo = false;
        Game.Boot(Prefs);
    }

    static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    public void Dispose() { File.Delete(Prefs); }

    /// <summary>Restarts the game on the same PlayerPrefs file, as a player closing and opening it.</summary>
    protected void Restart()
    {
        SetStatic(typeof(LanguageManager), "isInit", false);
        Game.Boot(Prefs);
    }

    protected static GameObject Find(string path) { return Host.FindPath(path); }
    protected static T Find<T>(string path) { return Host.FindPath(path).GetComponent<T>(); }
    protected static bool Shown(string path) { return Find(path).activeInHierarchy; }
    /// <summary>Typed lines, as a player types them into the start.</summary>
    protected static void Do(params string[] lines) { foreach (var line in lines) Game.Execute(line); }

    /// <summary>Apply on the first configuration screen, then the town loads.</summary>
    protected static void ToTown() { Do("click Canvas/Panel2/Apply", "wait 1.5"); }
    /// <summary>Into the town, Play, Start: third-person play as the first girl.</summary>
    protected static void Play() { ToTown(); Do("click MenuGame/Main/Play", "click MenuGame/Selection/Start"); }
    /// <summary>Pause, Places, and a place next to a thing of the town.</summary>
    protected static void Teleport(string place) { Do("key Escape", "click MenuGame/Pause/Buttons/Places", "click MenuGame/Pause/Places/" + place, "wait 0.1"); }
    protected static GameObject Player { get { return Find("Player/Girls/Girl1"); } }
}
