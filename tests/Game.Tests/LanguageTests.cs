/*
 * Checks that the UI language follows CultureInfo.CurrentUICulture at startup and is stored under
 * lang. It also checks that keys missing in a language fall back to the English text, line breaks
 * included, and that a key found in no language is shown as the key itself.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 27: text in the system's language (LanguageManager, TextoUI, Resources/Languages).
public class LanguageTests : GameTest
{
    [Fact]
    public void ARussianSystemShowsTheMenusInRussian()
    {
        // The culture is set before Restart, so startup reads it when it picks the language.
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("ru-RU");
        Restart();
        Assert.Equal("Применить", Find<Text>("Canvas/Panel2/Apply/Text").text);
        ToTown();
        Assert.Equal("Играть", Find<Text>("MenuGame/Main/Play/Text").text);
        Assert.Equal("russian", PlayerPrefs.GetString("lang"));
    }

    [Fact]
    public void MissingKeysComeInEnglishWithLineBreaksAndUnknownKeysAsThemselves()
    {
        // The expected text holds real newline characters between its four sentences.
        const string how = "Move with the joystick or WASD.\nDrag or use the mouse to look around.\nTalk to the townspeople and help them.\nExplore the town and have fun!";
        ToTown();
        Do("click MenuGame/Main/How");
        Assert.Equal(how, Find<Text>("MenuGame/HowTo/Text").text);
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("es-ES");
        Restart();
        ToTown();
        Do("click MenuGame/Main/How");
        Assert.Equal("Jugar", Find<Text>("MenuGame/Main/Play/Text").text);
        // The Play label is in Spanish, while the how-to text falls back to the English one.
        Assert.Equal(how, Find<Text>("MenuGame/HowTo/Text").text);
        var sign = new GameObject("Sign");
        sign.AddComponent<Text>();
        sign.AddComponent<TextoUI>().key = "ui_no_such_key";
        // A short wait lets the new TextoUI fill in its Text.
        Do("wait 0.1");
        Assert.Equal("ui_no_such_key", sign.GetComponent<Text>().text);
    }
}
