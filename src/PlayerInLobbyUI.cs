using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One lobby panel per player slot; it shows either the empty-slot view or the connected view,
/// never both.
/// </summary>
public class PlayerInLobbyUI : MonoBehaviour
{
    public enum PlayerState
    {
        NotConnectedPlayer,
        ConnectedPlayer
    }

    public PlayerSettingsManager PlayerSettingsManager;
    public GameObject NotConnectedPlayerContainer;
    public GameObject ConnectedPlayerContainer;
    public AbilitiesViewer AbilitiesViewer;

    public Image ColorImage;

    public Toggle ReadyToggle;

    public Button PlayButton;

    private PlayerState _state;

    /// <summary>
    /// Null while the slot is empty; set by Setup and cleared by Reset.
    /// </summary>
    private LocalPlayerData _playerData;
    private bool _isPlayerReady;

    public GameObject FirstSelectableObject { get { return ReadyToggle.gameObject; } }

    // UI Events
    public event System.Action<bool> onReadyUpdate;
    public event System.Action onDisconnect;
    public event System.Action onGameStart;

    // Getters
    public PlayerState State { get { return _state; } }
    public LocalPlayerData PlayerData { get { return _playerData; } }
    public bool IsPlayerReady { get { return _isPlayerReady; } }

    void Awake()
    {
        // Player is ready
        ReadyToggle.onValueChanged.AddListener(Ready);

        // Start the game
        PlayButton.onClick.AddListener(StartGame);

        // Keep player data in sync with the chosen settings
        PlayerSettingsManager.onValueChanged += UpdatePlayerDataSetup;
    }

    /// <summary>
    /// Writes straight into the shared LocalPlayerData instance the lobby manager holds, so no
    /// separate update call is needed.
    /// </summary>
    private void UpdatePlayerDataSetup(PlayerSetup setup)
    {
        _playerData.Setup = setup;
        AbilitiesViewer.SetAbilities(setup);
    }

    /// <summary>
    /// Runs after Awake, so the play button starts hidden and disabled until a player with Id 0
    /// joins.
    /// </summary>
    void Start()
    {
        // Make sure nobody can click on the play button
        PlayButton.interactable = false;

        // Make sure play button is hidden
        PlayButton.gameObject.SetActive(false);

        // Cleanup
        Reset();
    }

    private void RefreshUI()
    {
        // Refresh team color
        ColorImage.color = _playerData.TeamColor;

        // Refresh character/preview
        PlayerSettingsManager.PlayerSetup = _playerData.Setup;

        // Refresh abilities
        AbilitiesViewer.SetAbilities(_playerData.Setup);

        // Refresh ready toggle
        ReadyToggle.SetIsOnWithoutNotify(_isPlayerReady);
    }

    // === PUBLIC METHODS ===
    /**
     * READ BEFORE USING THIS METHOD
     * The caller should add listeners to the UI *before* calling this method,
     * because this method can trigger those listeners' events.
     */
    public void Setup(LocalPlayerData playerData)
    {
        // Ready state is cleared on every join so a reused slot never starts out ready.
        _playerData = playerData;
        _isPlayerReady = false;

        // Refresh UI
        SwitchState(PlayerState.ConnectedPlayer);

        // Show play button only if the player joining is the first
        PlayButton.gameObject.SetActive(playerData.Id == 0);

        // Refresh UI
        RefreshUI();
    }

    public void Reset()
    {
        // Clearing the outside listeners here stops lambdas registered for a previous occupant
        // from firing for the next one in this slot.
        _playerData = null;
        _isPlayerReady = false;
        SwitchState(PlayerState.NotConnectedPlayer);

        // Remove listeners from outside
        onReadyUpdate = null;
        onDisconnect = null;
        onGameStart = null;
    }

    /**
     * Toggle the play button or not for this player.
     */
    public void TogglePlayButton(bool isInteractable)
    {
        PlayButton.interactable = isInteractable;
    }

    // === PRIVATE METHODS ===
    private void SwitchState(PlayerState state)
    {
        // Both containers are set on every switch so exactly one is active.
        NotConnectedPlayerContainer.SetActive(state == PlayerState.NotConnectedPlayer);
        ConnectedPlayerContainer.SetActive(state == PlayerState.ConnectedPlayer);
        _state = state;
    }

    /// <summary>
    /// Called by the toggle's onValueChanged; RefreshUI uses SetIsOnWithoutNotify so refreshing
    /// never reaches here.
    /// </summary>
    private void Ready(bool value)
    {
        _isPlayerReady = value;

        // Invoke event
        if (onReadyUpdate != null)
            onReadyUpdate(_isPlayerReady);
    }

    private void Disconnect()
    {
        // Invoke event
        if (onDisconnect != null)
            onDisconnect();
    }

    private void StartGame()
    {
        // Invoke event
        if (onGameStart != null)
            onGameStart();
    }
}
