// Plain stand-in of part of the Unity engine: SceneManager over the host's scene builders.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active = "";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        internal static void RaiseLoaded()
        {
            var scene = new Scene { name = active };
            if (sceneLoaded != null)
                foreach (UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
                    Engine.Guard(() => h(scene, LoadSceneMode.Single));
        }
        internal static void Reset() { active = ""; sceneLoaded = null; }
    }
}
