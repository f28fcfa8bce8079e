/*
 * Keeps the local picture of an online lobby: two teams of players, built from the Photon room
 * joins, leaves and player property updates that OnlineLobbyEventsManager reports. Every change to
 * the teams or to a ready flag ends in CheckMatchReady. CheckMatchReady raises onMatchReady or
 * onMatchNotReady only when the combined state flips, and on the master client it also starts the
 * room countdown. When the countdown expires, the local PlayerData is stored in OnlineLobbyData
 * and only the master client asks for the versus scene to load. Mode, status and room code are
 * held here and pushed to listeners through setters that raise change events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Photon.Pun;
using Photon.Realtime;

public class OnlineLobbyManager : MonoBehaviour
{
    #region EVENT FIELDS
    /// <summary>
    /// Listeners such as the lobby UI subscribe to these events, and each raise is skipped when
    /// nobody is subscribed.
    /// </summary>
    public UnityAction<LobbyMode> onLobbyModeChanged;
    public UnityAction<LobbyStatus> onLobbyStatusChanged;
    public UnityAction<string> onRoomCodeChanged;
    /// <summary>
    /// Listeners receive the live _teams list rather than a copy, so a listener that keeps it sees
    /// later changes.
    /// </summary>
    public UnityAction<List<List<PlayerData>>> onTeamsUpdated;
    public UnityAction onMatchReady;
    public UnityAction onMatchNotReady;
    #endregion

    #region EXPOSED FIELDS
    public OnlineLobbyEventsManager OnlineLobbyEventsManager;
    public RoomSyncedCountdown Countdown;
    public PlayerSettingsManager PlayerSettingsManager;
    public AbilitiesViewer AbilitiesViewer;
    public PageManager PageManager;
    #endregion

    #region PRIVATE FIELDS
    private LobbyMode _currentLobbyMode;
    private LobbyStatus _currentLobbyStatus;
    private string _roomCode;
    private PlayerData _localPlayerData;

    /// <summary>
    /// The index is the team id, and OnEnable creates two empty lists. A PlayerData's Team field
    /// must match the list it sits in, because removal and replacement look only there.
    /// </summary>
    private List<List<PlayerData>> _teams;

    /// <summary>
    /// Holds the last result of CheckMatchReady, so the ready events fire on changes rather than on
    /// every check.
    /// </summary>
    private bool _isMatchReady = false;
    #endregion

    #region SETTINGS
    /// <summary>
    /// When false, team shape and roles are ignored, and only the players' ready flags decide the
    /// match.
    /// </summary>
    public bool RequireWellFormedTeams = true;
    #endregion

    #region PROPERTIES
    public PlayerData LocalPlayerData => _localPlayerData;

    public List<List<PlayerData>> Teams => _teams;
    
    public LobbyMode CurrentLobbyMode
    {
        get { return _currentLobbyMode; }
        set { SetLobbyMode(value); }
    }

    public LobbyStatus CurrentLobbyStatus
    {
        get { return _currentLobbyStatus; }
        set { SetLobbyStatus(value); }
    }

    public string RoomCode
    {
        get { return _roomCode; }
        private set { SetRoomCode(value); }
    }

    #endregion

    #region  UNITY METHODS
    /// <summary>
    /// Subscriptions here are paired one for one with OnDisable. The manager listens to its own
    /// onTeamsUpdated so that any team change also rechecks readiness. State is reset here, so
    /// re-enabling the lobby starts with no local player and two empty teams.
    /// </summary>
    private void OnEnable()
    {
        PlayerSettingsManager.onValueChanged += UpdateLocalPlayerSetup;

        OnlineLobbyEventsManager.onRemotePlayerDataChanged += RemotePlayerDataChanged;

        OnlineLobbyEventsManager.onReadyChanged += ReadyChanged;

        Countdown.onCountdownExpired += StartGame;

        OnlineLobbyEventsManager.onLocalPlayerJoined += LocalPlayerJoined;
        OnlineLobbyEventsManager.onRemotePlayerJoined += RemotePlayerJoined;
        OnlineLobbyEventsManager.onRemotePlayerLeft += RemotePlayerLeft;
        OnlineLobbyEventsManager.onLocalPlayerLeft += LocalPlayerLeft;

        onTeamsUpdated += TeamsUpdated;

        _localPlayerData = null;
        _teams = new List<List<PlayerData>>() { new List<PlayerData>(), new List<PlayerData>() };
        _isMatchReady = false;
    }

    private void OnDisable()
    {
        PlayerSettingsManager.onValueChanged -= UpdateLocalPlayerSetup;

        OnlineLobbyEventsManager.onRemotePlayerDataChanged -= RemotePlayerDataChanged;

        OnlineLobbyEventsManager.onReadyChanged -= ReadyChanged;

        Countdown.onCountdownExpired -= StartGame;

        OnlineLobbyEventsManager.onLocalPlayerJoined -= LocalPlayerJoined;
        OnlineLobbyEventsManager.onRemotePlayerJoined -= RemotePlayerJoined;
        OnlineLobbyEventsManager.onRemotePlayerLeft -= RemotePlayerLeft;
        OnlineLobbyEventsManager.onLocalPlayerLeft -= LocalPlayerLeft;

        onTeamsUpdated -= TeamsUpdated;
    }
    #endregion

    #region EVENT METHODS
    private void SetLobbyMode(LobbyMode mode)
    {
        _currentLobbyMode = mode;
        if (onLobbyModeChanged != null)
        {
            onLobbyModeChanged(mode);
        }
    }

    private void SetLobbyStatus(LobbyStatus status)
    {
        _currentLobbyStatus = status;
        if (onLobbyStatusChanged != null)
        {
            onLobbyStatusChanged(status);
        }
    }

    private void SetRoomCode(string code)
    {
        _roomCode = code;
        if (onRoomCodeChanged != null)
        {
            onRoomCodeChanged(code);
        }
    }
    #endregion

    #region PUBLIC METHODS
    /// <summary>
    /// Outside a room there is no leave callback to wait for, so the local-left handling runs
    /// directly and returns to the main page.
    /// </summary>
    public void LeaveMatch()
    {
        if(PhotonNetwork.InRoom)
            OnlineLobbyEventsManager.LeaveMatch();
        else
            LocalPlayerLeft(PhotonNetwork.LocalPlayer);
    }

    /// <summary>
    /// Handles the countdown's expiry. The cast assumes the local data was built as
    /// OnlinePlayerData, as AddLocalPlayer does, and only the master client triggers the scene
    /// load.
    /// </summary>
    public void StartGame()
    {
        OnlineLobbyData.PlayerData = (OnlinePlayerData) _localPlayerData;

        if (PhotonNetwork.IsMasterClient)
            OnlineLobbyEventsManager.LoadLevel(ScenesManager.SceneName.VersusOnlineGame.ToString());
    }
    #endregion

    #region  CORE METHODS
    /// <summary>
    /// The id is the Photon actor number minus one, so actor 3 gets id 2; RemotePlayerLeft looks
    /// players up the same way. The first player in a team gets a fighter setup and the second a
    /// builder setup. For example, with team 0 holding two players and team 1 holding one, the
    /// local player joins team 1 as its second member and gets a BuilderSetup. The data is then
    /// published in player properties, the ready flag is cleared, and the settings panel is seeded
    /// with the setup.
    /// </summary>
    private void AddLocalPlayer(Player player)
    {
        PlayerData playerData = new OnlinePlayerData(player.ActorNumber - 1, player.NickName);
        int team = GetFirstAvailableTeamId();
        AddPlayerDataToTeam(playerData, team);

        PlayerSetup playerSetup;
        if(_teams[playerData.Team].Count == 1)
            playerSetup = new FighterSetup();
        else
            playerSetup = new BuilderSetup();

        playerData.Setup = playerSetup;
        _localPlayerData = playerData;

        OnlineLobbyEventsManager.SetPlayerDataInLocalPlayerProperties(playerData);
        OnlineLobbyEventsManager.SetReady(false);
        PlayerSettingsManager.PlayerSetup = playerData.Setup;
    }

    /// <summary>
    /// Runs when the settings panel changes. It republishes the data and raises onTeamsUpdated so
    /// the UI and the readiness check see the new role. It needs AddLocalPlayer to have run first,
    /// because _localPlayerData is null until then.
    /// </summary>
    private void UpdateLocalPlayerSetup(PlayerSetup setup)
    {
        _localPlayerData.Setup = setup;
        OnlineLobbyEventsManager.SetPlayerDataInLocalPlayerProperties(_localPlayerData);
        AbilitiesViewer.SetAbilities(setup);
        if(onTeamsUpdated != null)
        {
            onTeamsUpdated(_teams);
        }
    }

    public void SetReady(bool isReady)
    {
        OnlineLobbyEventsManager.SetReady(isReady);
    }

    private PlayerData GetPlayerDataFromTeams(int playerId)
    {
        foreach(var team in _teams)
        {
            foreach(var playerData in team)
            {
                if(playerData.Id == playerId)
                    return playerData;
            }
        }
        return null;
    }

    /// <summary>
    /// Team is set before the add, so the field names the list the entry goes into.
    /// </summary>
    private void AddPlayerDataToTeam(PlayerData playerData, int teamId)
    {
        playerData.Team = teamId;
        _teams[playerData.Team].Add(playerData);
    }

    /// <summary>
    /// Searches only the list named by playerData.Team. Returning right after Remove also leaves
    /// the foreach before the changed list is enumerated again, which would throw.
    /// </summary>
    private void RemovePlayerDataFromTeams(PlayerData playerData)
    {
        List<PlayerData> team = _teams[playerData.Team];
        foreach(var teamPlayerData in team)
        {
            if(playerData == teamPlayerData)
            {
                team.Remove(playerData);
                return;
            }
        }
    }

    /// <summary>
    /// Entries are matched by Id rather than by instance, because remote updates arrive as new
    /// PlayerData objects for the same player.
    /// </summary>
    private void ReplacePlayerDataInTeam(PlayerData playerData)
    {
        List<PlayerData> team = _teams[playerData.Team];
        for(int i = 0; i < team.Count; i++)
        {
            if(team[i].Id == playerData.Id)
            {
                team[i] = playerData;
            }
        }
    }

    /// <summary>
    /// Scans teams in id order and returns the first one with fewer than two players, or -1 when
    /// none has room.
    /// </summary>
    private int GetFirstAvailableTeamId()
    {
        for(int teamId = 0; teamId < _teams.Count; teamId++)
        {
            if(_teams[teamId].Count < 2)
                return teamId;
        }
        return -1;
    }
    #endregion

    #region EVENT RESPONSE METHODS
    private void RemotePlayerJoined(Player player)
    {
    }

    private void RemotePlayerLeft(Player player)
    {
        // GetPlayerDataFromTeams returns null for a player that was never added, who has nothing
        // to remove.
        PlayerData playerData = GetPlayerDataFromTeams(player.ActorNumber - 1);

        if (playerData != null)
            RemovePlayerDataFromTeams(playerData);

        if (onTeamsUpdated != null)
        {
            onTeamsUpdated(_teams);
        }
    }

    /// <summary>
    /// A remote player's first property update adds them to the team they announced; later updates
    /// replace their entry in place. In both cases, listeners and the readiness check are notified.
    /// </summary>
    private void RemotePlayerDataChanged(int playerId, PlayerData playerData)
    {
        List<PlayerData> team = _teams[playerData.Team];

        if(GetPlayerDataFromTeams(playerData.Id) == null)
            AddPlayerDataToTeam(playerData, playerData.Team);
        else
            ReplacePlayerDataInTeam(playerData);

        if (onTeamsUpdated != null)
        {
            onTeamsUpdated(_teams);
        }
    }

    /// <summary>
    /// Other players are loaded from the room before AddLocalPlayer runs. This way the local
    /// player's team slot and role account for everyone already present.
    /// </summary>
    private void LocalPlayerJoined(Player player, Room room)
    {
        SetLobbyStatus(LobbyStatus.Waiting);
        SetRoomCode(room.Name);
        GetOtherPlayersInfo(room, player);
        AddLocalPlayer(player);
        if (onTeamsUpdated != null)
        {
            onTeamsUpdated(_teams);
        }
    }

    private void LocalPlayerLeft(Player player)
    {
        PageManager.SwitchPage("MainPage");
    }

    /// <summary>
    /// The id and flag are not used, because readiness is recomputed from every player's room
    /// properties.
    /// </summary>
    private void ReadyChanged(int id, bool isReady)
    {
        CheckMatchReady();
    }

    private void TeamsUpdated(List<List<PlayerData>> teams)
    {
        CheckMatchReady();
    }
    #endregion

    #region HELPER METHODS
    /// <summary>
    /// When only the local player is in the room, there is nobody to load.
    /// </summary>
    private void GetOtherPlayersInfo(Room room, Player localPlayer)
    {
        if (room.PlayerCount == 1)
            return;

        foreach (var player in room.Players.Values)
        {
            // A player who has not published a team yet is added when their properties arrive.
            if (player != localPlayer && player.CustomProperties.ContainsKey("team"))
            {
                PlayerData playerDataInRoom = OnlineLobbyEventsManager.GetPlayerDataFromPlayer(player);
                AddPlayerDataToTeam(playerDataInRoom, playerDataInRoom.Team);
            }
        }
    }

    /// <summary>
    /// Suppose all four players are ready and roles are valid: the first check flips false to true,
    /// so the master starts the countdown and onMatchReady fires. A repeat of the same check
    /// changes nothing. If a player then unticks ready, the state flips back and onMatchNotReady is
    /// raised.
    /// </summary>
    private void CheckMatchReady()
    {
        bool wasMatchReady = _isMatchReady;
        _isMatchReady = AreTeamsWellFormed() && AreAllPlayersReady();

        if (_isMatchReady != wasMatchReady)
        {
            if (_isMatchReady)
            {
                if(PhotonNetwork.IsMasterClient)
                    Countdown.StartCountdown();

                if (onMatchReady != null)
                {
                    onMatchReady();
                }
            }
            else
            {
                if (onMatchNotReady != null)
                {
                    onMatchNotReady();
                }
            }
        }
    }

    /// <summary>
    /// Requires two teams of exactly two players, with different roles within each team. A fighter
    /// and a builder in each team passes; two fighters in one team fails.
    /// </summary>
    private bool AreTeamsWellFormed()
    {
        if (!RequireWellFormedTeams)
            return true;

        return Teams.Count == 2 && Teams[0].Count == 2
            && Teams[1].Count == 2 && Teams[0][0].Setup.Role != Teams[0][1].Setup.Role
            && !(Teams[1][0].Setup.Role == Teams[1][1].Setup.Role);
    }
    /// <summary>
    /// Reads players from PhotonNetwork.CurrentRoom, so the client must be in a room. An empty
    /// player set counts as ready.
    /// </summary>
    private bool AreAllPlayersReady()
    {
        foreach (var player in PhotonNetwork.CurrentRoom.Players.Values)
        {
            if (!IsPlayerReady(player))
                return false;
        }
        return true;
    }

    /// <summary>
    /// A player with no isReady property yet, such as one who just joined, counts as not ready.
    /// </summary>
    private bool IsPlayerReady(Player player)
    {
        if(!player.CustomProperties.ContainsKey("isReady"))
            return false;

        return (bool)player.CustomProperties["isReady"];
    }
    #endregion

    #region  INTERNAL TYPES
    public enum LobbyMode
    {
        QuickMatch,
        PrivateMatch
    }

    public enum LobbyStatus
    {
        Searching,
        Waiting,
        Ready
    }
    #endregion
}
