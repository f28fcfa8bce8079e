using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The online match with four clients on the one cloud, reached as players reach it (Quick Match,
/// ready, the lobby's countdown): client 1, the master, is fighter 1, client 2 builder 1, client 3
/// fighter 2 and client 4 builder 2. "Fighter1", "Builder2"... name those players on every client.
/// </summary>
public class OnlineMatchTests
{
    /// <summary>Up to the match scene, just loaded on every client.</summary>
    private static readonly string Match = OnlineTests.QuickRoom(4) + OnlineTests.Ready(4) + "wait 15.5\n";

    /// <summary>Once the fight is on, fighter 1 jumps the gap and stops in reach of fighter 2.</summary>
    private const string Cross = "@1 input 1 Move 1,0;wait 0.5;@1 input 1 Jump 1;wait 0.8;@1 input 1 Jump 0;wait 0.25;@1 input 1 Move 0,0;wait 0.1;";

    private const string ShowAll = "@1 show;@2 show;@3 show;@4 show;";

    private static string Run(string script, params string[] options)
    {
        var (code, output) = HostRun.Run(Match + script.Replace(";", "\n") + "\n", new[] { "--clients", "4" }.Concat(options).ToArray());
        Assert.Equal(0, code);
        // Every RPC found its [PunRPC] method, and nothing threw.
        Assert.DoesNotContain("Error: ", output);
        return output;
    }

    /// <summary>The positions the `inspect` lines of client k printed for the players.</summary>
    private static string[] Positions(string output, int k)
    {
        return Regex.Matches(output, $@"\[{k}\]   (?:FighterMattias|MagicBud)\(Clone\)\d*: position \(([^)]*)\)").Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void FourClients_SpawnSyncCountDownScoreOnceAndEndOnTheSameResults()
    {
        string output = Run("wait 0.1;" + ShowAll + "wait 3.6;@4 show;@3 inspect Fighter1/TeamTag;@3 inspect Fighter2/TeamTag;@1 inspect Builder2/TeamTag;" +
            "@1 input 1 Move -1,0;wait 0.3;@1 input 1 Move 0,0;wait 0.5;@1 inspect Fighter1;@2 inspect Fighter1;@4 inspect Fighter1;" +
            // Fighter 1 runs into the DeathArea; fighter 2 runs off the other side after the fight has ended.
            "@1 input 1 Move -1,0;wait 0.2;@3 input 1 Move 1,0;wait 1.2;@3 inspect Fighter2;@2 show;wait 5.5;" + ShowAll +
            "@2 click BackToMenuButton;wait 0.2;@2 show;@2 click QuickMatchButton;wait 0.2", "--points", "1");

        for (int k = 1; k <= 4; k++)
        {
            Assert.Equal(4, Regex.Matches(output, $@"\[{k}\] NetworkPlayerInstantiateNotifier - OnPhotonInstantiate").Count);
            Assert.Contains($"[{k}]   scene: VersusOnlineGame\n[{k}]   CountdownText: 3'\n", output);
            Assert.Contains($"[{k}]   scene: MatchResults\n[{k}]   Title: Results\n[{k}]   WinnerTeamText: TEAM 2\n[{k}]   Team1PointsText: 0\n[{k}]   Team2PointsText: 1\n", output);
        }
        Assert.Contains("[4]   Team1PointsText: 0\n[4]   Team2PointsText: 0\n[4]   MatchTimeText: 59'\n", output);
        string[] colors = Regex.Matches(output, @"TeamTag: .*color (.*)").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(new[] { "RGBA(0.200, 0.400, 1.000, 1.000)", "RGBA(1.000, 0.250, 0.200, 1.000)", "RGBA(1.000, 0.250, 0.200, 1.000)" }, colors);
        // The owner's moves reach the copies on the others.
        string moved = Positions(output, 1)[0];
        Assert.StartsWith("-7.9", moved);
        Assert.Equal(new[] { moved, moved }, new[] { Positions(output, 2)[0], Positions(output, 4)[0] });
        // Fighter 2 fell too and is back on its respawn platform, with no point for team 1.
        Assert.EndsWith(", 4.00, 0.00", Positions(output, 3)[0]);
        Assert.Contains("[2]   EndingTitle: FINISH\n[2]   MatchEndingText: 5'\n", output);
        // Back to Menu left the room: a Quick Match then makes a new one.
        Assert.Contains("[2]   scene: OnlineMenu\n", output);
        Assert.Contains("[2] Room created.", output);
    }

    [Theory]
    // Fighter 2 blocks: its shield shows on the others; fighter 1's blocked jabs cost it stamina
    // where it is owned, and it breaks into the stun there, shown on the others. Builder 1's
    // platform, fuel and cooldown reach the others.
    [InlineData("@2 input 1 Move 0,1;wait 0.4;@2 input 1 Move 0,0;@2 input 1 BuildPrimary;wait 0.2;@1 inspect PlatformManager/PlatformNormal(Clone);@3 show;" +
        Cross + "@3 input 1 Block 1;wait 0.2;@1 inspect Fighter2;@1 inspect Fighter2/ShieldVFX;wait 1.1;", 1, "@3 inspect Fighter2;@4 inspect Fighter2/StunVFX",
        new[] { "[1]   PlatformNormal(Clone): position (-6.00, 4.00, 0.00)", "[3]   Builder1FuelBar: 90/100", "[3]   Builder1PlatformControl1Bar: 8",
            "animator BlockAttack isBlockAttack; audio ActiveShield playing", "[1]   ShieldVFX: ", "[3] RPC_DecreaseStamina", "animator StunHit", "[4]   StunVFX: " })]
    // Fighter 1's jabs hit fighter 2 on every client; emptied, fighter 2's endurance breaks where it
    // is owned, and its hits knock fighter 1 back twice as fast on fighter 1's own client.
    [InlineData(Cross, 11, "@2 inspect Fighter2;wait 0.3;@3 input 1 Attack;wait 0.12;@3 input 1 Attack;wait 0.12;@3 input 1 Attack;wait 0.4;@1 inspect Fighter1;wait 0.1;@1 inspect Fighter1",
        new[] { "[3] Receive RPC_HitByIdleAttack", "[4] Receive RPC_HitByIdleAttack", "[2]   FighterMattias(Clone): position (6.00, 0.00, 0.00)", "animator Hit_Front; audio Hit playing",
            "[1] Receive RPC_HitByRunAttack" })]
    public void Rpcs_ReachTheOtherClientsAndActThere(string before, int jabs, string after, string[] expected)
    {
        string output = Run("wait 3.8;" + before + string.Concat(Enumerable.Repeat("@1 input 1 Attack;wait 0.12;@1 input 1 Attack;wait 0.47;", jabs)) + after);

        HostRun.AssertSeen(output, expected);
        string[] knocked = Positions(output, 1);
        if (knocked.Length == 2)
        {
            float speed = (float.Parse(knocked[0].Split(',')[0], CultureInfo.InvariantCulture) - float.Parse(knocked[1].Split(',')[0], CultureInfo.InvariantCulture)) / 0.1f;
            Assert.InRange(speed, 19f, 23f);
        }
    }

    [Fact]
    public void PlayerLeavingMidMatch_OthersShowQuittingAndReturnToTheOnlineMenu()
    {
        string output = Run("wait 4;@4 input 1 Pause;wait 0.1;@4 click PauseQuitButton;wait 0.2;@4 show;@1 show;@2 inspect Builder2;wait 4.5;@3 show;wait 0.6;@3 show");

        // The leaver is back at once; its builder is gone on the others, which show the quitting
        // screen alone and leave after QuittingDelay (5 s).
        HostRun.AssertSeen(output, "[4]   scene: OnlineMenu\n", "[1] Remote player left. Id: 3", "[1] NetworkPlayerInstantiateNotifier - OnDestroy. Player id: 3,",
            "[1]   scene: VersusOnlineGame\n[1]   QuittingText: A player left the match\n[1]   selected: none\n", "inspect: no active object Builder2",
            "[3]   scene: VersusOnlineGame\n[3]   QuittingText: A player left the match\n", "[3]   scene: OnlineMenu\n");
    }
}
