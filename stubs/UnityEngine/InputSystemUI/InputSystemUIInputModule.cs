// Stand-in for Unity's UnityEngine.InputSystem.UI.InputSystemUIInputModule (plain engine replacement for this project).
using UnityEngine.EventSystems;

namespace UnityEngine.InputSystem.UI
{
    /// <summary>
    /// Ties UI navigation to a set of actions; here it keeps the actions it was given.
    /// </summary>
    public class InputSystemUIInputModule : UIBehaviour
    {
        [SerializeField]
        private InputActionAsset m_ActionsAsset;

        public InputActionAsset actionsAsset
        {
            get { return m_ActionsAsset; }
            set { m_ActionsAsset = value; }
        }
    }
}
