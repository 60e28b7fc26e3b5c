// Part of the Unity engine stand-in: the player loop, coroutines, scenes and the host API that the
// start and the tests drive (Host is not Unity's; it does the Unity player's part).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int defer;
        static bool inFrame;
        static string pendingLoad;

        /// <summary>Every line printed: logs, sounds, vibration, URLs opened, scenes loaded.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions thrown by the scripts' messages and coroutines (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; private set; } = "";
        public static bool Echo = true;

        public static void Print(string line)
        {
            Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        /// <summary>A fresh world: no objects, scenes, time or input; PlayerPrefs kept in prefsPath (null: in memory).</summary>
        public static void Reset(string prefsPath)
        {
            foreach (var c in components) c.destroyed = true;
            foreach (var g in AllObjects().ToList()) g.destroyed = true;
            roots.Clear(); components.Clear(); coroutines.Clear(); doomed.Clear(); scenes.Clear(); loads.Clear();
            Log.Clear(); Errors.Clear();
            defer = 0; inFrame = false; pendingLoad = null; QuitRequested = false; ActiveScene = "";
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            RenderSettings.skybox = null;
            RenderSettings.fogColor = Color.gray;
            PlayerPrefs.Open(prefsPath);
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            if (inFrame) pendingLoad = name; else LoadNow(name);
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            if (!scenes.ContainsKey(name)) { LoadScene(name); return null; }
            var op = new AsyncOperation();
            loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        static void LoadNow(string name)
        {
            foreach (var root in roots.Where(r => !r.keep).ToList()) DestroyNow(root);
            ActiveScene = name;
            Print("scene loaded: " + name);
            defer++;
            try { scenes[name](); } finally { defer--; }
            SyncAll();
        }

        public static void Frame()
        {
            inFrame = true;
            Time.Advance();
            // One list serves the frame: a behaviour added later in it starts next frame.
            var live = Behaviours();
            foreach (var b in live)
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame while timeScale is above zero, whereas
                // Unity runs it as many times as fixed steps fit into the elapsed time.
                Pass(live, "FixedUpdate");
                Physics.Step();
            }
            Pass(live, "Update");
            RunCoroutines();
            Pass(live, "LateUpdate");
            foreach (var load in loads.ToList())
            {
                if (load.Value.progress < 0.9f) { load.Value.progress = Math.Min(0.9f, load.Value.progress + 0.3f); continue; }
                loads.Remove(load);
                load.Value.progress = 1;
                load.Value.isDone = true;
                pendingLoad = load.Key;
            }
            foreach (var d in doomed.ToList())
                if (d.Value <= Time.now) { doomed.Remove(d); DestroyNow(d.Key); }
            inFrame = false;
            if (pendingLoad != null) { var next = pendingLoad; pendingLoad = null; LoadNow(next); }
        }

        public static void RunFrames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }
        /// <summary>Plays that many seconds of frames (60 a second); game time goes by Time.timeScale.</summary>
        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds * 60 - 0.001)); }
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void PressButton(string name) { Input.PressButton(name); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        public static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }
        /// <summary>Any object, active or not, by its path from a root ("Canvas/Panel/Button").</summary>
        public static GameObject FindPath(string path)
        {
            var parts = path.TrimStart('/').Split('/');
            var t = roots.Where(r => r.name == parts[0] && !r.destroyed).Select(r => r.transform).FirstOrDefault();
            for (int i = 1; i < parts.Length && t != null; i++) t = t.Child(parts[i]);
            return t == null ? null : t.gameObject;
        }
        public static string PathOf(GameObject go)
        {
            var path = go.name;
            for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        static List<Behaviour> Behaviours() { return components.OfType<Behaviour>().ToList(); }

        static void Pass(List<Behaviour> live, string message)
        {
            foreach (var b in live)
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, message);
        }

        internal static void Call(Behaviour b, string message, object arg = null)
        {
            var m = Method(b.GetType(), message, arg != null);
            if (m == null) return;
            try
            {
                var result = m.Invoke(b, arg == null ? null : new[] { arg });
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static MethodInfo Method(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0));
            return methods[(type, name)] = found;
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        internal static void SendMessage(GameObject go, string message, object arg)
        {
            // Does nothing when no behaviour has the method, whereas Unity's SendMessage by
            // default logs an error for a missing receiver.
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Call(b, message, arg);
        }

        // Awake when the object first becomes active, OnEnable/OnDisable as it turns on and off.
        internal static void Sync(Behaviour b)
        {
            if (defer > 0 || b.destroyed) return;
            bool active = b.go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
                active = b.go.activeInHierarchy;
            }
            bool on = active && b.enabled && b.awoken;
            if (on != b.onEnabled)
            {
                b.onEnabled = on;
                Call(b, on ? "OnEnable" : "OnDisable");
            }
            if (!active) StopCoroutines(c => c.owner == b);
        }
        internal static void Sync(GameObject go)
        {
            if (defer > 0) return;
            foreach (var b in go.GetComponentsInChildren<Behaviour>(true)) Sync(b);
        }
        static void SyncAll() { foreach (var b in Behaviours()) Sync(b); }

        internal static void FillSerialized(Component c)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        // Destroy: at the end of the frame, or after a delay in game time.
        internal static void Destroy(Object obj, float delay)
        {
            if (obj) doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var b in go.GetComponentsInChildren<Behaviour>(true)) Retire(b);
                foreach (var g in go.GetComponentsInChildren<Transform>(true))
                {
                    foreach (var c in g.gameObject.components) { c.destroyed = true; components.Remove(c); }
                    g.gameObject.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b) Retire(b);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
        }
        static void Retire(Behaviour b)
        {
            if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
            if (b.awoken) Call(b, "OnDestroy");
            StopCoroutines(c => c.owner == b);
        }

        // Instantiate: the object, its children and components, with references inside the copy
        // pointing at the copy, as Unity does.
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            defer++;
            try
            {
                var copy = CloneTree(source, map, null);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
                foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            }
            finally { defer--; }
            SyncAll();
            return (T)map[original];
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                // MemberwiseClone copies every field, private and unserialized ones included,
                // whereas Unity's Instantiate copies only serialized data.
                var copy = (Component)memberwise.Invoke(c, null);
                copy.go = go;
                if (copy is Behaviour b) b.awoken = b.started = b.onEnabled = false;
                go.components.Add(copy);
                components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, map, go.transform);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (v is Array a)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && f.FieldType.IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var me) ? me : e);
                        f.SetValue(c, copy);
                    }
                    else if (v is IDictionary) f.SetValue(c, Activator.CreateInstance(f.FieldType, v));
                    else if (v is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        // Coroutines run to their first yield at once, then resume after the frame's Updates.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            if (co.done) return;
            co.wait = co.routine.Current;
            co.frame = Time.frameCount;
            if (co.wait is WaitForSeconds w) co.until = Time.now + w.seconds;
            else if (co.wait is IEnumerator nested && !(co.wait is CustomYieldInstruction)) co.wait = StartCoroutine(co.owner, nested);
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.now >= co.until - 1e-6;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                case Coroutine n: return n.done;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (Ready(co)) Step(co);
            }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal int frame;
        internal double until;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    /// <summary>
    /// The host gives this no special handling, so a coroutine yielding it resumes with the next
    /// frame's coroutines, not at the end of the current frame as in Unity.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        /// <summary>
        /// Ignored by the host: a load completes even when this is false, whereas Unity holds the
        /// load at 0.9 until it turns true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        internal static double now;
        static double real;
        public static float timeScale = 1;
        public static float time { get { return (float)now; } }
        /// <summary>
        /// Fixed at 1/60 s, so every frame lasts the same, whereas Unity measures the actual frame
        /// time.
        /// </summary>
        public static float unscaledDeltaTime { get { return 1f / 60; } }
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
        /// <summary>
        /// Read-only and equal to the 1/60 s frame time, whereas Unity's defaults to 0.02 s and can
        /// be set.
        /// </summary>
        public static float fixedDeltaTime { get { return unscaledDeltaTime; } }
        /// <summary>
        /// Advances 1/60 s per frame instead of following the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; now += deltaTime; real += unscaledDeltaTime; }
        internal static void Reset() { now = real = 0; frameCount = 0; timeScale = 1; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return !string.IsNullOrEmpty(name); }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.LoadAsync(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Host.ActiveScene }; }
    }
}
