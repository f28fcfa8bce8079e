// Stand-in for Unity's UnityEngine.LayerMask (plain engine replacement for this project).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A bit mask of the 32 layers; one bit per layer index.
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }
}
