// Stand-in for the Unity engine's built-in components and assets (UnityEngine): Renderer,
// Collider, Camera, Light, AudioSource, ParticleSystem, Material, textures and clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        /// <summary>
        /// Texture size is fixed at 32 by 32 here unless these fields are set; in Unity it comes
        /// from the image and cannot be set.
        /// </summary>
        public int width = 32;
        public int height = 32;
    }

    public class Texture2D : Texture
    {
        internal Texture2D(string name) { this.name = name; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// A store of colours, textures with their offsets and scales, and floats, by property name.
    /// </summary>
    public sealed class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// The string is taken as the material's name, while Unity's string constructor takes
        /// shader source.
        /// </summary>
        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        internal IEnumerable<string> TextureSlots { get { return textures.Keys; } }

        public bool HasProperty(string propertyName)
        {
            // Counts only names set on this material or on its source; Unity asks the shader,
            // which declares its properties before any Set call.
            return colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName) || floats.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : default(Color); }
        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
        public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
        public void SetTextureOffset(string propertyName, Vector2 value) { offsets[propertyName] = value; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string propertyName, Vector2 value) { scales[propertyName] = value; }
        public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material m_material;

        /// <summary>The renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                // sharedMaterial keeps returning the original afterwards, unlike Unity, where the
                // copy replaces it; current gives the material that is drawn.
                if (m_material == null && sharedMaterial != null) m_material = new Material(sharedMaterial);
                return m_material;
            }
            set { m_material = value; }
        }

        internal Material current { get { return m_material ?? sharedMaterial; } }

        /// <summary>The object's unit box: centred on its position, sized by its scale.</summary>
        public Bounds bounds { get { return Engine.Box(transform); } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public sealed class ParticleSystem : Component
    {
        public float startRotation;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float m_volume = 1f, m_pan;
        internal float startTime = -1f;

        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public float pan { get { return m_pan; } set { m_pan = Mathf.Clamp(value, -1f, 1f); } }

        /// <summary>A clip ends after its length unless it loops.</summary>
        public bool isPlaying
        {
            // enabled is not read, so a disabled source still plays here, whereas Unity stops it.
            get { return startTime >= 0 && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play() { startTime = Time.time; }
        public void Stop() { startTime = -1f; }
    }

    /// <summary>
    /// Orthographic, looking straight down: screen x runs with world x and screen y with world z.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public Color backgroundColor;
        public float depth;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (var o in Engine.objects)
                    if (o.inPlay && o.tag == "MainCamera" && o.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        float HalfWidth { get { Rect p = pixelRect; return orthographicSize * p.width / p.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // The camera's rotation is not read: the ray starts at the camera's height and always
            // points straight down.
            Rect p = pixelRect;
            Vector3 c = transform.position;
            float x = c.x + ((position.x - p.x) / p.width * 2f - 1f) * HalfWidth;
            float z = c.z + ((position.y - p.y) / p.height * 2f - 1f) * orthographicSize;
            return new Ray(new Vector3(x, c.y, z), new Vector3(0, -1, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            Vector3 c = transform.position;
            return new Vector3(p.x + ((position.x - c.x) / HalfWidth + 1f) / 2f * p.width,
                               p.y + ((position.z - c.z) / orthographicSize + 1f) / 2f * p.height, c.y - position.y);
        }
    }
}
