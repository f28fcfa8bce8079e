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

        /// <summary>
        /// An action by "Map/Action" or by its name in any map.
        /// </summary>
        public InputAction this[string actionNameOrId] => FindAction(actionNameOrId, true);

        public InputActionMap AddActionMap(string name)
        {
            InputActionMap map = new InputActionMap(name) { asset = this };
            m_ActionMaps.Add(map);
            return map;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            InputActionMap found = m_ActionMaps.Find(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (found == null && throwIfNotFound)
            {
                throw new ArgumentException("Cannot find action map '" + nameOrId + "' in '" + name + "'");
            }
            return found;
        }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            int slash = actionNameOrId.IndexOf('/');
            InputAction found = null;
            if (slash >= 0)
            {
                found = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            }
            else
            {
                foreach (InputActionMap map in m_ActionMaps)
                {
                    found = map.FindAction(actionNameOrId);
                    if (found != null)
                    {
                        break;
                    }
                }
            }
            if (found == null && throwIfNotFound)
            {
                throw new ArgumentException("No action '" + actionNameOrId + "' in '" + name + "'");
            }
            return found;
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
