// Stand-in for the Unity engine (UnityEngine): cameras (orthographic screen/world conversion), textures (blank, PNG
// encoding), sprites and their renderers, animators, audio sources and clips (no drawing, no sound output), gizmos
// (editor drawing: nothing).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        /// <summary>The part of the screen the camera draws on, 0..1 each way.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // Every camera is treated as orthographic and unrotated, looking along +z, even when
            // orthographic is false. For example, with orthographicSize 5 and the camera at the
            // origin, the world point (0, 5) maps to viewport y = 1.
            return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
        }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3((p.x / Screen.width - rect.x) / rect.width, (p.y / Screen.height - rect.y) / rect.height, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public class Font : Object
    {
        public Material material { get; set; }
    }

    /// <summary>Text drawn in the world; only the string is kept.</summary>
    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    /// <summary>A film: it plays for its duration with its sound (no pictures here).</summary>
    public class MovieTexture : Texture
    {
        public MovieTexture(float duration, AudioClip audioClip) { this.duration = duration; this.audioClip = audioClip; }
        public float duration { get; private set; }
        public AudioClip audioClip { get; private set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing sets isPlaying back to false, so it stays true after the duration has passed,
        /// unlike Unity's MovieTexture, which stops at the end.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class LineRenderer : Renderer { }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipmap arguments are ignored; EncodeToPNG always writes 8-bit RGBA
        /// (colour type 6).
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>Reads the screen into the texture: nothing is drawn here, so its pixels stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>The texture as a PNG file: its size, every pixel blank.</summary>
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            var pixels = new MemoryStream();
            // Each row is one filter byte of 0 followed by width × 4 zero bytes, so every pixel is
            // transparent black; a 2×1 texture, for example, compresses 9 zero bytes.
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest)) zlib.Write(new byte[(width * 4 + 1) * height]);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var length = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(length, data.Length);
            png.Write(length);
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BinaryPrimitives.WriteUInt32BigEndian(length, ~crc);
            png.Write(length);
        }
    }

    /// <summary>Art is a blank placeholder: a name and a size.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        /// <summary>
        /// The pivot is dropped, so bounds below are always centred on the sprite's origin; in
        /// Unity a sprite's bounds are shifted by its pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public override Bounds bounds
        {
            get
            {
                // Rotation and flipX are ignored, and the box is centred on the object's position.
                Vector3 size = sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale);
                return new Bounds(transform.position, size);
            }
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; } = "";
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public float time { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) { return this.name == name; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    /// <summary>A placeholder clip: a name, a length and the events it calls on the way.</summary>
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips; }
        public AnimationClip[] animationClips { get; private set; }
    }

    /// <summary>Keeps its parameters, plays the state it is told to play (the controller's clip of that name) on
    /// with time, and calls the clip's events by name on its object. Transitions are art and are not run.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimationClip clip;
        float time;
        internal string stateName = "";

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            clip = runtimeAnimatorController == null ? null : runtimeAnimatorController.animationClips.FirstOrDefault(c => c.name == stateName);
            time = clip == null ? 0f : normalizedTime * clip.length;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { name = stateName }; }

        /// <summary>
        /// A trigger stays true until it is overwritten, because no transition consumes it here; in
        /// Unity a trigger resets once a transition uses it. GetBool on the same name also reads it
        /// back as true.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0f; }

        internal void Advance(float delta)
        {
            if (clip == null || clip.length <= 0f) return;
            float from = time, to = time + delta;
            bool loop = clip.wrapMode == WrapMode.Loop;
            foreach (var e in clip.events)
                for (float t = e.time; t < to && (loop || t <= clip.length); t += clip.length)
                {
                    if (t >= from) Runtime.SendAnimationEvent(gameObject, e);
                    if (!loop) break;
                }
            time = to;
        }
    }

    /// <summary>The legacy animation component: only held in fields here.</summary>
    public class Animation : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays for the clip's length (no sound output).</summary>
    public class AudioSource : Behaviour
    {
        float startTime;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Only elapsed time counts here: disabling the source or its object does not end playback,
        /// as it does in Unity. For example, a 2-second clip at pitch 2 reads as playing for 1
        /// second after Play.
        /// </summary>
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startTime < clip.length / pitch); } }
        public void Play() { startTime = Time.time; playing = true; }
        public void Stop() { playing = false; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
