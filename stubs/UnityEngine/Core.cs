// Part of the Unity engine stand-in: objects, the hierarchy and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName ?? ""; } set { objectName = value; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other == null ? destroyed : ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Uses the runtime's identity hash, which two live objects can share, whereas Unity's
        /// instance IDs are unique.
        /// </summary>
        public int GetInstanceID() { return GetHashCode(); }

        public static void Destroy(Object obj, float t = 0) { Host.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root as kept and gives no warning, whereas Unity
            // warns that only root objects can be kept.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Host.Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Host.Clone(original, null, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Host.Clone(original, parent, position, rotation); }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Searches only the registered components, so asking for GameObject finds nothing
            // here, whereas Unity's FindObjectsOfType<GameObject> returns the active GameObjects.
            return Host.components.OfType<T>().Where(c => !c.destroyed && ((Component)(Object)c).gameObject.activeInHierarchy).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;
        public Transform transform { get; }
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag not defined in the project
        /// is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            Host.roots.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Sync(this);
        }
        public bool CompareTag(string t) { return tag == t; }
        public GameObject gameObject { get { return this; } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.Type) == null) AddComponent(req.Type);
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            Host.FillSerialized(c);
            components.Add(c);
            Host.components.Add(c);
            if (c is Behaviour b) Host.Sync(b);
            return c;
        }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            // Checks every ancestor whether active or not, whereas Unity by default returns only
            // components on active GameObjects.
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>Finds an active object by name, or by a path such as "Hub UI/News" (a leading '/' starts at a root).</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            if (rooted) parts = parts.Skip(1).ToArray();
            foreach (var go in Host.AllObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (rooted && go.transform.parent != null)) continue;
                var t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Child(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return Host.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, onEnabled;
        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled == value) return; isEnabled = value; Host.Sync(this); }
        }
        public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(c => c.owner == this && c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Host.StopCoroutines(c => c == routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(c => c.owner == this); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this); else Host.roots.Remove(go);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this); else Host.roots.Add(go);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                var ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            }
            Host.Sync(go);
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        internal Transform Child(string childName) { return children.FirstOrDefault(c => c.name == childName && !c.destroyed); }
        /// <summary>Walks a path of child names; a leading '/' starts at the roots of the scene.</summary>
        public Transform Find(string path)
        {
            var parts = path.Split('/');
            Transform t = this;
            int i = 0;
            if (path.StartsWith("/"))
            {
                t = Host.roots.Where(r => r.name == parts[1] && !r.destroyed).Select(r => r.transform).FirstOrDefault();
                i = 2;
            }
            for (; i < parts.Length && t != null; i++) t = t.Child(parts[i]);
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
