using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text of key in the system's language on the Text of this object.
/// </summary>
public class TextoUI : MonoBehaviour
{
    public string key;

    void Start()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        GetComponent<Text>().text = LanguageManager.GetText(key);
    }
}
