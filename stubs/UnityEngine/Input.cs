// Part of the Unity engine stand-in: input fed by the host frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, Tab, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<KeyCode, int> keyFrames = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, int> buttonFrames = new Dictionary<string, int>();
        static int resetFrame = -1;

        static bool Live { get { return resetFrame != Time.frameCount; } }
        internal static void Press(KeyCode key) { keyFrames[key] = Time.frameCount + 1; }
        internal static void PressButton(string name) { buttonFrames[name] = Time.frameCount + 1; }
        internal static void Reset() { axes.Clear(); keyFrames.Clear(); buttonFrames.Clear(); resetFrame = -1; }

        public static bool GetKeyDown(KeyCode key) { return Live && keyFrames.TryGetValue(key, out var f) && f == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        public static float GetAxis(string axisName) { return Live && axes.TryGetValue(axisName, out var v) ? v : 0; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        /// <summary>A pressed button is down in the frame after the press and up in the one after that.</summary>
        public static bool GetButtonDown(string buttonName) { return Live && buttonFrames.TryGetValue(buttonName, out var f) && f == Time.frameCount; }
        public static bool GetButtonUp(string buttonName) { return Live && buttonFrames.TryGetValue(buttonName, out var f) && f + 1 == Time.frameCount; }
        public static bool GetButton(string buttonName) { return GetButtonDown(buttonName); }
        /// <summary>Every axis and button reads 0 for the rest of this frame.</summary>
        public static void ResetInputAxes() { resetFrame = Time.frameCount; }
    }
}
