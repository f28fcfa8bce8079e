using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The offline match through the host, started at the game scene with a line-up (--lineup) as the
/// lobby's Play leaves it: spawning, countdown, deaths and points, pause, the end and the results.
/// </summary>
public class OfflineMatchTests
{
    private const string Match = "--scene VersusOfflineGame --lineup F0,B0,F1,B1";

    private static (int, string) Run(string script, string options)
    {
        return HostRun.Run(script.Replace(";", "\n") + "\n", options.Split(' '));
    }

    [Fact]
    public void Match_SpawnsCountsDownScoresDeathsPausesAndEndsOnTheResults()
    {
        var (code, output) = Run(
            "wait 0.1;inspect Player1;inspect Player2;inspect Player3;inspect Player4;" +
            // Locked through the countdown: the stick does nothing.
            "input 1 Move -1,0;wait 1;show;inspect Player1;input 1 Move 0,0;wait 2.1;show;" +
            // Fighter 1 runs off its ground into the DeathArea and reappears on a spawn platform.
            "input 1 Move -1,0;wait 1.2;input 1 Move 0,0;show;inspect Player1;inspect SpawnPoint(Clone);" +
            "input 2 Pause;input 1 Move 1,0;wait 0.5;show;inspect Player1;click PauseResumeButton;" +
            "wait 5;inspect SpawnPoint(Clone);show;input 1 Move 0,0;input 1 Move -1,0;wait 1.2;show;" +
            "wait 5;show;click BackToMenuButton;wait 0.1;show",
            Match + " --points 2");

        Assert.Equal(0, code);
        string[] at = output.Split('\n').Where(line => line.Contains(": position (")).Select(line => Regex.Match(line, @"position \(([^)]*)\)").Groups[1].Value).ToArray();
        // Fighters on their team's point, builders 2 up and 2.5 back.
        Assert.Equal(new[] { "-6.00, 0.00, 0.00", "-6.00, 2.00, 2.50", "6.00, 0.00, 0.00", "6.00, 2.00, 2.50", "-6.00, 0.00, 0.00" }, at.Take(5));
        Assert.EndsWith(", 4.00, 0.00", at[5]);
        Assert.Equal("-6.00, 4.00, 0.00", at[6]);
        // Paused, the fighter's input is locked.
        Assert.Equal(at[5], at[7]);
        Assert.Contains("inspect: no active object SpawnPoint(Clone)", output);
        string[] shows = HostRun.Shows(output);
        Assert.Equal(8, shows.Length);
        Assert.Contains("  CountdownText: 2'\n", shows[0]);
        Assert.DoesNotContain("PointsText", shows[0]);
        Assert.Contains("  Team2PointsText: 0\n", shows[1]);
        Assert.Contains("  MatchTimeText: 60'\n", shows[1]);
        Assert.DoesNotContain("CountdownText", shows[1]);
        Assert.Contains("  Team1PointsText: 0\n  Team2PointsText: 1\n", shows[2]);
        Assert.Contains("  PauseTitle: PAUSE\n", shows[3]);
        Assert.Contains("  selected: PauseResumeButton\n", shows[3]);
        Assert.DoesNotContain("PauseTitle", shows[4]);
        Assert.Contains("  EndingTitle: FINISH\n  MatchEndingText: 5'\n", shows[5]);
        Assert.DoesNotContain("PointsText", shows[5]);
        Assert.StartsWith("MatchResults\n", shows[6]);
        Assert.Contains("  WinnerTeamText: TEAM 2\n  Team1PointsText: 0\n  Team2PointsText: 2\n", shows[6]);
        Assert.Contains("  Preview1: Mattias\n  Preview2: MagicBud\n  selected: BackToMenuButton\n", shows[6]);
        Assert.StartsWith("MainMenu\n", shows[7]);
    }

    [Theory]
    // Player 3 falls once the fight has ended (player 1's fall reached the points): it reappears on
    // its spawn platform, and no point is given.
    [InlineData("wait 3.2;input 1 Move -1,0;wait 0.3;input 3 Move 1,0;wait 1.25;inspect Player3;wait 6;show", " --points 1", @"position \(\d[\d.]*, 4\.00, 0\.00\)", "TEAM 2", 0, 1)]
    // The time runs out on a tie: no team has the points to win, and the results name team 2.
    [InlineData("wait 11;show", " --time-limit 2", "", "TEAM 2", 0, 0)]
    public void Results_CountOnlyPointsOfTheFight(string script, string options, string respawn, string winner, int team1, int team2)
    {
        var (code, output) = Run(script, Match + options);

        Assert.Equal(0, code);
        Assert.Matches(respawn, output);
        string results = HostRun.Shows(output).Last();
        Assert.Contains($"  WinnerTeamText: {winner}\n  Team1PointsText: {team1}\n  Team2PointsText: {team2}\n", results);
    }

    [Fact]
    public void TeamOutsideZeroAndOne_GetsNoSlot_AndItsDeathScoresForTeam1()
    {
        // Player 2 is a fighter of team 2: it spawns at the second point and runs off the right.
        var (code, output) = Run("wait 3.2;input 2 Move 1,0;wait 1.5;show;wait 5;show", "--scene VersusOfflineGame --lineup F0,F2 --points 1");

        Assert.Equal(0, code);
        string results = HostRun.Shows(output).Last();
        Assert.Contains("  WinnerTeamText: TEAM 1\n  Team1PointsText: 1\n  Team2PointsText: 0\n", results);
        // Team 1 has no builder: its preview stays hidden.
        Assert.Contains("  Preview1: Mattias\n  selected", results);
    }

    [Fact]
    public void PauseMenuQuit_GoesToMainMenu()
    {
        var (code, output) = Run("wait 3.2;input 1 Pause;wait 0.1;click PauseQuitButton;wait 0.1;show", Match);

        Assert.Equal(0, code);
        Assert.Contains("Switching scene to: MainMenu\n", output);
        Assert.StartsWith("MainMenu\n", HostRun.Shows(output).Single());
    }

    [Theory]
    [InlineData("", "Warning: No players to spawn")]
    [InlineData(" --lineup F0,F0,B1,F1", "Warning: Too much fighters")]
    [InlineData(" --lineup B0,B0,B1", "Warning: Too much builders")]
    [InlineData(" --lineup F0,B0,F1,B1,B1", "Warning: Too much players")]
    public void WrongLineUp_IsLogged_AndTheMatchStaysLoading(string lineup, string warning)
    {
        var (code, output) = Run("wait 4;show", "--scene VersusOfflineGame" + lineup);

        Assert.Equal(0, code);
        Assert.Contains(warning + "\n", output);
        Assert.Contains("Error: Wrong player line-up\n", output);
        Assert.Equal("VersusOfflineGame\n  selected: none\n", HostRun.Shows(output).Single());
    }
}
