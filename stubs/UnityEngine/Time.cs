// Stand-in for Unity's UnityEngine.Time (plain engine replacement for this project).
namespace UnityEngine
{
    /// <summary>
    /// Frame time, advanced by the host's EngineHost.Step.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static int frameCount { get; internal set; }
    }
}
