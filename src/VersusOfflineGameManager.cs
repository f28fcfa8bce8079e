/*
 * Runs a local versus match for players sharing one machine. Each step override first calls the
 * base step. It then either finishes at once, as game loading does, or starts a local Countdown
 * whose callback raises the next step's event. Player loading first checks the lobby line-up, then
 * spawns one object per input entry, pairing each with the PlayerData at the same index. Each
 * object is registered and set up. Results and quitting switch scenes through the ScenesManager
 * singleton.
 */
using UnityEngine;

public class VersusOfflineGameManager : VersusGameManager
{
    [Header("Offline Game References")]
    public Countdown MatchStartCountdown;
    public Countdown MatchTimeCountdown;
    public Countdown MatchEndingCountdown;

    #region Game steps
    public override void StartPlayersLoading()
    {
        base.StartPlayersLoading();

        LoadPlayers();
    }

    public override void StartGameLoading()
    {
        base.StartGameLoading();

        // Nothing is loaded offline, so the load-finished event fires right away.
        onGameLoadFinished?.Invoke();
    }

    public override void StartCountdown()
    {
        base.StartCountdown();

        MatchStartCountdown.StartCountdown(MatchStartTime, () =>
        {
            onGameCountdownFinished.Invoke();
        });
    }

    public override void StartFight()
    {
        base.StartFight();

        // With the time limit disabled, no countdown starts and the fight only ends through
        // another path.
        if (MatchTimeLimitEnabled)
        {
            MatchTimeCountdown.StartCountdown(MatchTimeLimit, () =>
            {
                onGameFightFinished.Invoke();
            });
        }
    }

    public override void StartEnding()
    {
        base.StartEnding();

        MatchEndingCountdown.StartCountdown(MatchEndingTime, () =>
        {
            onGameEndFinished.Invoke();
        });
    }

    public override void ShowResults()
    {
        base.ShowResults();

        Singleton<ScenesManager>.Instance.SwitchScene(ScenesManager.SceneName.MatchResults);
    }

    public override void Quit()
    {
        Singleton<ScenesManager>.Instance.SwitchScene(ScenesManager.SceneName.MainMenu);
    }
    #endregion

    /// <summary>
    /// Requires PlayerInputDatas and PlayerDatas to be aligned by index. Entry i of one list
    /// describes the same player as entry i of the other.
    /// </summary>
    private void LoadPlayers()
    {
        // On a bad line-up, onPlayersLoadFinished is not raised, so the step sequence does not
        // advance past player loading.
        if (!CheckPlayerLineUp())
        {
            Debug.LogError("Wrong player line-up");

            return;
        }

        for (int i = 0; i < VersusOfflineLobbyData.PlayerInputDatas.Count; i++)
        {
            PlayerInputData inputData = VersusOfflineLobbyData.PlayerInputDatas[i];
            LocalPlayerData playerData = VersusOfflineLobbyData.PlayerDatas[i];

            GameObject playerObject = (PlayerSpawner as VersusOfflinePlayerSpawner).SpawnPlayer(playerData, inputData);

            PlayerManager.AddPlayer(playerData.Id, playerObject, playerData);
            SetupPlayer(playerObject, playerData);
        }

        onPlayersLoadFinished?.Invoke();
    }

    /// <summary>
    /// Accepts from 1 to 4 input entries, with at most 2 fighters and 2 builders. For example, 3
    /// fighters and 1 builder fails. Roles other than Fighter and Builder are not counted.
    /// </summary>
    private bool CheckPlayerLineUp()
    {
        if (VersusOfflineLobbyData.PlayerInputDatas == null || VersusOfflineLobbyData.PlayerInputDatas.Count == 0)
        {
            Debug.LogWarning("No players to spawn");

            return false;
        }

        if (VersusOfflineLobbyData.PlayerInputDatas.Count > 4)
        {
            Debug.LogWarning("Too much players");

            return false;
        }

        int fightersCount = 0;
        int buildersCount = 0;

        // The roles are counted from PlayerDatas, while the size limits above come from
        // PlayerInputDatas.
        foreach (PlayerData playerData in VersusOfflineLobbyData.PlayerDatas)
        {
            if (playerData.Setup.Role == PlayerSetup.PlayerRole.Fighter)
            {
                fightersCount++;
            }
            else if (playerData.Setup.Role == PlayerSetup.PlayerRole.Builder)
            {
                buildersCount++;
            }
        }

        if (fightersCount > 2)
        {
            Debug.LogWarning("Too much fighters");

            return false;
        }

        if (buildersCount > 2)
        {
            Debug.LogWarning("Too much builders");

            return false;
        }

        return true;
    }

    protected override void SetResultsData()
    {
        base.SetResultsData();

        MatchResultsData.IsOnline = false;
    }
}
