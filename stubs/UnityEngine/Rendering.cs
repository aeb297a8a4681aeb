// Stand-in for the Unity engine (a whole engine: a plain stand-in): rendering, sound, animation, particles and
// video as plain data holders. Nothing is drawn or heard; state is kept where the game reads it back.
// AudioSource.isPlaying is true from Play until the clip's length has passed, unless it loops; a MovieTexture
// plays likewise for its duration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, where Shader.Find returns null for a
        /// shader it can't find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        [NonSerialized] Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }

        T Get<T>(string name, T fallback) { return properties.TryGetValue(name, out var v) ? (T)v : fallback; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        /// <summary>
        /// True only for a property set earlier on this material, unlike Unity, which answers from
        /// the properties the shader declares.
        /// </summary>
        public bool HasProperty(string name) { return properties.ContainsKey(name); }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { properties[name + "_Offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_Offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { properties[name + "_Scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_Scale", Vector2.one); }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public int anisoLevel = 1;
    }

    public class Texture2D : Texture
    {
        [SerializeField] Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        /// <summary>
        /// The format and mipmap arguments are ignored; every texture holds a plain Color per
        /// pixel, unlike Unity, which stores the pixels in the format asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        /// <summary>
        /// Does nothing here, unlike Unity, where Apply uploads the changed pixels to the graphics
        /// card.
        /// </summary>
        public void Apply() { }

        /// <summary>Reads the screen into the texture: nothing is drawn, so the screen reads back black. A rect
        /// reaching outside the screen is reported, as Unity does.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (source.xMin < 0 || source.yMin < 0 || source.xMax > Screen.width || source.yMax > Screen.height)
                Debug.LogError("Trying to read pixels out of bounds");
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }

        public byte[] EncodeToPNG()
        {
            var builder = BigGustave.PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    builder.SetPixel(new BigGustave.Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
                }
            using (var stream = new MemoryStream()) { builder.Save(stream); return stream.ToArray(); }
        }

        public bool LoadImage(byte[] data)
        {
            BigGustave.Png png;
            try { png = BigGustave.Png.Open(data); }
            catch (Exception) { return false; }
            width = png.Width;
            height = png.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            return true;
        }
    }

    /// <summary>A movie plays from Play for its duration, unless it loops; Pause keeps its place, and Play on a playing movie goes on.</summary>
    public sealed class MovieTexture : Texture
    {
        public float duration = 1f;
        public bool loop;
        [NonSerialized] float startTime;
        [NonSerialized] float pausedAt = -1f;
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration); } }

        public void Play()
        {
            if (isPlaying) return;
            startTime = Time.time - Mathf.Max(pausedAt, 0f);
            pausedAt = -1f;
            playing = true;
        }

        public void Pause() { if (isPlaying) { pausedAt = Time.time - startTime; playing = false; } }
        public void Stop() { playing = false; pausedAt = -1f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;
        Material[] moreMaterials = new Material[0];
        [NonSerialized] bool ownMoreMaterials;

        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }

        /// <summary>The first material and those after it, each the renderer's own copy once read, as in Unity.</summary>
        public Material[] materials
        {
            get
            {
                if (!ownMoreMaterials) { moreMaterials = moreMaterials.Select(m => m != null ? new Material(m) : null).ToArray(); ownMoreMaterials = true; }
                return new[] { material }.Concat(moreMaterials).ToArray();
            }
            set { material = value.FirstOrDefault(); moreMaterials = value.Skip(1).ToArray(); ownMoreMaterials = true; }
        }

        public Bounds bounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                var local = filter != null && filter.mesh != null ? filter.mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                return Physics.WorldBounds(transform, local.center, local.size);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 5f, startWidth = 1f, endWidth = 1f;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                var b = new Bounds(vertices[0], Vector3.zero);
                foreach (var v in vertices) b.Encapsulate(v);
                return b;
            }
        }

        /// <summary>
        /// Every primitive type gets the same eight unit-cube corners, with no triangles, normals
        /// or uv, unlike Unity's primitives, which are full meshes of their own shapes.
        /// </summary>
        internal static Mesh Primitive(PrimitiveType type)
        {
            var m = new Mesh { name = type.ToString() };
            var corners = new List<Vector3>();
            for (int i = 0; i < 8; i++) corners.Add(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f));
            m.vertices = corners.ToArray();
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class TextMesh : Component
    {
        public string text = "";
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
        public int cullingMask = -1;
    }

    public sealed class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        [NonSerialized] float startTime;
        [NonSerialized] float pausedAt = -1f;
        [NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f)); }
        }

        public float time
        {
            get
            {
                if (clip == null) return 0f;
                var t = pausedAt >= 0f ? pausedAt : playing ? (Time.time - startTime) * pitch : 0f;
                return loop && clip.length > 0f ? t % clip.length : Mathf.Min(t, clip.length);
            }
            set { startTime = Time.time - value / Mathf.Max(Mathf.Abs(pitch), 0.01f); if (pausedAt >= 0f) pausedAt = value; }
        }

        public void Play()
        {
            if (clip == null) return;
            startTime = Time.time - (pausedAt >= 0f ? pausedAt / Mathf.Max(Mathf.Abs(pitch), 0.01f) : 0f);
            pausedAt = -1f;
            playing = true;
        }

        public void Pause() { if (isPlaying) { pausedAt = time; playing = false; } }
        public void Stop() { playing = false; pausedAt = -1f; }
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
    }

    public sealed class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f, time;
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    /// <summary>Legacy animation: a state plays from Play until its clip's length has passed.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip[] clips = new AnimationClip[0];
        [NonSerialized] List<AnimationState> states;
        [NonSerialized] AnimationState current;
        [NonSerialized] float startTime;

        List<AnimationState> States
        {
            get { return states ?? (states = clips.Where(c => c != null).Select(c => new AnimationState { name = c.name, clip = c }).ToList()); }
        }

        public IEnumerator GetEnumerator() { return States.GetEnumerator(); }

        public bool isPlaying { get { return current != null && (Time.time - startTime) * Mathf.Abs(current.speed) < current.length; } }

        public bool Play(string animation)
        {
            current = States.FirstOrDefault(s => s.name == animation);
            startTime = Time.time;
            return current != null;
        }
    }

    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] string state;

        /// <summary>
        /// Play and the setters only record what they are given; no state runs and no transition
        /// happens, unlike Unity's Animator.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission = true;
        [NonSerialized] bool playing;

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

        public Color Evaluate(float time)
        {
            var keys = colorKeys.OrderBy(k => k.time).ToArray();
            if (time <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Color.Lerp(keys[i - 1].color, keys[i].color, (time - keys[i - 1].time) / Mathf.Max(keys[i].time - keys[i - 1].time, 1e-6f));
            return keys[keys.Length - 1].color;
        }
    }
}
