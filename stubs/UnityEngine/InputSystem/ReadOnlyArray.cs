// Stand-in for Unity's ReadOnlyArray of the Input System, here in UnityEngine.InputSystem (plain engine replacement for this project).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// A read-only view of an array.
    /// </summary>
    public readonly struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        private readonly TValue[] m_Array;

        public ReadOnlyArray(TValue[] array)
        {
            m_Array = array;
        }

        public int Count => m_Array?.Length ?? 0;

        public TValue this[int index] => m_Array[index];

        public TValue[] ToArray()
        {
            return m_Array == null ? new TValue[0] : (TValue[])m_Array.Clone();
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return ((IEnumerable<TValue>)(m_Array ?? new TValue[0])).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
