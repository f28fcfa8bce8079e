using System;

/// <summary>
/// One player's action for one lockstep turn. It travels to the other players as bytes and carries
/// the sender's network and runtime averages in milliseconds, which set the turn lengths.
/// </summary>
[Serializable]
public abstract class ActionLockStep
{
    public int NetworkAverage { get; set; }
    public int RuntimeAverage { get; set; }

    public abstract void ProcessAction();
}
