// Stand-in for Unity's UnityEngine.InputSystem.UI.MultiplayerEventSystem (plain engine replacement for this project).
using UnityEngine.EventSystems;

namespace UnityEngine.InputSystem.UI
{
    /// <summary>
    /// An event system for one player, whose selection and navigation stay under playerRoot.
    /// </summary>
    public class MultiplayerEventSystem : EventSystem
    {
        [SerializeField]
        private GameObject m_PlayerRoot;

        public GameObject playerRoot
        {
            get { return m_PlayerRoot; }
            set { m_PlayerRoot = value; }
        }

        internal override bool HoldsInRoot(GameObject target)
        {
            return m_PlayerRoot != null && target != null && target.transform.IsChildOf(m_PlayerRoot.transform);
        }
    }
}
