/*
 * Static lookup from key to text, loaded from XML files under Resources/Languages. Init picks a
 * file name from the system language, stores it in PlayerPrefs "lang", and loads it once.
 * SetLanguage fills the table from that file and then adds any missing keys from english. GetText
 * calls Init when needed and returns the key itself when no text is found.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance;
    public string lenguaje = string.Empty;
    static Dictionary<string, string> lang = new Dictionary<string, string>();
    static bool isInit = false;
    
    public static void Init() {
        // Runs on every Init call and overwrites the saved "lang" before it is read, so the file
        // loaded follows the system language.
        SelectionLanguaje();
        if (isInit == false) {
            SetLanguage(PlayerPrefs.GetString("lang", "english"));
            isInit = true;
            Debug.Log("Languaje load " + PlayerPrefs.GetString("lang", "english"));
        }
    }

    /// <summary>
    /// Set the current language for the game
    /// </summary>
    /// <param name="language">Language.</param>
    public static void SetLanguage(string language) {
        XmlDocument langXml = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the file are not fetched.
        langXml.XmlResolver = null;
        // Resources.Load yields null for a missing file, and reading text on it then throws.
        TextAsset text = Resources.Load("Languages/" + language) as TextAsset;
        langXml.LoadXml(text.text);

        lang.Clear();
        // Every child of the root must be an element with a "key" attribute; any other node fails
        // the cast. A key that appears twice makes Add throw, and "//" in the text becomes a line
        // break.
        foreach (XmlNode rootNode in langXml.DocumentElement) {
            XmlElement element = (XmlElement)rootNode;
            lang.Add(element.GetAttribute("key"), element.InnerText.Replace("//", "\n"));
        }

        // Keys the chosen file lacks are filled in from english, while keys it already has are
        // kept.
        if (language != "english") {
            XmlDocument langXmlB = new XmlDocument();
            langXmlB.XmlResolver = null;
            TextAsset textB = Resources.Load("Languages/english") as TextAsset;
            langXmlB.LoadXml(textB.text);

            foreach (XmlNode rootNode in langXmlB.DocumentElement) {
                XmlElement element = (XmlElement)rootNode;

                if (!lang.ContainsKey(element.GetAttribute("key"))) {
                    lang.Add(element.GetAttribute("key"), element.InnerText.Replace("//", "\n"));
                }
            }
        }
        PlayerPrefs.SetString("lang", language);
    }

    /// <summary>
    /// Gets the text of a specific key
    /// </summary>
    /// <returns>The text.</returns>
    /// <param name="key">Key.</param>
    public static string GetText(string key) {
        if (isInit == false) {
            Init();
        }

        string returnValue = string.Empty;

        if (lang.TryGetValue(key, out returnValue)) {
            return returnValue;
        } else {
            // A missing key comes back unchanged; for example, an absent "ghost_event9" returns
            // "ghost_event9".
            return key;
        }
    }

    /// <summary>
    /// Selection of automatic system language
    /// </summary>
    public static void SelectionLanguaje()
    {
        // Six system languages map to their file names, and every other language falls back to
        // english.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Spanish:
                PlayerPrefs.SetString("lang", "spanish");
                break;
            case SystemLanguage.English:
                PlayerPrefs.SetString("lang", "english");
                break;
            case SystemLanguage.Japanese:
                PlayerPrefs.SetString("lang", "japanese");
                break;
            case SystemLanguage.Portuguese:
                PlayerPrefs.SetString("lang", "portuguese");
                break;
            case SystemLanguage.Russian:
                PlayerPrefs.SetString("lang", "russian");
                break;
            case SystemLanguage.Korean:
                PlayerPrefs.SetString("lang", "korean");
                break;
            default:
                Debug.Log("Ingles por default");
                PlayerPrefs.SetString("lang", "english");
                break;
        }
    }
}
