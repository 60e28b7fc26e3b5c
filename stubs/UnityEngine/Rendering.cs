// Part of the Unity engine stand-in: cameras, lights, renderers, materials, meshes, textures and settings; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum LightShadowResolution { FromQualitySettings = -1, Low, Medium, High, VeryHigh }
}

namespace UnityEngine
{
    public enum LightShadows { None, Hard, Soft }
    public enum ShadowQuality { Disable, HardOnly, All }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000, nearClipPlane = 0.3f, fieldOfView = 60;
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }

    public class Light : Behaviour
    {
        public LightShadows shadows;
        public LightShadowResolution shadowResolution = LightShadowResolution.FromQualitySettings;
        public float intensity = 1, range = 10;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        bool own;
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// Here visibility is only enabled plus active in the hierarchy; Unity's isVisible instead
        /// reports whether any camera renders the object.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        // The first read gives this renderer its own copy, as Unity does.
        public Material material
        {
            get
            {
                if (!own) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); own = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = true; }
        }
        public Material[] materials
        {
            // Gives a one-element array holding the renderer's own copy, and the setter keeps only
            // the first entry; Unity's materials holds every material of the renderer.
            get { return new[] { material }; }
            set { sharedMaterial = value.Length > 0 ? value[0] : null; own = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] boneList = new Transform[0];
        public Transform rootBone;
        public Transform[] bones { get { return (Transform[])boneList.Clone(); } set { boneList = value == null ? new Transform[0] : (Transform[])value.Clone(); } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { name = "Default-Material"; }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out var v) ? v : Vector2.zero; }
    }

    public class MeshFilter : Component
    {
        Mesh m;
        /// <summary>
        /// Returns the assigned mesh itself, making an empty one only when none is set; Unity's
        /// getter duplicates a shared mesh on first access.
        /// </summary>
        public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
        public Mesh sharedMesh { get { return m; } set { m = value; } }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Reads the size from a PNG's IHDR chunk; other data is refused, as nothing is decoded.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }
        static int BigEndian(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture == null ? "" : texture.name };
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
        public static Material skybox;
        public static bool fog;
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static float shadowDistance = 40, lodBias = 1;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static int vSyncCount = 1, antiAliasing;
        /// <summary>
        /// Only the index is stored: applyExpensiveChanges is ignored and no other setting changes,
        /// whereas Unity applies the chosen level's settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting, width = 1920, height = 1080;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }
}
