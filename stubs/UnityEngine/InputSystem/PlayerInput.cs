// Stand-in for Unity's UnityEngine.InputSystem.PlayerInput (plain engine replacement for this project).
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.UI;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// One player: an index, paired devices, a control scheme and its own copy of the actions. While
    /// enabled its actions are enabled and each action performed (or a Value action canceled) is sent to the
    /// components of its object as the message On&lt;Action&gt;(InputValue). Enabling it makes it
    /// join (lowest free index unless PlayerInput.Instantiate gave one) and tells the
    /// PlayerInputManager; disabling or destroying it makes it leave.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        private static readonly List<PlayerInput> s_AllActivePlayers = new List<PlayerInput>();

        // Pairing handed from Instantiate to the clone's OnEnable.
        private static int s_InitPlayerIndex = -1;
        private static string s_InitControlScheme;
        private static InputDevice[] s_InitPairWithDevices;

        [SerializeField]
        private InputActionAsset m_Actions;
        [SerializeField]
        private InputSystemUIInputModule m_UIInputModule;

        [NonSerialized]
        private int m_PlayerIndex = -1;
        [NonSerialized]
        private string m_CurrentControlScheme;
        [NonSerialized]
        private InputDevice[] m_PairedDevices = new InputDevice[0];
        [NonSerialized]
        private bool m_ActionsCopied;
        [NonSerialized]
        private readonly List<InputAction> m_HookedActions = new List<InputAction>();

        public static ReadOnlyArray<PlayerInput> all => new ReadOnlyArray<PlayerInput>(s_AllActivePlayers.ToArray());

        public int playerIndex => m_PlayerIndex;
        public string currentControlScheme => m_CurrentControlScheme;
        public ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(m_PairedDevices);

        public InputActionAsset actions
        {
            get
            {
                CopyActions();
                return m_Actions;
            }
            set
            {
                m_Actions = value;
                m_ActionsCopied = true;
            }
        }

        public InputSystemUIInputModule uiInputModule
        {
            get { return m_UIInputModule; }
            set { m_UIInputModule = value; }
        }

        public static PlayerInput Instantiate(GameObject prefab, int playerIndex = -1, string controlScheme = null, int splitScreenIndex = -1, params InputDevice[] pairWithDevices)
        {
            if (prefab == null)
            {
                throw new ArgumentNullException(nameof(prefab));
            }
            s_InitPlayerIndex = playerIndex;
            s_InitControlScheme = controlScheme;
            s_InitPairWithDevices = pairWithDevices;
            try
            {
                GameObject instance = Object.Instantiate(prefab);
                return instance.GetComponentInChildren<PlayerInput>(true);
            }
            finally
            {
                s_InitPlayerIndex = -1;
                s_InitControlScheme = null;
                s_InitPairWithDevices = null;
            }
        }

        public static PlayerInput GetPlayerByIndex(int playerIndex)
        {
            return s_AllActivePlayers.Find(p => p.m_PlayerIndex == playerIndex);
        }

        public void ActivateInput()
        {
            if (m_Actions == null || m_HookedActions.Count > 0)
            {
                return;
            }
            CopyActions();
            foreach (InputActionMap map in m_Actions.actionMaps)
            {
                foreach (InputAction action in map.actions)
                {
                    action.performed += OnActionTriggered;
                    action.canceled += OnActionTriggered;
                    m_HookedActions.Add(action);
                }
            }
            m_Actions.Enable();
        }

        public void DeactivateInput()
        {
            foreach (InputAction action in m_HookedActions)
            {
                action.performed -= OnActionTriggered;
                action.canceled -= OnActionTriggered;
            }
            m_HookedActions.Clear();
            m_Actions?.Disable();
        }

        private void CopyActions()
        {
            // Every player works on its own actions, as the engine duplicates a shared asset.
            if (!m_ActionsCopied && m_Actions != null)
            {
                m_Actions = m_Actions.Copy();
                m_ActionsCopied = true;
            }
        }

        private void OnActionTriggered(InputAction.CallbackContext context)
        {
            // As the engine does, a release reaches the messages only for Value actions.
            if (context.canceled && context.action.type != InputActionType.Value)
            {
                return;
            }
            gameObject.SendMessage("On" + context.action.name, new InputValue(context.ReadValueAsObject()), SendMessageOptions.DontRequireReceiver);
        }

        private void AssignPlayerIndex()
        {
            // A re-enabled player keeps its index while nobody else took it.
            if (s_InitPlayerIndex >= 0)
            {
                m_PlayerIndex = s_InitPlayerIndex;
            }
            else if (m_PlayerIndex < 0 || GetPlayerByIndex(m_PlayerIndex) != null)
            {
                m_PlayerIndex = 0;
                while (GetPlayerByIndex(m_PlayerIndex) != null)
                {
                    m_PlayerIndex++;
                }
            }
        }

        private void AssignDevices()
        {
            if (s_InitPairWithDevices != null)
            {
                m_PairedDevices = (InputDevice[])s_InitPairWithDevices.Clone();
            }
            m_CurrentControlScheme = s_InitControlScheme ?? m_CurrentControlScheme;
            if (m_CurrentControlScheme == null && m_PairedDevices.Length > 0)
            {
                m_CurrentControlScheme = m_PairedDevices[0].layout;
            }
        }

        // -- Monobehaviour Functions --

        private void OnEnable()
        {
            AssignPlayerIndex();
            AssignDevices();
            s_AllActivePlayers.Add(this);
            ActivateInput();
            PlayerInputManager.instance?.NotifyPlayerJoined(this);
        }

        private void OnDisable()
        {
            s_AllActivePlayers.Remove(this);
            DeactivateInput();
            PlayerInputManager.instance?.NotifyPlayerLeft(this);
        }
    }
}
