// Stand-in for Standard Assets' CrossPlatformInput (not the real package). Hardware reads
// UnityEngine.Input; Touch reads the virtual axes and buttons of the on-screen controls, which the
// host sets here with SetAxis, SetButtonDown and SetButtonUp.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public enum ActiveInputMethod { Hardware, Touch }

        public static ActiveInputMethod activeInputMethod { get; private set; }
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> downs = new Dictionary<string, int>(), ups = new Dictionary<string, int>();
        static bool Touch => activeInputMethod == ActiveInputMethod.Touch;

        public static void SwitchActiveInputMethod(ActiveInputMethod method) => activeInputMethod = method;
        public static float GetAxis(string name) => !Touch ? Input.GetAxis(name) : axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetButtonDown(string name) => Touch ? Pressed(downs, name) : Input.GetButtonDown(name);
        public static bool GetButtonUp(string name) => Touch ? Pressed(ups, name) : Input.GetButtonUp(name);
        public static void UnRegisterVirtualAxis(string name) => axes.Remove(name);

        // Host side: set between frames, a button reads pressed during the next frame only.
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetButtonDown(string name) => downs[name] = Time.frameCount;
        public static void SetButtonUp(string name) => ups[name] = Time.frameCount;
        static bool Pressed(Dictionary<string, int> set, string name) => set.TryGetValue(name, out var f) && Time.frameCount == f + 1;
    }
}
