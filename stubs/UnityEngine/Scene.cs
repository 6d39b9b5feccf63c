// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are names; LoadScene takes
// effect at the end of the frame (every object not kept by DontDestroyOnLoad goes), then sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        internal static string active = "";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        internal static void Loaded(string name)
        {
            active = name;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
