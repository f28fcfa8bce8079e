// Stand-in for Unity's UnityEngine.UI.Selectable (plain engine replacement for this project).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI element that can be selected and navigated from. With automatic (or horizontal/vertical)
    /// navigation a move goes to the nearest enabled, interactable selectable in that direction (by
    /// world position), kept inside the player root of a MultiplayerEventSystem.
    /// </summary>
    public class Selectable : UIBehaviour, IMoveHandler
    {
        private static readonly List<Selectable> s_Selectables = new List<Selectable>();

        [SerializeField]
        private Navigation m_Navigation = Navigation.defaultNavigation;
        [SerializeField]
        private bool m_Interactable = true;

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// Makes this the selected object of its event system.
        /// </summary>
        public virtual void Select()
        {
            EventSystem eventSystem = EventSystem.ForObject(gameObject);
            eventSystem?.SetSelectedGameObject(gameObject);
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            // Unlike Unity's Navigation, this one has no explicit per-direction targets, so every
            // move searches by position as long as the mode allows that axis.
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    Navigate(FindSelectableOn(Vector3.left, Navigation.Mode.Horizontal));
                    break;
                case MoveDirection.Right:
                    Navigate(FindSelectableOn(Vector3.right, Navigation.Mode.Horizontal));
                    break;
                case MoveDirection.Up:
                    Navigate(FindSelectableOn(Vector3.up, Navigation.Mode.Vertical));
                    break;
                case MoveDirection.Down:
                    Navigate(FindSelectableOn(Vector3.down, Navigation.Mode.Vertical));
                    break;
            }
        }

        private Selectable FindSelectableOn(Vector3 dir, Navigation.Mode axisMode)
        {
            return (m_Navigation.mode & axisMode) != 0 ? FindSelectable(dir) : null;
        }

        public Selectable FindSelectable(Vector3 dir)
        {
            // Unity measures from the edge of this element's rect, in the direction turned by its
            // rotation, to each candidate's rect centre; this stub measures between transform
            // positions and uses the direction as given.
            dir = dir.normalized;
            Vector3 position = transform.position;
            EventSystem eventSystem = EventSystem.ForObject(gameObject);
            float maxScore = float.NegativeInfinity;
            Selectable best = null;
            foreach (Selectable selectable in s_Selectables)
            {
                if (selectable == this || !selectable.m_Interactable || !selectable.IsActive() || selectable.m_Navigation.mode == Navigation.Mode.None)
                {
                    continue;
                }
                bool sameUi = eventSystem != null && eventSystem.HoldsInRoot(gameObject)
                    ? eventSystem.HoldsInRoot(selectable.gameObject)
                    : EventSystem.ForObject(selectable.gameObject) == eventSystem;
                if (!sameUi)
                {
                    continue;
                }
                Vector3 toSelectable = selectable.transform.position - position;
                float dot = Vector3.Dot(dir, toSelectable);
                if (dot <= 0f)
                {
                    continue;
                }
                float score = dot / toSelectable.sqrMagnitude;
                if (score > maxScore)
                {
                    maxScore = score;
                    best = selectable;
                }
            }
            return best;
        }

        private void Navigate(Selectable target)
        {
            if (target != null && target.IsActive())
            {
                target.Select();
            }
        }

        // -- Monobehaviour Functions --

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Selectables.Add(this);
        }

        protected override void OnDisable()
        {
            s_Selectables.Remove(this);
            base.OnDisable();
        }
    }
}
