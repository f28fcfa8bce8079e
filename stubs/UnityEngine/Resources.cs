// Stand-in for Unity's UnityEngine.Resources (plain engine replacement for this project).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Loads what the host registered with EngineHost.RegisterResource; null for an unknown path.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!EngineHost.Resources.TryGetValue(path, out Object asset))
            {
                return null;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return go.GetComponent(systemTypeInstance);
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }
    }
}
