// Stand-in for the Unity engine: the host API — what Unity itself does around the game's scripts.
// For the example program and the tests only; the game's code never calls it.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time that one frame advances (unscaled), 1/60 s unless the host sets another.</summary>
        public static float timeStep = 1f / 60f;

        /// <summary>The platform Application.platform reports: the desktop player this runs on, unless the host sets another.</summary>
        public static RuntimePlatform platform = Desktop();

        /// <summary>A fresh world, as at a new start of the program: no objects, scenes or assets; PlayerPrefs read back
        /// from their file; the desktop platform; a fresh music engine (psai). Objects the host makes before the first
        /// frame wake together, as a scene's do.</summary>
        public static void Reset()
        {
            Runtime.Clear();
            Time.Reset();
            Input.Reset();
            Resources.Clear();
            PlayerPrefs.Reload();
            platform = Desktop();
            psai.net.PsaiCore.Reset();
        }

        static RuntimePlatform Desktop()
        {
            return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        }

        public static void Frame() { Runtime.Frame(timeStep); }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Runs frames for this many seconds of unscaled time.</summary>
        public static void Seconds(float seconds) { Frames(Mathf.CeilToInt(seconds / timeStep - 1e-3f)); }

        /// <summary>OnApplicationQuit to every active script, PlayerPrefs saved, every object destroyed; frames stop.</summary>
        public static void Quit() { Runtime.Quit(); }
    }

    public static partial class Resources
    {
        /// <summary>Registers an asset; a GameObject becomes a prefab: out of the world, ready to Instantiate.</summary>
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject) Runtime.MakeAsset((GameObject)asset);
        }
        internal static void Clear() { assets.Clear(); }
    }

    public static partial class Input
    {
        /// <summary>The pointer's position and whether a button (0 left, 1 right) is held from the next frame on.</summary>
        public static void SetMouse(Vector2 screenPosition, bool held, int button = 0)
        {
            nextMouse = screenPosition;
            if (button == 0) nextHeld = held;
            else nextRightHeld = held;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) nextKeys.Add(key);
            else nextKeys.Remove(key);
        }

        /// <summary>The touches of the next frame only.</summary>
        public static void SetTouches(params Touch[] touches) { next = touches; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        /// <summary>Registers the builder that makes the scene's objects, as its scene file would.</summary>
        public static void AddScene(string sceneName, Action build) { Runtime.builders[sceneName] = build; }
    }
}
