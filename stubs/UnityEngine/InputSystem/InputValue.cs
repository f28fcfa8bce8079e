// Stand-in for Unity's UnityEngine.InputSystem.InputValue (plain engine replacement for this project).
using System;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The value PlayerInput sends with an On&lt;Action&gt; message: the action's value at that moment
    /// (zero when the action was canceled).
    /// </summary>
    [Serializable]
    public class InputValue
    {
        private object m_Value;

        internal InputValue(object value)
        {
            m_Value = value;
        }

        public TValue Get<TValue>() where TValue : struct
        {
            return InputAction.Convert<TValue>(m_Value);
        }
    }
}
