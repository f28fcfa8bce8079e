// Stand-in for Unity's UnityEngine.InputSystem.InputActionMap (plain engine replacement for this project).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// A named set of actions enabled and disabled together.
    /// </summary>
    public sealed class InputActionMap
    {
        private readonly string m_Name;
        private readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name = null)
        {
            m_Name = name;
        }

        public string name => m_Name;
        public InputActionAsset asset { get; internal set; }
        public ReadOnlyArray<InputAction> actions => new ReadOnlyArray<InputAction>(m_Actions.ToArray());

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value)
        {
            InputAction action = new InputAction(name, type) { actionMap = this };
            m_Actions.Add(action);
            return action;
        }

        public InputAction FindAction(string actionNameOrId)
        {
            // Only names match here, ignoring case, while Unity's FindAction also finds an action
            // by its ID.
            return m_Actions.Find(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));
        }

        public void Enable()
        {
            foreach (InputAction action in m_Actions)
            {
                action.Enable();
            }
        }

        public void Disable()
        {
            foreach (InputAction action in m_Actions)
            {
                action.Disable();
            }
        }

        internal InputActionMap Copy()
        {
            InputActionMap copy = new InputActionMap(m_Name);
            foreach (InputAction action in m_Actions)
            {
                copy.AddAction(action.name, action.type);
            }
            return copy;
        }
    }
}
