// Stand-in for Unity's UnityEngine.SceneManagement and AsyncOperation (plain engine replacement for this project).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A scene load in progress: progress rises to 0.9, then waits for allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    /// <summary>
    /// A loaded scene: its name and build index.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// Loads the scenes the host registered; a load takes effect at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene()
        {
            return EngineHost.ActiveScene;
        }

        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestLoad(EngineHost.SceneNames.IndexOf(sceneName), sceneName, null);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.RequestLoad(sceneBuildIndex, "#" + sceneBuildIndex, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineHost.RequestLoad(EngineHost.SceneNames.IndexOf(sceneName), sceneName, new AsyncOperation());
        }

        internal static void RaiseLoaded(Scene previous, Scene scene)
        {
            activeSceneChanged?.Invoke(previous, scene);
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }
    }
}
