// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (plain engine replacement for this project).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Keeps the selected UI object. The first enabled event system is the current one. While
    /// nothing is selected, the first selected object is selected once it is active.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        [SerializeField]
        private GameObject m_FirstSelected;
        [NonSerialized]
        private GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get { return m_EventSystems.Count > 0 ? m_EventSystems[0] : null; }
        }

        public GameObject firstSelectedGameObject
        {
            get { return m_FirstSelected; }
            set { m_FirstSelected = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        /// <summary>
        /// The event system that handles an object: the enabled MultiplayerEventSystem whose player
        /// root holds it, otherwise the current one.
        /// </summary>
        internal static EventSystem ForObject(GameObject target)
        {
            foreach (EventSystem eventSystem in m_EventSystems)
            {
                if (eventSystem.HoldsInRoot(target))
                {
                    return eventSystem;
                }
            }
            return current;
        }

        /// <summary>
        /// Whether this system is confined to a part of the UI that holds the object.
        /// </summary>
        internal virtual bool HoldsInRoot(GameObject target)
        {
            return false;
        }

        // -- Monobehaviour Functions --

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            if (m_CurrentSelected == null && m_FirstSelected != null && m_FirstSelected.activeInHierarchy)
            {
                SetSelectedGameObject(m_FirstSelected);
            }
        }
    }
}
