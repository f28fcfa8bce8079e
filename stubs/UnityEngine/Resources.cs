// Stand-in for Unity's UnityEngine.Resources (plain engine replacement for this project).
namespace UnityEngine
{
    /// <summary>
    /// Loads what the host registered with EngineHost.RegisterResource; null for an unknown path.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return EngineHost.Resources.TryGetValue(path, out Object asset) ? asset : null;
        }
    }
}
