/*
 * Drives a versus match through the GameStatus phases by chaining UnityAction callbacks: invoking
 * one phase's finished callback starts the next phase, and ShowResults records the outcome. Only
 * onGameFightFinished, fired when the points target is reached, and the pause callbacks are
 * invoked here. The other finished callbacks must be invoked from outside. Fighters and builders
 * are locked and unlocked by handlers attached to these same callbacks. Each fighter death scores
 * for the other team and respawns that player, using the three required sibling components for
 * players, points and spawning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(VersusPlayerManager))]
[RequireComponent(typeof(VersusPointsManager))]
[RequireComponent(typeof(VersusPlayerSpawner))]
public abstract partial class VersusGameManager : MonoBehaviour
{
    /// <summary>
    /// Phases advance in declaration order, from players loading to ending.
    /// </summary>
    public enum GameStatus
    { 
        PlayersLoading,
        GameLoading,
        Countdown,
        Fighting,
        Ending
    }

    /// <summary>
    /// Each callback is both a hook for other components and the trigger that advances the phase.
    /// Awake subscribes all five, so invoking them never finds them empty.
    /// </summary>
    public UnityAction onPlayersLoadFinished;
    public UnityAction onGameLoadFinished;
    public UnityAction onGameCountdownFinished;
    public UnityAction onGameFightFinished;
    public UnityAction onGameEndFinished;

    public UnityAction onGamePause;
    public UnityAction onGameResume;
    
    [Header("Match settings")]
    public float MatchStartTime = 3f;
    public float MatchTimeLimit = 60f;
    public float MatchEndingTime = 5f;
    /// <summary>
    /// Passed to MoveUpwards.StartMovingDelayed at fight start, and used only when
    /// MoveUpwardsEnabled is set.
    /// </summary>
    public float MoveUpwardsDelay = 10f;

    [Header("References")]
    public CameraFollowTargets CameraFollowTargets;
    public MoveUpwards MoveUpwards;
    /// <summary>
    /// Filled in Awake from the required components on this object, so they are hidden from the
    /// inspector.
    /// </summary>
    [HideInInspector] public VersusPlayerManager PlayerManager;
    [HideInInspector] public VersusPointsManager PointsManager;
    [HideInInspector] public VersusPlayerSpawner PlayerSpawner;
    
    public bool MatchTimeLimitEnabled;
    public bool MoveUpwardsEnabled;

    protected GameStatus _gameStatus;
    public GameStatus CurrentGameStatus { get { return _gameStatus; } }

    protected bool _isGamePaused;
    public bool IsGamePaused { get { return _isGamePaused; } }

    /// <summary>
    /// Overrides must call base.Awake, otherwise the manager references stay null and the phase
    /// chain is never linked.
    /// </summary>
    protected virtual void Awake()
    {
        PlayerManager = GetComponent<VersusPlayerManager>();
        PointsManager = GetComponent<VersusPointsManager>();
        PlayerSpawner = GetComponent<VersusPlayerSpawner>();

        PlayerManager.onPlayersChanged += UpdateCameraTargets;
        // Reaching the points target ends the fight immediately, which locks every player and
        // starts the ending phase.
        PointsManager.onPointsToWinReached += delegate { onGameFightFinished(); };
        
        // These subscriptions form the phase chain. Handlers that SetupPlayer adds later to the
        // same callbacks run after these.
        onPlayersLoadFinished += StartGameLoading;
        onGameLoadFinished += StartCountdown;
        onGameCountdownFinished += StartFight;
        onGameFightFinished += StartEnding;
        onGameEndFinished += ShowResults;
    }

    // Start is called before the first frame update
    void Start()
    {
        StartPlayersLoading();
    }

    public virtual void StartPlayersLoading()
    {
        // This only records the phase; moving on requires something to invoke
        // onPlayersLoadFinished.
        _gameStatus = GameStatus.PlayersLoading;
    }

    public virtual void StartGameLoading()
    {
        _gameStatus = GameStatus.GameLoading;
        // Rival and teammate references are wired once, as loading starts, so every player must
        // already be in PlayerManager.Players by then.
        SetupPlayerRefs();
    }

    public virtual void StartCountdown()
    {
        _gameStatus = GameStatus.Countdown;
    }

    public virtual void StartFight()
    {
        _gameStatus = GameStatus.Fighting;

        if(MoveUpwardsEnabled)
        {
            MoveUpwards.StartMovingDelayed(MoveUpwardsDelay);
        }
    }

    public virtual void StartEnding()
    {
        _gameStatus = GameStatus.Ending;

        if (MoveUpwardsEnabled)
        {
            MoveUpwards.StopMoving();
        }
    }

    public virtual void ShowResults()
    {
        SetResultsData();
    }

    /// <summary>
    /// onGamePause is invoked without a null check, so a handler must already be attached;
    /// SetupPlayer attaches one per player.
    /// </summary>
    public void PauseGame()
    {
        _isGamePaused = true;
        onGamePause();
    }

    public void ResumeGame()
    {
        _isGamePaused = false;
        onGameResume();
    }

    /// <summary>
    /// The target array is rebuilt from scratch on each change, so removed players stop being
    /// followed.
    /// </summary>
    protected void UpdateCameraTargets(List<GameObject> players)
    {
        List<Transform> targets = new List<Transform>();
        foreach(GameObject p in players)
        {
            targets.Add(p.transform);
        }
        CameraFollowTargets.Targets = targets.ToArray();
    }

    protected void SetupPlayer(GameObject playerObject, PlayerData playerData)
    {
        // Integer Random.Range excludes its upper bound, so the appended suffix runs from 1 to
        // 999.
        playerObject.name += UnityEngine.Random.Range(1, 1000).ToString();

        if (playerData.Setup.IsFighter)
        {
            var player = playerObject.GetComponent<PlayerStateMachine>();
            player.SetupPlayer(playerData);
            // New players start locked and are unlocked only when the countdown finishes or a
            // pause is resumed.
            player.Lock();

            // Only fighters get a death handler here; each death scores for the other team and
            // respawns the same object with the same data.
            player.DeathLogic.onDeath += delegate
            {
                PlayerDeath(playerObject, playerData);
            };

            // These anonymous handlers capture the player and are never removed, so they stay
            // attached as long as this manager's callbacks live.
            onGamePause += delegate { player.Lock(); };
            onGameResume += delegate { player.Unlock(); };
            onGameCountdownFinished += delegate { player.Unlock(); };
            onGameFightFinished += delegate { player.Lock(); };
        }
        else if (playerData.Setup.IsBuilder)
        {
            var player = playerObject.GetComponent<BuilderManager>();
            player.SetupPlayer(playerData);
            player.Lock();

            onGamePause += delegate { player.Lock(); };
            onGameResume += delegate { player.Unlock(); };
            onGameCountdownFinished += delegate { player.Unlock(); };
            onGameFightFinished += delegate { player.Lock(); };
        }
    }

    protected void SetupPlayerRefs()
    {
        for (int i = 0; i < PlayerManager.Players.Count; i++)
        {
            GameObject currentPlayer = PlayerManager.Players[i];
            PlayerData currentPlayerData = currentPlayer.GetComponent<PlayerInfo>().PlayerData;
            // Team 0 maps to the first slots and any other team value to the second. For example,
            // a team-0 fighter gets Fighter2 and Builder2 as rivals and Builder1 as its partner.
            GameObject rivalFighter = currentPlayerData.Team == 0 ? PlayerManager.Fighter2 : PlayerManager.Fighter1;
            GameObject rivalBuilder = currentPlayerData.Team == 0 ? PlayerManager.Builder2 : PlayerManager.Builder1;

            if (currentPlayerData.Setup.IsFighter)
            {
                GameObject fellowBuilder = currentPlayerData.Team == 0 ? PlayerManager.Builder1 : PlayerManager.Builder2;
                currentPlayer.GetComponent<PlayerStateMachine>().SetupPlayerRefs(rivalFighter, rivalBuilder, fellowBuilder);
            }
            else if (currentPlayerData.Setup.IsBuilder)
            {
                GameObject fellowFighter = currentPlayerData.Team == 0 ? PlayerManager.Fighter1 : PlayerManager.Fighter2;
                currentPlayer.GetComponent<BuilderManager>().SetupPlayerRefs(rivalFighter, rivalBuilder, fellowFighter);
            }
        }
    }

    public void PlayerDeath(GameObject playerObject, PlayerData playerData)
    {
        // A death on team 0 scores for team 1, and a death on any other team scores for team 0.
        ScorePoint(playerData.Team == 0 ? 1 : 0);
        PlayerSpawner.RespawnPlayer(playerObject, playerData);
    }

    protected virtual void ScorePoint(int team)
    {
        // Deaths outside the Fighting phase, such as during the countdown or ending, still respawn
        // the player but score nothing.
        if (_gameStatus == GameStatus.Fighting)
        {
            PointsManager.ScorePoint(team);
        }
    }

    public abstract void Quit();

    protected virtual void SetResultsData()
    {
        MatchResultsData.Team1Points = PointsManager.Team1Points;
        MatchResultsData.Team2Points = PointsManager.Team2Points;

        var winnerTeam = PointsManager.GetWinnerTeam();
        MatchResultsData.WinnerTeam = winnerTeam;
        // Winner team 0 maps to Fighter1 and Builder1, any other value to the second pair. A
        // missing player leaves its winner slot unchanged.
        GameObject fighter = winnerTeam == 0 ? PlayerManager.Fighter1 : PlayerManager.Fighter2;
        GameObject builder = winnerTeam == 0 ? PlayerManager.Builder1 : PlayerManager.Builder2;

        if (fighter != null)
        {
            MatchResultsData.WinnerPlayerData1 = fighter.GetComponent<PlayerInfo>().PlayerData;
        }

        if (builder != null)
        {
            MatchResultsData.WinnerPlayerData2 = builder.GetComponent<PlayerInfo>().PlayerData;
        }
    }
}
