using System.Diagnostics;

/// <summary>
/// Which players have confirmed the local player's action for the current turn, and how long the
/// last turn's confirmations took to come back (the network time).
/// </summary>
public class ConfirmedActions
{
    private LockStepManager _lockStepManager;
    private bool[] _confirmed;
    private Stopwatch _stopwatch = new Stopwatch();
    private int _priorTime;

    public ConfirmedActions(LockStepManager lockStepManager)
    {
        _lockStepManager = lockStepManager;
        _confirmed = new bool[lockStepManager.numberOfPlayers];
    }

    public void StartTimer()
    {
        _stopwatch.Restart();
    }

    public void ConfirmAction(int confirmingPlayerID, int currentLockStepTurn, int confirmedLockStepTurn)
    {
        if (confirmedLockStepTurn != currentLockStepTurn)
        {
            UnityEngine.Debug.LogError("Player " + confirmingPlayerID + " confirmed turn " + confirmedLockStepTurn + " on turn " + currentLockStepTurn);
            return;
        }

        _confirmed[confirmingPlayerID] = true;
        if (AllConfirmed())
        {
            _stopwatch.Stop();
        }
    }

    public bool ReadyForNextTurn()
    {
        // No action is sent on the first turn, so there is nothing to confirm.
        return _lockStepManager.LockStepTurnID == LockStepManager.FirstLockStepTurnID || AllConfirmed();
    }

    public void NextTurn()
    {
        _priorTime = (int)_stopwatch.ElapsedMilliseconds;
        for (int i = 0; i < _confirmed.Length; i++)
        {
            _confirmed[i] = false;
        }
    }

    // Milliseconds from sending the last turn's action to its last confirmation.
    public int GetPriorTime()
    {
        return _priorTime;
    }

    private bool AllConfirmed()
    {
        foreach (bool confirmed in _confirmed)
        {
            if (!confirmed)
            {
                return false;
            }
        }
        return true;
    }
}
