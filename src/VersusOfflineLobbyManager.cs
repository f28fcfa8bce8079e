using System.Collections.Generic;
using UnityEngine;

using UnityEngine.InputSystem;

/// <summary>
/// Tracks joined players, ready states and team validity, and hands data to the game scene.
/// </summary>
public class VersusOfflineLobbyManager : MonoBehaviour
{
    public VersusOfflineLobbyPlayerInputManager LobbyPlayerInputManager;

    public bool RequireWellFormedTeams = true;
    /// <summary>
    /// Indexed by playerIndex, so it needs at least as many entries as players that can join.
    /// </summary>
    public PlayerSetup.PlayerRole[] DefaultPlayerRoles = new PlayerSetup.PlayerRole[] {
        PlayerSetup.PlayerRole.Fighter,
        PlayerSetup.PlayerRole.Builder,
        PlayerSetup.PlayerRole.Fighter,
        PlayerSetup.PlayerRole.Builder
    };

    private Dictionary<int, LocalPlayerData> _playerDatas = new Dictionary<int, LocalPlayerData>();
    private Dictionary<int, bool> _playerReadyStates = new Dictionary<int, bool>();
    /// <summary>
    /// Set once the start is requested so players leaving during the scene switch do not trigger
    /// GoBack.
    /// </summary>
    private bool isGameStarting = false;

    public event System.Action<int, LocalPlayerData, UIPlayer> onPlayerJoined;
    public event System.Action<int> onPlayerLeft;
    public event System.Action<bool> onGameReady;

    void Awake()
    {
        LobbyPlayerInputManager.onPlayerJoined += OnPlayerJoined;
        LobbyPlayerInputManager.onPlayerLeft += OnPlayerLeft;
    }

    // Custom callbacks for PlayerInputManager events
    void OnPlayerJoined(PlayerInput playerInput)
    {
        // Init
        LocalPlayerData playerData = new LocalPlayerData(playerInput.playerIndex);
        // Integer division pairs indices into teams: 0 and 1 are team 0, 2 and 3 are team 1.
        playerData.Team = playerInput.playerIndex / 2;

        // Select Default Role (FIGHTER or BUILDER) depending on the index of the player input
        if (DefaultPlayerRoles[playerInput.playerIndex] == PlayerSetup.PlayerRole.Builder)
        {
            // Only Builder replaces the setup; other roles keep whatever LocalPlayerData was built
            // with.
            playerData.Setup = new BuilderSetup(); // Builder default setup (Character and abilities)
        }

        // Add throws on a duplicate index, so a player index must leave before it can join again.
        _playerDatas.Add(playerInput.playerIndex, playerData);
        _playerReadyStates.Add(playerInput.playerIndex, false);

        // Update Lobby UI
        onPlayerJoined?.Invoke(playerInput.playerIndex, playerData, playerInput.GetComponent<UIPlayer>());

        // Update Game State
        onGameReady?.Invoke(IsGameReady());
    }

    /// <summary>
    /// Game readiness is recomputed before the UI hears about the leave.
    /// </summary>
    void OnPlayerLeft(PlayerInput playerInput)
    {
        _playerDatas.Remove(playerInput.playerIndex);
        _playerReadyStates.Remove(playerInput.playerIndex);

        // Update Game State
        onGameReady?.Invoke(IsGameReady());

        // Update Lobby UI
        onPlayerLeft?.Invoke(playerInput.playerIndex);

        // Go back if no players
        // UNLESS the game is starting (Start button could have been pressed)
        if (_playerDatas.Count == 0 && !isGameStarting)
        { 
            GoBack();
        }
    }

    // === PUBLIC METHODS ====
    public void UpdatePlayerData(int index, LocalPlayerData playerData)
    {
        // Indexer set adds the entry if the index is not present.
        _playerDatas[index] = playerData;
    }

    public void UpdatePlayerReadyState(int index, bool isReady)
    {
        _playerReadyStates[index] = isReady;    

        // Update Game State
        onGameReady?.Invoke(IsGameReady());
    }

    public void DisconnectPlayer(int index)
    {
        // Inputs
        LobbyPlayerInputManager.DisconnectPlayer(index);
    }

    // === PRIVATE METHODS ===
    private bool AllPlayersReady()
    {
        // An empty dictionary counts as all ready; IsGameReady guards that with its count check.
        foreach (bool isReady in _playerReadyStates.Values)
        {
            // If one is not ready then return false
            if (!isReady)
                return false;
        }

        return true;
    }

    // Check if only 2 teams with 2 players each (one Fighter and one Builder)
    private bool AreTeamsWellFormed()
    {
        // If it doesn't matter, return true
        if (!RequireWellFormedTeams)
            return true;

        // Only works when the indices are exactly 0 to 3, and compares each team's two roles, so
        // each team needs one of each role.
        return
            _playerDatas.Count == 4 &&
            _playerDatas[0].Setup.Role != _playerDatas[1].Setup.Role &&
            _playerDatas[2].Setup.Role != _playerDatas[3].Setup.Role;
    }

    private bool IsGameReady()
    {
        return 
            _playerDatas.Count > 0 && 
            AllPlayersReady() && 
            AreTeamsWellFormed();
    }

    public void GoBack()
    {
        ScenesManager.Instance.SwitchScene(ScenesManager.SceneName.MainMenu);
    }

    public void StartGame()
    {
        isGameStarting = true;

        // Setup data to pass to game scene
        VersusOfflineLobbyData.PlayerDatas = new List<LocalPlayerData>(_playerDatas.Values);
        // Captures the controllers and schemes so the game scene can pair the same devices again.
        VersusOfflineLobbyData.PlayerInputDatas = LobbyPlayerInputManager.GetPlayerInputData();

        // Play game scene
        ScenesManager.Instance.SwitchSceneWithLoadingScreen(ScenesManager.SceneName.VersusOfflineGame, "Versus", "2 VS 2");
    }
}
