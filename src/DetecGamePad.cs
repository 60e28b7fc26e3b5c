/*
 * Detects at startup whether the game runs on an Android TV by asking Android's UiModeManager,
 * through Unity's JNI wrappers, for the current UI mode type. On a TV it writes a notice to the
 * label, hides the on-screen controls canvas and switches cross-platform input to hardware so a
 * gamepad drives the game. On other devices it only writes the notice.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class DetecGamePad : MonoBehaviour
{
    public Text texto;
    public GameObject canvascontrolles;
    void Start()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass Context = new AndroidJavaClass("android.content.Context");
        AndroidJavaObject UI_MODE_SERVICE = Context.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
        AndroidJavaObject uiModeManager = currentActivity.Call<AndroidJavaObject>("getSystemService", UI_MODE_SERVICE);
        int currentModeType = uiModeManager.Call<int>("getCurrentModeType");
        AndroidJavaClass Configuration = new AndroidJavaClass("android.content.res.Configuration");
        int UI_MODE_TYPE_TELEVISION = Configuration.GetStatic<int>("UI_MODE_TYPE_TELEVISION");
        // getCurrentModeType returns one of Configuration's UI_MODE_TYPE values, so equality with
        // the television constant is the whole test.
        if (UI_MODE_TYPE_TELEVISION == currentModeType)
        {
            Debug.Log("This is an AndroidTV device");
            texto.text = "This is an AndroidTV device";
            canvascontrolles.SetActive(false);
            CrossPlatformInputManager.SwitchActiveInputMethod(CrossPlatformInputManager.ActiveInputMethod.Hardware);
        }
        else
        {
            Debug.Log("This is NOT an AndroidTV device");
            texto.text = "This is NOT an AndroidTV device";
        }
    }
}
