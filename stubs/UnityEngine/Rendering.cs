// Stand-in for the Unity engine's renderers, camera, materials, sprites, gradients, audio and
// curves. They hold plain state; the host prints what a player would see, and audio prints what
// a player would hear.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with that name, unlike Unity, which gives null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Vector2 mainTextureOffset { get; set; }
        public Material(Shader shader) { name = shader == null ? "" : shader.name; }
        public Material(Material source)
        {
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
        }
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
    }

    public class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        [NonSerialized] private bool instanced;
        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { sharedMaterials = new[] { value }; } }
        public Material[] sharedMaterials { get { return shared; } set { shared = value; instanced = false; } }
        /// <summary>Copies the shared materials on first use, so changes touch this renderer only.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) { shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m)); instanced = true; }
                return shared;
            }
        }
        public Material material => materials.Length > 0 ? materials[0] : null;
        /// <summary>A sprite is one unit square, scaled by the object's scale.</summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(new Vector3(1, 1, 0), transform.lossyScale));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool emitting { get; set; } = true;
        public float time { get; set; } = 5f;
        public float minVertexDistance { get; set; } = 0.1f;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }
        public float fieldOfView { get; set; } = 60f;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.FindComponents(typeof(Camera)))
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public struct GradientColorKey
    {
        public Color color; public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha; public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

        /// <summary>Blends linearly between the keys around time.</summary>
        public Color Evaluate(float time)
        {
            Color c = Blend(colorKeys, k => k.time, k => k.color, Color.Lerp, time);
            c.a = Blend(alphaKeys, k => k.time, k => k.alpha, Mathf.Lerp, time);
            return c;
        }

        private static T Blend<K, T>(K[] keys, Func<K, float> at, Func<K, T> value, Func<T, T, float, T> lerp, float time)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                if (time > at(keys[i])) continue;
                if (i == 0) return value(keys[0]);
                return lerp(value(keys[i - 1]), value(keys[i]), (time - at(keys[i - 1])) / Mathf.Max(at(keys[i]) - at(keys[i - 1]), 1e-6f));
            }
            return value(keys[keys.Length - 1]);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Reads the length from a WAV file's fmt and data chunks.</summary>
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int channels = 1, rate = 44100, bits = 16, dataSize = 0;
            for (int pos = 12; pos + 8 <= wav.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(wav, pos + 10);
                    rate = BitConverter.ToInt32(wav, pos + 12);
                    bits = BitConverter.ToInt16(wav, pos + 22);
                }
                else if (id == "data") dataSize = size;
                pos += 8 + size + (size & 1);
            }
            return new AudioClip { name = name, length = dataSize / (float)(rate * channels * bits / 8) };
        }
    }

    public class AudioListener : Behaviour { }

    /// <summary>Holds what plays; prints each clip it starts, as a player would hear it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        private bool playing;
        private float startTime;
        /// <summary>
        /// Pitch does not shorten the time a clip counts as playing here, unlike Unity, where a
        /// higher pitch ends the clip sooner.
        /// </summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);

        /// <summary>
        /// Starts and prints even when the source or its object is disabled, unlike Unity, which
        /// refuses to play a disabled source.
        /// </summary>
        public void Play(ulong delay)
        {
            playing = true;
            startTime = Time.time + delay / 44100f;
            Console.WriteLine("[sound] " + name + " plays " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : "") + (mute ? " (muted)" : ""));
        }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip oneShot)
            => Console.WriteLine("[sound] " + name + " plays " + oneShot.name + " once" + (mute ? " (muted)" : ""));
    }

    public enum TextureFormat { RGB24 }
    public enum TextureWrapMode { Clamp }

    public class Texture2D : Object
    {
        /// <summary>
        /// Every member of this stub throws, unlike Unity, which creates and edits a real texture.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) => throw new NotImplementedException();
        public int width => throw new NotImplementedException();
        public int height => throw new NotImplementedException();
        public TextureWrapMode wrapMode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public void SetPixel(int x, int y, Color color) => throw new NotImplementedException();
        public void Apply() => throw new NotImplementedException();
    }

    public enum WrapMode { }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public int tangentMode;
    }

    public class AnimationCurve
    {
        private readonly List<Keyframe> keyList = new List<Keyframe>();
        public Keyframe[] keys => keyList.ToArray();
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        // Keys stay in time order; a second key at a time already held is refused with -1.
        public int AddKey(Keyframe key)
        {
            if (keyList.Exists(k => k.time == key.time)) return -1;
            int index = keyList.FindIndex(k => k.time > key.time);
            if (index < 0) index = keyList.Count;
            keyList.Insert(index, key);
            return index;
        }
    }
}

namespace UnityEngine.Rendering
{
    // Only named by a using directive of the game's StageManager; nothing in it is called.
    public enum ShadowCastingMode { }
}

namespace UnityEngine.U2D
{
    /// <summary>The art is not shipped: each name gives a blank placeholder sprite of that name.</summary>
    public class SpriteAtlas : Object
    {
        private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public Sprite GetSprite(string name)
        {
            if (!sprites.TryGetValue(name, out var s)) sprites[name] = s = new Sprite(name);
            return s;
        }
    }
}
