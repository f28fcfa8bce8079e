using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every player's action by turn. An action sent on a turn is processed two turns later, and a turn
/// is left only once every player's action for it has arrived.
/// </summary>
public class PendingActions
{
    // The actions processed on the current turn, one per player (sent two turns ago).
    public ActionLockStep[] CurrentActions;

    private LockStepManager _lockStepManager;
    private Dictionary<int, ActionLockStep[]> _actionsByTurn = new Dictionary<int, ActionLockStep[]>();

    public PendingActions(LockStepManager lockStepManager)
    {
        _lockStepManager = lockStepManager;
        CurrentActions = new ActionLockStep[lockStepManager.numberOfPlayers];
    }

    public void AddAction(ActionLockStep action, int playerID, int currentLockStepTurn, int actionsLockStepTurn)
    {
        if (actionsLockStepTurn < currentLockStepTurn)
        {
            Debug.LogError("Player " + playerID + "'s action for turn " + actionsLockStepTurn + " arrived on turn " + currentLockStepTurn);
            return;
        }

        GetActions(actionsLockStepTurn)[playerID] = action;
    }

    public bool ReadyForNextTurn()
    {
        int turn = _lockStepManager.LockStepTurnID;

        // No action is sent on the first turn.
        if (turn == LockStepManager.FirstLockStepTurnID)
        {
            return true;
        }

        foreach (ActionLockStep action in GetActions(turn))
        {
            if (action == null)
            {
                return false;
            }
        }
        return true;
    }

    public void NextTurn()
    {
        int turnToProcess = _lockStepManager.LockStepTurnID - 2;
        CurrentActions = GetActions(turnToProcess);
        _actionsByTurn.Remove(turnToProcess);
    }

    private ActionLockStep[] GetActions(int turn)
    {
        if (!_actionsByTurn.TryGetValue(turn, out ActionLockStep[] actions))
        {
            actions = new ActionLockStep[_lockStepManager.numberOfPlayers];
            _actionsByTurn[turn] = actions;
        }
        return actions;
    }
}
