// Stand-in for Unity's UnityEngine.Application (plain engine replacement for this project).
namespace UnityEngine
{
    /// <summary>
    /// Quitting the program: OnApplicationQuit on every live component, then the host stops.
    /// </summary>
    public static class Application
    {
        public static void Quit()
        {
            EngineHost.Quit();
        }
    }
}
