// Stand-in for the Admob ad service plugin (not the real package): an ad loads when asked and is
// used up when shown; both are printed through the host.
using UnityEngine;

public class Admob : MonoBehaviour
{
    public static Admob instance;
    bool loaded;

    void Awake()
    {
        instance = this;
    }

    public void RequestRewardBasedVideo()
    {
        loaded = true;
        Host.Print("ad: reward video loaded");
    }

    public bool RewardIdLoaded() => loaded;

    public void ShowRewardBasedVideo()
    {
        if (!loaded) return;
        loaded = false;
        Host.Print("ad: reward video shown");
    }
}
