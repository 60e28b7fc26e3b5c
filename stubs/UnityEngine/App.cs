// Part of the Unity engine stand-in: Application, Debug and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum SystemLanguage { English, Spanish, Japanese, Portuguese, Russian, Korean, French, German, Italian, Chinese, Unknown }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The game's project Version.</summary>
        public static string version
        {
            get
            {
                var game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp");
                // Reads the version of a loaded Assembly-CSharp assembly to three parts, or "1.0"
                // when none is loaded, whereas Unity returns the version set in Player Settings.
                return game == null ? "1.0" : game.GetName().Version.ToString(3);
            }
        }
        /// <summary>From the system's UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "es": return SystemLanguage.Spanish;
                    case "ja": return SystemLanguage.Japanese;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ru": return SystemLanguage.Russian;
                    case "ko": return SystemLanguage.Korean;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "zh": return SystemLanguage.Chinese;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
        public static void Quit() { Host.Print("quit"); Host.QuitRequested = true; }
        /// <summary>
        /// Only prints the line, whereas Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("open url: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("" + message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Host.Print("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Host.Print("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values = new Dictionary<string, string[]>();
        static string file;

        internal static void Open(string path)
        {
            file = path;
            values = path != null && File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path))
                : new Dictionary<string, string[]>();
        }
        static void Set(string key, string type, string value) { values[key] = new[] { type, value }; Save(); }
        static string Get(string key, string type) { return values.TryGetValue(key, out var v) && v[0] == type ? v[1] : null; }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value); }
        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0) { var v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        /// <summary>
        /// Runs after every set and delete, so the file is rewritten each time, and with no file
        /// the values stay in memory; Unity writes them on Save or on quit.
        /// </summary>
        public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values)); }
    }
}
