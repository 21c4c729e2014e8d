// Stand-in for the Unity engine's scene manager: a load is done at the end of the frame (see Engine.cs).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

        public static void LoadSceneAsync(string sceneName) { Engine.LoadScene(sceneName); }

        internal static void RaiseSceneLoaded(string sceneName)
        {
            if (sceneLoaded != null) sceneLoaded(new Scene { name = sceneName }, LoadSceneMode.Single);
        }
    }
}
