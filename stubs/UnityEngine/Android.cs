// Part of the Unity engine stand-in: the Android JNI bridge, answered by a device stand-in whose UI mode is
// a television when DEVICE_UI_MODE is "tv", else a phone.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string cls;
        readonly object value;
        internal AndroidJavaObject(string cls, object value) { this.cls = cls; this.value = value; }

        static object Answer(string what, AndroidJavaObject arg)
        {
            switch (what)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity", null);
                case "android.content.Context.UI_MODE_SERVICE": return new AndroidJavaObject("java.lang.String", "uimode");
                case "android.content.res.Configuration.UI_MODE_TYPE_TELEVISION": return 4;
                case "android.app.UiModeManager.getCurrentModeType()":
                    return string.Equals(Environment.GetEnvironmentVariable("DEVICE_UI_MODE"), "tv", StringComparison.OrdinalIgnoreCase) ? 4 : 1;
                case "android.app.Activity.getSystemService()":
                    if (arg != null && "uimode".Equals(arg.value)) return new AndroidJavaObject("android.app.UiModeManager", null);
                    break;
            }
            throw new Exception("The Android stand-in does not stand in for " + what);
        }
        static T As<T>(object answer, string what)
        {
            if (answer is T t) return t;
            throw new Exception("The Android stand-in does not stand in for " + what + " as " + typeof(T).Name);
        }

        /// <summary>
        /// Only the names listed in Answer are known here and any other field or method throws a
        /// plain Exception, unlike Unity, which looks them up in Java on the device.
        /// </summary>
        public T GetStatic<T>(string fieldName) { var what = cls + "." + fieldName; return As<T>(Answer(what, null), what); }
        public T Call<T>(string methodName, params object[] args)
        {
            var what = cls + "." + methodName + "()";
            return As<T>(Answer(what, args.Length == 1 ? args[0] as AndroidJavaObject : null), what);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null) { }
    }
}
