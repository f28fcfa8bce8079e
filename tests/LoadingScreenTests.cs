using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The loading screen: its texts, the bar's climb to 1000 at no more than SmoothSpeed a second,
/// and the target scene loading only once the bar is full.
/// </summary>
public class LoadingScreenTests
{
    /// <summary>
    /// Shows at 0.1 s, 1.1 s ... 4.1 s, 4.8 s and 5.1 s after the script's start.
    /// </summary>
    private static readonly string Watch = "wait 0.1\nshow\n" + string.Concat(Enumerable.Repeat("wait 1\nshow\n", 4)) + "wait 0.7\nshow\nwait 0.3\nshow\n";

    /// <summary>
    /// The active scene and the loading bar's value of each `show` (-1 where no bar is shown).
    /// </summary>
    private static (string Scene, int Bar)[] Shows(string output)
    {
        return output.Split("  scene: ").Skip(1).Select(show =>
        {
            Match bar = Regex.Match(show, @"  ProgressBar: (\d+)/1000\n");
            return (show.Substring(0, show.IndexOf('\n')), bar.Success ? int.Parse(bar.Groups[1].Value) : -1);
        }).ToArray();
    }

    [Fact]
    public void StartingTheOfflineMatch_ShowsItsTexts_ClimbsAtSmoothSpeed_ThenLoadsTheGame()
    {
        var (code, output) = HostRun.Run("wait 0.1\njoin Keyboard\njoin Gamepad\njoin Gamepad\njoin Gamepad\nwait 0.1\n" +
            "toggle Player1/ReadyToggle on\ntoggle Player2/ReadyToggle on\ntoggle Player3/ReadyToggle on\ntoggle Player4/ReadyToggle on\n" +
            "click Player1/PlayButton\n" + Watch, "--scene", "VersusOfflineLobby");

        Assert.Equal(0, code);
        Assert.Contains("  scene: LoadingScreen\n  TitleText: Versus\n  SubtitleText: 2 VS 2\n", output);
        var shows = Shows(output);
        // Up to 4.8 s still loading, the bar never more than 200 a second (SmoothSpeed 0.2).
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal("LoadingScreen", shows[i].Scene);
            Assert.InRange(shows[i].Bar, 0, 999);
        }
        for (int i = 1; i < 5; i++)
        {
            Assert.InRange(shows[i].Bar - shows[i - 1].Bar, 190, 200);
        }
        // 5.1 s: the bar has filled, and only then has the match loaded.
        Assert.Equal(("VersusOfflineGame", -1), shows[6]);
    }

    [Fact]
    public void StartedWithoutData_KeepsItsOwnTextsAndTarget()
    {
        var (code, output) = HostRun.Run(Watch, "--scene", "LoadingScreen");

        Assert.Equal(0, code);
        Assert.Contains("  scene: LoadingScreen\n  TitleText: Loading\n  SubtitleText: Please wait\n", output);
        var shows = Shows(output);
        Assert.Equal("LoadingScreen", shows[5].Scene);
        Assert.Equal(("MainMenu", -1), shows[6]);
    }
}
