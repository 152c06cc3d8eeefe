// Stand-in for UnityEngine.SceneManagement (Unity engine, not rebuilt): LoadScene takes effect at
// the end of the frame; every object not kept by DontDestroyOnLoad goes, the host puts the new
// scene's objects in (Host.RegisterScene) and sceneLoaded is raised.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        static Scene s_Active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(string sceneName) { Engine.s_PendingScene = sceneName; }

        internal static void SetActive(string name) { s_Active = new Scene { name = name }; }

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
    }
}
