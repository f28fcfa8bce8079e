// Stand-in for Unity's UnityEngine.InputSystem.InputAction (plain engine replacement for this project).
using System;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    /// <summary>
    /// A named input the game reacts to. Its bound control's value (a float, a Vector2 or a bool) is
    /// set by the host with SetControlValue; while the action is enabled, actuating it raises started
    /// then performed, a new value of a Value action raises performed again, and returning to zero
    /// raises canceled. Disabling an action in progress cancels it; enabling a Value action whose
    /// control is already actuated performs it at once.
    /// </summary>
    public sealed class InputAction
    {
        private readonly string m_Name;
        private readonly InputActionType m_Type;
        private object m_Value;
        private InputActionPhase m_Phase = InputActionPhase.Disabled;

        public InputAction(string name = null, InputActionType type = InputActionType.Value)
        {
            m_Name = name;
            m_Type = type;
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public string name => m_Name;
        public InputActionType type => m_Type;
        public InputActionMap actionMap { get; internal set; }
        public bool enabled => m_Phase != InputActionPhase.Disabled;
        public bool inProgress => m_Phase == InputActionPhase.Started || m_Phase == InputActionPhase.Performed;

        public void Enable()
        {
            if (enabled)
            {
                return;
            }
            m_Phase = InputActionPhase.Waiting;
            InputSystem.s_EnabledActions.Add(this);
            if (m_Type != InputActionType.Button && IsActuated(m_Value))
            {
                Raise(InputActionPhase.Started, started);
                Raise(InputActionPhase.Performed, performed);
            }
        }

        public void Disable()
        {
            if (!enabled)
            {
                return;
            }
            if (inProgress)
            {
                Raise(InputActionPhase.Canceled, canceled);
            }
            m_Phase = InputActionPhase.Disabled;
            InputSystem.s_EnabledActions.Remove(this);
        }

        /// <summary>
        /// Stand-in for a device: sets the value of the control bound to this action.
        /// </summary>
        public void SetControlValue(object value)
        {
            object previous = m_Value;
            m_Value = value;
            if (!enabled)
            {
                return;
            }
            if (IsActuated(value))
            {
                if (!inProgress)
                {
                    Raise(InputActionPhase.Started, started);
                    Raise(InputActionPhase.Performed, performed);
                }
                else if (m_Type != InputActionType.Button && !Equals(previous, value))
                {
                    Raise(InputActionPhase.Performed, performed);
                }
            }
            else if (inProgress)
            {
                Raise(InputActionPhase.Canceled, canceled);
                m_Phase = InputActionPhase.Waiting;
            }
        }

        public override string ToString()
        {
            return actionMap != null ? actionMap.name + "/" + m_Name : m_Name;
        }

        private void Raise(InputActionPhase phase, Action<CallbackContext> callback)
        {
            m_Phase = phase;
            callback?.Invoke(new CallbackContext(this, phase, phase == InputActionPhase.Canceled ? null : m_Value));
        }

        internal static bool IsActuated(object value)
        {
            return Magnitude(value) > 0f;
        }

        internal static float Magnitude(object value)
        {
            switch (value)
            {
                case float f:
                    return Mathf.Abs(f);
                case Vector2 v:
                    return v.magnitude;
                default:
                    return 0f;
            }
        }

        internal static TValue Convert<TValue>(object value)
        {
            if (value is TValue typed)
            {
                return typed;
            }
            if (value == null)
            {
                return default;
            }
            object converted;
            if (typeof(TValue) == typeof(float))
            {
                converted = Magnitude(value);
            }
            else if (typeof(TValue) == typeof(Vector2) && value is float x)
            {
                converted = new Vector2(x, 0f);
            }
            else
            {
                throw new InvalidOperationException("Cannot read value of type " + typeof(TValue).Name + " from a control of type " + value.GetType().Name);
            }
            return (TValue)converted;
        }

        /// <summary>
        /// What an action's callbacks receive: the action, its phase and the value at that moment.
        /// </summary>
        public readonly struct CallbackContext
        {
            private readonly InputActionPhase m_Phase;
            private readonly object m_Value;

            internal CallbackContext(InputAction action, InputActionPhase phase, object value)
            {
                this.action = action;
                m_Phase = phase;
                m_Value = value;
            }

            public InputAction action { get; }
            public bool canceled => m_Phase == InputActionPhase.Canceled;

            public object ReadValueAsObject()
            {
                return m_Value;
            }

            public bool ReadValueAsButton()
            {
                return Magnitude(m_Value) >= 0.5f;
            }
        }
    }
}
