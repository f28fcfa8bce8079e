using Xunit;

/// <summary>
/// The main menu as a player uses it through the host: pages, Quit, Versus Offline.
/// </summary>
public class MainMenuTests
{
    [Fact]
    public void MainPageShowsFirst_HelpAndCreditsSwitchPages_BackReturns_QuitEndsTheProgram()
    {
        var (code, output) = HostRun.Run("show\nclick HelpButton\nshow\nclick HelpBackButton\nshow\n" +
            "click CreditsButton\nshow\nclick CreditsBackButton\nshow\nclick QuitButton\nshow\nwait 1\nshow\n");

        // Quit stops the host at once, with exit code 0: the shows after it never run.
        Assert.Equal(0, code);
        string[] shows = HostRun.Shows(output);
        Assert.Equal(5, shows.Length);
        string[] titles = { "Main Menu", "Help", "Main Menu", "Credits", "Main Menu" };
        string[] selected = { "VersusOfflineButton", "HelpBackButton", "VersusOfflineButton", "CreditsBackButton", "VersusOfflineButton" };
        for (int i = 0; i < shows.Length; i++)
        {
            Assert.StartsWith("MainMenu\n", shows[i]);
            // Only the shown page's texts are active.
            Assert.Single(shows[i].Split('\n'), line => line.StartsWith("  Title: "));
            Assert.Contains("  Title: " + titles[i] + "\n", shows[i]);
            Assert.Contains("  selected: " + selected[i] + "\n", shows[i]);
        }
        Assert.DoesNotContain("Error", output);
    }

    [Fact]
    public void VersusOffline_RequestsTheOfflineLobby()
    {
        var (code, output) = HostRun.Run("click VersusOfflineButton\nshow\nwait 0.1\nshow\n");

        Assert.Equal(0, code);
        Assert.Contains("Switching scene to: VersusOfflineLobby", output);
        string[] shows = HostRun.Shows(output);
        // The load is asked for at once and takes effect at the end of the frame.
        Assert.StartsWith("MainMenu\n", shows[0]);
        Assert.StartsWith("VersusOfflineLobby\n", shows[1]);
    }
}
