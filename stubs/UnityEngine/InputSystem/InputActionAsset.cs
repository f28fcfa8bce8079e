// Stand-in for Unity's UnityEngine.InputSystem.InputActionAsset (plain engine replacement for this project).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The action maps of a player; each PlayerInput works on its own copy.
    /// </summary>
    public class InputActionAsset : ScriptableObject
    {
        private readonly List<InputActionMap> m_ActionMaps = new List<InputActionMap>();

        public ReadOnlyArray<InputActionMap> actionMaps => new ReadOnlyArray<InputActionMap>(m_ActionMaps.ToArray());

        public InputActionMap AddActionMap(string name)
        {
            InputActionMap map = new InputActionMap(name) { asset = this };
            m_ActionMaps.Add(map);
            return map;
        }

        /// <summary>
        /// An action by its name in any map; null when there is none.
        /// </summary>
        public InputAction FindAction(string actionNameOrId)
        {
            foreach (InputActionMap map in m_ActionMaps)
            {
                InputAction found = map.FindAction(actionNameOrId);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void Enable()
        {
            foreach (InputActionMap map in m_ActionMaps)
            {
                map.Enable();
            }
        }

        public void Disable()
        {
            foreach (InputActionMap map in m_ActionMaps)
            {
                map.Disable();
            }
        }

        internal InputActionAsset Copy()
        {
            InputActionAsset copy = CreateInstance<InputActionAsset>();
            copy.name = name;
            foreach (InputActionMap map in m_ActionMaps)
            {
                InputActionMap mapCopy = map.Copy();
                mapCopy.asset = copy;
                copy.m_ActionMaps.Add(mapCopy);
            }
            return copy;
        }
    }
}
