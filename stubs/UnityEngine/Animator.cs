// Stand-in for Unity's UnityEngine.Animator and its controller (plain engine replacement for this project).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A state of an animator controller: a name, a length in seconds and how it is entered. A state
    /// is entered when its trigger is set (from any state), while its bool is true, or when the state
    /// named by After has played to its end. A state entered by a bool plays on until the bool turns
    /// false; other states end after one length. Shows names objects under the Animator whose
    /// active flag the state's clip keys on when it starts.
    /// </summary>
    public class AnimatorControllerState
    {
        public string Name;
        public float Length = 1f;
        public string Trigger;
        public string Bool;
        public string After;
        public string[] Shows;
    }

    /// <summary>
    /// The states an Animator plays; the first state is the default one, which plays on like a bool
    /// state and is returned to when a state ends with nothing to follow it.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        public readonly List<AnimatorControllerState> States = new List<AnimatorControllerState>();

        public AnimatorControllerState AddState(string name, float length, string trigger = null, string whileBool = null, string after = null)
        {
            AnimatorControllerState state = new AnimatorControllerState { Name = name, Length = length, Trigger = trigger, Bool = whileBool, After = after };
            States.Add(state);
            return state;
        }
    }

    /// <summary>
    /// Where an Animator layer is: its state and how far it has played (1 is one full length).
    /// </summary>
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;

        public float normalizedTime => m_NormalizedTime;

        public bool IsName(string name)
        {
            return name == m_Name;
        }
    }

    /// <summary>
    /// Plays its controller's states from parameters set by the game. Each frame, in its Update, it
    /// first takes at most one transition (a set trigger, then the end of a finished state, then the
    /// bools), then advances the current state's time.
    /// </summary>
    public class Animator : Behaviour
    {
        [SerializeField]
        private RuntimeAnimatorController m_Controller;

        [NonSerialized]
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        [NonSerialized]
        private readonly HashSet<int> m_Triggers = new HashSet<int>();
        [NonSerialized]
        private AnimatorControllerState m_State;
        [NonSerialized]
        private float m_StateTime;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                m_State = null;
            }
        }

        /// <summary>
        /// A stable id for a state or parameter name (FNV-1a of its characters).
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            m_Bools[id] = value;
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public bool GetBool(int id)
        {
            return m_Bools.TryGetValue(id, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            m_Triggers.Add(id);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureState();
            if (m_State == null)
            {
                return new AnimatorStateInfo { m_Name = "" };
            }
            return new AnimatorStateInfo
            {
                m_Name = m_State.Name,
                m_NormalizedTime = m_State.Length > 0f ? m_StateTime / m_State.Length : 1f
            };
        }

        private void EnsureState()
        {
            if (m_State == null && m_Controller != null && m_Controller.States.Count > 0)
            {
                Enter(m_Controller.States[0]);
            }
        }

        private void Enter(AnimatorControllerState state)
        {
            m_State = state;
            m_StateTime = 0f;
            foreach (string name in state.Shows ?? new string[0])
            {
                FindChild(transform, name)?.gameObject.SetActive(true);
            }
        }

        private static Transform FindChild(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                Transform found = child.name == name ? child : FindChild(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private bool IsLooping(AnimatorControllerState state)
        {
            return state.Bool != null || state == m_Controller.States[0];
        }

        private bool HasEnded(AnimatorControllerState state)
        {
            return !IsLooping(state) && m_StateTime >= state.Length;
        }

        private void Transition()
        {
            List<AnimatorControllerState> states = m_Controller.States;

            // Triggers start their state from any state, and are used up by it.
            foreach (AnimatorControllerState state in states)
            {
                if (state.Trigger != null && m_Triggers.Remove(StringToHash(state.Trigger)))
                {
                    Enter(state);
                    return;
                }
            }

            bool ended = HasEnded(m_State);
            if (ended)
            {
                AnimatorControllerState next = states.Find(s => s.After == m_State.Name);
                if (next != null)
                {
                    Enter(next);
                    return;
                }
            }

            // Bool states take over from the default state, from bool states and from ended states.
            if (IsLooping(m_State) || ended)
            {
                AnimatorControllerState wanted = states.Find(s => s.Bool != null && GetBool(s.Bool));
                if (wanted == null && (ended || (m_State.Bool != null && !GetBool(m_State.Bool))))
                {
                    wanted = states[0];
                }
                if (wanted != null && wanted != m_State)
                {
                    Enter(wanted);
                }
            }
        }

        // -- Monobehaviour Functions --

        private void Update()
        {
            EnsureState();
            if (m_State == null)
            {
                return;
            }
            Transition();
            m_StateTime += Time.deltaTime;
        }
    }
}
