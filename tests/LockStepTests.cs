using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>
/// The lockstep prototype: two clients moving a player turn by turn, the pending and confirmed
/// action rules that hold a turn, the rolling averages behind the frame rate, and input serialization.
/// </summary>
public class LockStepTests
{
    /// <summary>
    /// Both clients connect, meet in a LockStepLobby room and the master starts the LockStep scene;
    /// then client 2 moves its player right for a second.
    /// </summary>
    [Fact]
    public void AMoveOnOneClientMovesThatPlayerAlikeOnBothClients()
    {
        string script = "@1 click ConnectButton\n@2 click ConnectButton\nwait 0.3\n@1 click RandomButton\nwait 0.3\n@2 click RandomButton\nwait 0.3\n"
            + "@1 click PlayButton\nwait 3\n@2 input 1 Move 1,0\nwait 1\n@2 input 1 Move 0,0\nwait 3\n@1 inspect Player1\n@1 inspect LockStepPlayer(Clone)\n@2 inspect Player1\n";
        var (code, output) = HostRun.Run(script, "--clients", "2", "--scene", "Connect_LockStep");
        Assert.Equal(0, code);
        Assert.DoesNotContain("Error:", output);
        // Each turn each side sends one action; the turns go on only as they are confirmed.
        for (int turn = 2; turn <= 6; turn++)
        {
            Assert.Matches($@"\[1\] Sent \w+ action for turn {turn}\r?\n", output);
            Assert.Contains($"[2] Recieved Player 0's action for turn {turn} ", output);
            Assert.Contains($"[1] Recieved Player 1's action for turn {turn} ", output);
        }
        Assert.Contains("[2] LockStepTurnID: 6", output);
        string turnMoved = Regex.Match(output, @"\[2\] Sent Movement action for turn (\d+)").Groups[1].Value;
        Assert.Matches($@"\[1\] Recieved Player 1's action for turn {turnMoved} on turn \d+\r?\n\[1\] Action Received: Movement", output);

        // Client 2's player has moved right, and both clients show it at the same place; client 1's stays.
        // FighterSpawner names a client's own player after its spawn point: 0 at x -3, 1 at x 3, z 2.
        Match own = Regex.Match(output, @"\[2\]   \d: position \(([-\d.]+), 0\.00, ([\d.]+)\)");
        Assert.True(own.Success, output);
        // 7 units a second for the turns between the two moves: about a second (less where the
        // turns are long, as on a slow machine); never the huge steps of a per-frame speed.
        float moved = float.Parse(own.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) - (own.Groups[2].Value == "0.00" ? -3f : 3f);
        Assert.InRange(moved, 1f, 10f);
        Assert.Contains($"[1]   LockStepPlayer(Clone): position ({own.Groups[1].Value}, 0.00, {own.Groups[2].Value})", output);
        Assert.Matches(@"\[1\]   \d: position \((-3\.00, 0\.00, 0\.00|3\.00, 0\.00, 2\.00)\)", output);
    }

    private static LockStepManager Manager(int turn)
    {
        return new LockStepManager { numberOfPlayers = 2, LockStepTurnID = turn };
    }

    [Fact]
    public void ATurnWaitsForEveryPlayersActionAndProcessesThoseOfTwoTurnsBefore()
    {
        LockStepManager manager = Manager(LockStepManager.FirstLockStepTurnID);
        PendingActions pending = new PendingActions(manager);
        Assert.True(pending.ReadyForNextTurn());

        manager.LockStepTurnID = 2;
        NoAction first = new NoAction(), second = new NoAction();
        pending.AddAction(first, 0, 2, 2);
        Assert.False(pending.ReadyForNextTurn());
        pending.AddAction(second, 1, 2, 2);
        Assert.True(pending.ReadyForNextTurn());

        // An action for a turn already left is refused; the turn's actions stay.
        manager.LockStepTurnID = 3;
        pending.AddAction(new NoAction(), 0, 3, 2);
        manager.LockStepTurnID = 4;
        pending.NextTurn();
        Assert.Equal(new ActionLockStep[] { first, second }, pending.CurrentActions);
    }

    [Fact]
    public void ATurnWaitsForEveryConfirmationOfThatTurn()
    {
        LockStepManager manager = Manager(LockStepManager.FirstLockStepTurnID);
        ConfirmedActions confirmed = new ConfirmedActions(manager);
        Assert.True(confirmed.ReadyForNextTurn());

        manager.LockStepTurnID = 2;
        confirmed.StartTimer();
        confirmed.ConfirmAction(0, 2, 2);
        Assert.False(confirmed.ReadyForNextTurn());
        confirmed.ConfirmAction(1, 2, 1);
        Assert.False(confirmed.ReadyForNextTurn());
        confirmed.ConfirmAction(1, 2, 2);
        Assert.True(confirmed.ReadyForNextTurn());

        manager.LockStepTurnID = 3;
        confirmed.NextTurn();
        Assert.False(confirmed.ReadyForNextTurn());
        Assert.True(confirmed.GetPriorTime() >= 0);
    }

    [Fact]
    public void TheRollingMaximumIsTheSlowestPlayersAverageOfItsLastTenTimes()
    {
        RollingAverage average = new RollingAverage(2, 50);
        Assert.Equal(50, average.GetMax());
        average.Add(20, 0);
        Assert.Equal(50, average.GetMax());
        average.Add(110, 1);
        Assert.Equal(80, average.GetMax());
        for (int i = 0; i < 10; i++)
        {
            average.Add(10, 1);
        }
        Assert.Equal(35, average.GetMax());
    }

    [Fact]
    public void AnInputValueRoundTripsAsBytesAndOtherBytesGiveNoAction()
    {
        InputValue value = (InputValue)Activator.CreateInstance(typeof(InputValue), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new Vector2(1f, -0.5f) }, null);
        byte[] bytes = PlayerInputType.Serialize(new PlayerInputType { InputValue = value });
        PlayerInputType back = (PlayerInputType)PlayerInputType.Deserialize(bytes);
        Assert.Equal(new Vector2(1f, -0.5f), back.InputValue.Get<Vector2>());
        // What RecieveAction reads as "Sending action failed".
        Assert.Null(BinarySerialization.DeserializeObject<ActionLockStep>(bytes));
    }
}
