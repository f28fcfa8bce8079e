// Stand-in for Unity's UnityEngine.InputSystem.PlayerInputManager (plain engine replacement for this project).
namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Joins players by instantiating its player prefab, and sends OnPlayerJoined(PlayerInput) and
    /// OnPlayerLeft(PlayerInput) to the components of its own object as players come and go.
    /// </summary>
    public class PlayerInputManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_PlayerPrefab;
        [SerializeField]
        private int m_MaxPlayerCount = -1;

        public static PlayerInputManager instance { get; private set; }

        public GameObject playerPrefab
        {
            get { return m_PlayerPrefab; }
            set { m_PlayerPrefab = value; }
        }

        public int playerCount => PlayerInput.all.Count;

        public void SetMaximumPlayerCount(int count)
        {
            m_MaxPlayerCount = count;
        }

        /// <summary>
        /// Instantiates the player prefab as a new player; null when the maximum is reached.
        /// </summary>
        public PlayerInput JoinPlayer(int playerIndex = -1, int splitScreenIndex = -1, string controlScheme = null, InputDevice pairWithDevice = null)
        {
            if (m_MaxPlayerCount >= 0 && playerCount >= m_MaxPlayerCount)
            {
                return null;
            }
            return PlayerInput.Instantiate(m_PlayerPrefab, playerIndex, controlScheme, splitScreenIndex, pairWithDevice == null ? null : new[] { pairWithDevice });
        }

        internal void NotifyPlayerJoined(PlayerInput player)
        {
            gameObject.SendMessage("OnPlayerJoined", player, SendMessageOptions.DontRequireReceiver);
        }

        internal void NotifyPlayerLeft(PlayerInput player)
        {
            gameObject.SendMessage("OnPlayerLeft", player, SendMessageOptions.DontRequireReceiver);
        }

        // -- Monobehaviour Functions --

        private void OnEnable()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        private void OnDisable()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
