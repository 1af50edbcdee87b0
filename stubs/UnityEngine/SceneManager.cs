// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by the builder the host
// registered under their name (the stand-in for a scene file); loads happen at the start of the next frame.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return Runtime.loadedScenes.Contains(name); } }
        public bool IsValid() { return name != null; }
    }

    public static partial class SceneManager
    {
        /// <summary>Scenes loaded now (the additive ones included).</summary>
        public static int sceneCount { get { return Runtime.loadedScenes.Count; } }
        public static Scene GetActiveScene() { return new Scene { name = Runtime.ActiveScene }; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Runtime.QueueLoad(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Runtime.QueueLoad(sceneName, mode); }
    }
}
