/*
 * Drives an online versus match over Photon. The master client starts the room-synced countdowns.
 * Every client advances its steps when a countdown's onCountdownExpired fires, rather than through
 * a callback passed at start. Each client spawns only its own player. The master's Update waits
 * until every room member's object is registered, then sends one RPC that raises
 * onPlayersLoadFinished everywhere. Scoring is also routed through an RPC so that all clients
 * count the same points. When a remote player leaves, quitting starts: the quitting event fires, a
 * delay runs, the room is left, and leaving the room loads the online menu.
 */
using System.Collections;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.Events;

[RequireComponent(typeof(VersusOnlineEventsManager))]
[RequireComponent(typeof(VersusRPCManager))]
public class VersusOnlineGameManager : VersusGameManager
{
    public UnityAction onQuitting;

    [Header("Online Game References")]
    public RoomSyncedCountdown MatchStartCountdown;
    public RoomSyncedCountdown MatchTimeCountdown;
    public RoomSyncedCountdown MatchEndingCountdown;

    [HideInInspector] public VersusOnlineEventsManager OnlineEventsManager;
    [HideInInspector] public VersusRPCManager VersusRPCManager;

    public float QuittingDelay = 5f;

    private PlayerData _localPlayerData;

    private bool _isGameReady = false;
    private bool _isQuitting = false;


    /// <summary>
    /// The handlers are wired in Awake, so the countdown and RPC events find their listeners before
    /// any match step runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        OnlineEventsManager = GetComponent<VersusOnlineEventsManager>();
        VersusRPCManager = GetComponent<VersusRPCManager>();

        MatchStartCountdown.onCountdownExpired += () =>
        {
            onGameCountdownFinished.Invoke();
        };

        MatchTimeCountdown.onCountdownExpired += () =>
        {
            onGameFightFinished.Invoke();
        };

        MatchEndingCountdown.onCountdownExpired += () =>
        {
            onGameEndFinished.Invoke();
        };

        OnlineEventsManager.onLocalPlayerLeft += LocalPlayerLeft;
        OnlineEventsManager.onRemotePlayerLeft += RemotePlayerLeft;

        VersusRPCManager.onPlayersLoadFinished += () =>
        {
            onPlayersLoadFinished.Invoke();
        };
        VersusRPCManager.onPointScored += ScorePointLocal;

        // The local player's data is taken from the lobby once, here. LoadPlayers relies on it
        // later.
        _localPlayerData = OnlineLobbyData.PlayerData;
    }


    #region Game steps
    public override void StartPlayersLoading()
    {
        base.StartPlayersLoading();

        LoadPlayers();
    }

    public override void StartGameLoading()
    {
        base.StartGameLoading();

        // Setting this flag also stops the master's Update check from sending the load-finished
        // RPC again.
        _isGameReady = true;

        onGameLoadFinished?.Invoke();
    }

    public override void StartCountdown()
    {
        base.StartCountdown();

        // Only the master starts the countdown. Other clients advance when the handler attached in
        // Awake sees it expire.
        if (PhotonNetwork.IsMasterClient)
        {
            MatchStartCountdown.StartCountdown(MatchStartTime);
        }
    }

    public override void StartFight()
    {
        base.StartFight();

        if (PhotonNetwork.IsMasterClient && MatchTimeLimitEnabled)
        {
            MatchTimeCountdown.StartCountdown(MatchTimeLimit);
        }
    }

    public override void StartEnding()
    {
        base.StartEnding();

        if (PhotonNetwork.IsMasterClient)
        {
            MatchEndingCountdown.StartCountdown(MatchEndingTime);
        }
    }

    public override void ShowResults()
    {
        base.ShowResults();

        // Only the master loads the results level.
        if (PhotonNetwork.IsMasterClient)
        {
            PhotonNetwork.LoadLevel(ScenesManager.SceneName.MatchResults.ToString());
        }
    }

    /// <summary>
    /// Guarded by _isQuitting, so repeated leave events start only one quitting sequence. Quit runs
    /// after QuittingDelay seconds, 5 by default.
    /// </summary>
    public void StartQuitting()
    {
        if (!_isQuitting)
        {
            _isQuitting = true;

            onQuitting?.Invoke();

            StartCoroutine(QuittingCoroutine());
        }
    }

    public override void Quit()
    {
        // Passing false asks Photon not to keep this player as an inactive member of the room. The
        // resulting OnLeftRoom reaches LocalPlayerLeft, which loads the online menu.
        PhotonNetwork.LeaveRoom(false);
    }

    void Update()
    {
        // Each client's Players count grows as NetworkPlayerInstantiateNotifier registers spawned
        // objects. For example, in a room of 4, the RPC is sent once the master has 4 registered
        // players.
        if (PhotonNetwork.IsMasterClient && !_isGameReady && PlayerManager.Players.Count == PhotonNetwork.CurrentRoom.PlayerCount)
        {
            _isGameReady = true;

            VersusRPCManager.CallPlayersLoadFinished();
        }
    }
    #endregion

    private void LocalPlayerLeft(Player player)
    {
        PhotonNetwork.LoadLevel(ScenesManager.SceneName.OnlineMenu.ToString());
    }

    private void RemotePlayerLeft(Player player)
    {
        StartQuitting();
    }

    /// <summary>
    /// Only the local player is spawned here. Remote players' objects arrive by network
    /// instantiation and are registered by NetworkPlayerInstantiateNotifier.
    /// </summary>
    private void LoadPlayers()
    {
        GameObject playerObject = (PlayerSpawner as VersusOnlinePlayerSpawner).SpawnPlayer(_localPlayerData);

        SetupPlayer(playerObject, _localPlayerData);
    }

    /// <summary>
    /// Points are accepted only while fighting. The RPC goes to all clients, including this one,
    /// and each client applies it in ScorePointLocal.
    /// </summary>
    protected override void ScorePoint(int team)
    {
        if (_gameStatus == GameStatus.Fighting)
        {
            VersusRPCManager.CallScorePoint(team);
        }
    }

    private void ScorePointLocal(int team)
    {
        PointsManager.ScorePoint(team);
    }

    protected override void SetResultsData()
    {
        base.SetResultsData();

        MatchResultsData.IsOnline = true;
    }

    private IEnumerator QuittingCoroutine()
    {
        yield return new WaitForSeconds(QuittingDelay);

        Quit();
    }
}
