// Stand-in for the Unity engine (UnityEngine): time, input, logging, PlayerPrefs (kept in a file), the application,
// Resources, the screen, renderers and materials, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is the sum of the frame steps, so it stands still within a frame. Unity's reads the
        /// real clock, which moves on even while a frame runs.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>What the host set for this frame: the mouse and keys hold until changed, touches last one frame.</summary>
    public static partial class Input
    {
        static Vector3 mouse, nextMouse;
        static bool held, wasHeld, nextHeld, rightHeld, wasRightHeld, nextRightHeld;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static Touch[] current = new Touch[0], next = new Touch[0];

        internal static void BeginFrame()
        {
            wasHeld = held;
            held = nextHeld;
            wasRightHeld = rightHeld;
            rightHeld = nextRightHeld;
            mouse = nextMouse;
            lastKeys = keys;
            keys = new HashSet<KeyCode>(nextKeys);
            current = next;
            next = new Touch[0];
        }

        internal static void Reset()
        {
            mouse = nextMouse = Vector3.zero;
            held = wasHeld = nextHeld = rightHeld = wasRightHeld = nextRightHeld = false;
            keys.Clear(); lastKeys.Clear(); nextKeys.Clear();
            current = next = new Touch[0];
        }

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return button == 0 ? held : button == 1 && rightHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 ? held && !wasHeld : button == 1 && rightHeld && !wasRightHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 ? !held && wasHeld : button == 1 && !rightHeld && wasRightHeld; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        /// <summary>
        /// Only "Fire1" is known here, as the left mouse button or left Control. Any other name
        /// gives false, whereas Unity reads the input settings and throws for a button they do not
        /// define.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Fire1" && (GetMouseButtonDown(0) || GetKeyDown(KeyCode.LeftControl));
        }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    /// <summary>Log messages go to Application.logMessageReceived; errors and exceptions are also written to standard error.</summary>
    public static class Debug
    {
        static void Write(LogType type, string message, string stackTrace = "")
        {
            if (type == LogType.Error || type == LogType.Exception) Console.Error.WriteLine(type + ": " + message + (stackTrace != "" ? "\n" + stackTrace : ""));
            Application.Report(message, stackTrace, type);
        }
        public static void Log(object message) { Write(LogType.Log, message + ""); }
        /// <summary>
        /// The context object is ignored. In Unity it picks out that object in the editor when the
        /// message is selected.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message + ""); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message + ""); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>
        /// Nothing is drawn here, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public static class Application
    {
        /// <summary>The platform the game runs on: the host's (Engine.platform).</summary>
        public static RuntimePlatform platform { get { return Engine.platform; } }
        /// <summary>There is no web page here: the call to the page's script is logged.</summary>
        public static void ExternalCall(string functionName, params object[] args) { Debug.Log("ExternalCall " + functionName); }
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Report(string message, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null) handler(message, stackTrace, type);
        }

        /// <summary>
        /// This is always true here. In Unity it is false while the editor is not in play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>There is no browser here: the address is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        /// <summary>
        /// This is a folder beside the program, not Unity's per-platform folder for user data.
        /// </summary>
        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "persistentData"); } }
        public static string loadedLevelName { get { return Runtime.ActiveScene; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void Quit() { Runtime.Quit(); }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13, WebGLPlayer = 17 }

    /// <summary>Form fields for a web request, kept as given (strings and byte arrays).</summary>
    public class WWWForm
    {
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
        public void AddBinaryData(string fieldName, byte[] contents) { fields[fieldName] = contents; }
    }

    /// <summary>Kept in memory; written to a file under persistentDataPath on Save() and on quit, read back at the next start.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Prefs { get { if (prefs == null) Reload(); return prefs; } }

        internal static void Reload()
        {
            prefs = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            using (var doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    string type = p.Value[0].GetString();
                    JsonElement v = p.Value[1];
                    prefs[p.Name] = type == "i" ? v.GetInt32() : type == "f" ? v.GetSingle() : (object)v.GetString();
                }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (var p in Prefs)
                    {
                        w.WriteStartArray(p.Key);
                        if (p.Value is int) { w.WriteStringValue("i"); w.WriteNumberValue((int)p.Value); }
                        else if (p.Value is float) { w.WriteStringValue("f"); w.WriteNumberValue((float)p.Value); }
                        else { w.WriteStringValue("s"); w.WriteStringValue((string)p.Value); }
                        w.WriteEndArray();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(FilePath, stream.ToArray());
            }
        }

        static T Get<T>(string key, T defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }
    }

    /// <summary>Assets the host registered under a path (the stand-in for the Resources folders).</summary>
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// The new size holds at once and fullscreen is ignored. In Unity the change takes effect
        /// only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    /// <summary>The system pointer: its visibility and image (nothing is drawn).</summary>
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        /// <summary>
        /// All arguments are ignored and the pointer's image never changes, unlike Unity, which
        /// swaps it.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; offsets = new Dictionary<string, Vector2>(source.offsets); }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        Material shared;
        bool instanced;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
        /// <summary>The renderer's own copy of the shared material, made the first time it is read.</summary>
        public Material material
        {
            get
            {
                // The copy keeps the source's name, unlike Unity, which appends " (Instance)". It
                // carries only the name, texture, colour and texture offsets.
                if (!instanced) { shared = shared == null ? new Material { name = name } : new Material(shared); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        /// <summary>
        /// This is a box of zero size at the object's position, unlike Unity, which bounds in world
        /// space what the renderer draws.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>AddComponent adds the required components first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}
