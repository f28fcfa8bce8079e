/*
 * Connects lobby manager events to the per-player lobby panels and character previews, both
 * indexed by player index. When a player joins, its panel is set up and the panel's events are
 * forwarded to the lobby manager. A stored per-player handler keeps the preview in step with
 * setting changes. When a player leaves, the panel is reset, that handler is removed and the
 * preview is hidden; readiness only toggles player 0's play button.
 */
using UnityEngine;
using UnityEngine.Events;

public class VersusOfflineLobbyUIManager : MonoBehaviour
{
    public VersusOfflineLobbyManager LobbyManager;
    public PlayerInLobbyUI[] PlayersUI;
    public PlayerCharacterPreview[] PlayersCharacterPreviews;

    /// <summary>
    /// One handler per panel slot, kept so that the same delegate instance can be unsubscribed in
    /// OnPlayerLeft.
    /// </summary>
    private UnityAction<PlayerSetup>[] _previewUpdates;

    void Awake()
    {
        _previewUpdates = new UnityAction<PlayerSetup>[PlayersUI.Length];
        LobbyManager.onPlayerJoined += OnPlayerJoined;
        LobbyManager.onPlayerLeft += OnPlayerLeft;
        LobbyManager.onGameReady += OnGameReady;
    }

    void OnPlayerJoined(int playerIndex, LocalPlayerData playerData, UIPlayer uiPlayer)
    {
        // The player index selects the panel, so PlayersUI and PlayersCharacterPreviews need at
        // least as many entries as the highest index plus one.
        PlayerInLobbyUI playerUI = PlayersUI[playerIndex];

        // Select first UI element for MultiplayerEventSystem
        uiPlayer.Setup(playerUI.FirstSelectableObject, playerUI.gameObject);

        // Set data
        playerUI.Setup(playerData);

        // Events
        playerUI.onReadyUpdate += (bool value) =>
        {
            // The lambdas capture playerIndex, so each panel reports to the lobby manager under
            // its own index.
            LobbyManager.UpdatePlayerReadyState(playerIndex, value);
        };

        playerUI.onDisconnect += () =>
        {
            LobbyManager.DisconnectPlayer(playerIndex);
        };

        playerUI.onGameStart += () =>
        {
            LobbyManager.StartGame();
        };

        // Added on the settings manager, not the panel, so Reset does not clear it; OnPlayerLeft
        // removes it.
        _previewUpdates[playerIndex] = (PlayerSetup setup) =>
        {
            SetCharacterPreview(setup, playerIndex);
        };
        playerUI.PlayerSettingsManager.onValueChanged += _previewUpdates[playerIndex];

        // Set initial player character preview.
        SetCharacterPreview(playerData.Setup, playerIndex);
    }

    void OnPlayerLeft(int playerIndex)
    {
        PlayerInLobbyUI playerUI = PlayersUI[playerIndex];
        playerUI.Reset();
        playerUI.PlayerSettingsManager.onValueChanged -= _previewUpdates[playerIndex];

        // Reset Character preview
        ResetCharacterPreview(playerIndex);
    }

    void OnGameReady(bool isGameReady)
    {
        // Only the first player can start the game
        PlayersUI[0].TogglePlayButton(isGameReady);
    }

    // Updates UI with player current character setting
    private void SetCharacterPreview(PlayerSetup setup, int playerIndex)
    {
        PlayerCharacterPreview characterPreview = PlayersCharacterPreviews[playerIndex];

        // A setup that is neither a fighter nor a builder changes nothing, leaving the previous
        // preview visible.
        if (setup.IsFighter)
        {
            FighterSetup fighterSetup = (FighterSetup)setup;
            characterPreview.ChangeCharacter(fighterSetup.Character);
        }
        else if (setup.IsBuilder)
        {
            BuilderSetup builderSetup = (BuilderSetup)setup;
            characterPreview.ChangeCharacter(builderSetup.Character);
        }
    }

    private void ResetCharacterPreview(int playerIndex)
    {
        PlayersCharacterPreviews[playerIndex].HideCharacter();
    }
}
