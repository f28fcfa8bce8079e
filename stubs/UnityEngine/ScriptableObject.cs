// Stand-in for Unity's UnityEngine.ScriptableObject (plain engine replacement for this project).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A data asset; lives outside scenes and is shared, not copied, by clones.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
