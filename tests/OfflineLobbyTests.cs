using System.Linq;
using Xunit;

/// <summary>
/// The offline lobby through the host: players join with their devices, choose with the arrows,
/// ready up and start; leaving frees a slot; the Play button follows the readiness rules.
/// </summary>
public class OfflineLobbyTests
{
    private const string FourJoin = "wait 0.1;join Keyboard;join Gamepad;join Gamepad;join Gamepad;wait 0.1;";
    private const string AllReady = "toggle Player1/ReadyToggle on;toggle Player2/ReadyToggle on;toggle Player3/ReadyToggle on;toggle Player4/ReadyToggle on;";
    private const string Started = "Switching scene to: VersusOfflineGame\n";

    private static (int, string) Run(string script, params string[] options)
    {
        return HostRun.Run(script.Replace(";", "\n") + "\n", options.Where(option => option != "").ToArray());
    }

    [Fact]
    public void FourPlayersJoin_Choose_ReadyUp_AndPlay_StartsTheMatchWithTheirSetups()
    {
        var (code, output) = Run("wait 0.1;click VersusOfflineButton;" + FourJoin + "show;inspect Player2/ColorImage;inspect Player3/ColorImage;inspect Player2/PlayButton;" +
            "move Player1/CharacterSelector right;move Player3/SpecialAbilitySelector left;move Player4/PrimaryPlatformSelector right;show;" +
            AllReady + "click Player1/PlayButton;wait 0.1;show;wait 6;inspect Player1;inspect Player4");

        Assert.Equal(0, code);
        Assert.Contains("joined player 1 on Keyboard\njoined player 2 on Gamepad\njoined player 3 on Gamepad1\njoined player 4 on Gamepad2\n", output);
        string[] shows = HostRun.Shows(output);
        // Fighter, builder, fighter, builder; platform icons for builders only.
        Assert.Contains("  Player1Role: Fighter\n", shows[0]);
        Assert.Contains("  Player1AbilityIcon: Stun\n  Preview1: Mattias\n  Player2Role: Builder\n", shows[0]);
        Assert.Contains("  Player2AbilityIcon: Obstruction\n  Player2Platform1AbilityIcon: Normal\n  Player2Platform2AbilityIcon: Heavy\n  Player2Platform3AbilityIcon: Barrier\n  Preview2: MagicBud\n", shows[0]);
        Assert.Contains("  Player3AbilityIcon: Stun\n  Preview3: Mattias\n  Player4Role: Builder\n", shows[0]);
        Assert.DoesNotContain("Join: Press a button to join", shows[0]);
        // Team colours: players 1 and 2 blue, 3 and 4 red; only player 1's slot has the Play button.
        HostRun.AssertSeen(output, "ColorImage: position (20.00, 0.00, 0.00); rotation (-0.00, 0.00, 0.00); color RGBA(0.200, 0.400, 1.000, 1.000)",
            "ColorImage: position (30.00, 0.00, 0.00); rotation (-0.00, 0.00, 0.00); color RGBA(1.000, 0.250, 0.200, 1.000)", "inspect: no active object Player2/PlayButton");
        // The arrows change the choice, and the preview and icons follow.
        Assert.Contains("  Player1Character: Atos\n", shows[1]);
        Assert.Contains("  Preview1: Atos\n", shows[1]);
        Assert.Contains("  Player3SpecialAbility: Recharge\n  Player3AbilityIcon: Recharge\n", shows[1]);
        Assert.Contains("  Player4PrimaryPlatform: Heavy\n", shows[1]);
        Assert.Contains("  Player4Platform1AbilityIcon: Heavy\n", shows[1]);
        Assert.Contains(Started, output);
        Assert.Contains("LoadingScreen\n  TitleText: Versus\n  SubtitleText: 2 VS 2\n", shows[2]);
        Assert.Contains("  FighterAtos(Clone)", output);
        Assert.Contains("  MagicBud(Clone)", output);
    }

    [Fact]
    public void PlayersCancelling_FreeTheirSlots_AndTheLastOneLeaving_GoesBackToTheMenu()
    {
        var (code, output) = Run("wait 0.1;join Keyboard;join Gamepad;wait 0.1;input 2 Cancel;wait 0.1;show;join Gamepad;wait 0.1;show;" +
            "input 1 Cancel;wait 0.1;show;input 2 Cancel;wait 0.1;show", "--scene", "VersusOfflineLobby");

        Assert.Equal(0, code);
        string[] shows = HostRun.Shows(output);
        Assert.Contains("  Preview1: Mattias\n  Player2Join: Press a button to join\n  Player3Join", shows[0]);
        // The freed slot is the next player's, with the slot's default role.
        Assert.Contains("joined player 2 on Gamepad1\n", output);
        Assert.Contains("  Player2Role: Builder\n", shows[1]);
        Assert.Contains("  Player1Join: Press a button to join\n  Player2Role", shows[2]);
        Assert.DoesNotContain("Preview1", shows[2]);
        Assert.StartsWith("MainMenu\n", shows[3]);
    }

    [Theory]
    // A player un-readying after all were ready.
    [InlineData(FourJoin + AllReady + "toggle Player3/ReadyToggle off;", "", false)]
    // Team 0 of two fighters.
    [InlineData(FourJoin + "move Player2/RoleSelector right;" + AllReady, "", false)]
    // Without RequireWellFormedTeams two fighters alone can start.
    [InlineData("wait 0.1;join Keyboard;join Gamepad;wait 0.1;move Player2/RoleSelector left;toggle Player1/ReadyToggle on;toggle Player2/ReadyToggle on;", "--any-teams", true)]
    public void PlayButton_StartsOnlyWhenAllAreReady_InWellFormedTeams(string script, string option, bool starts)
    {
        var (code, output) = Run(script + "click Player1/PlayButton;wait 0.1;show", "--scene", "VersusOfflineLobby", option);

        Assert.Equal(0, code);
        Assert.Equal(starts, output.Contains(Started));
        Assert.StartsWith(starts ? "LoadingScreen\n" : "VersusOfflineLobby\n", HostRun.Shows(output).Single());
    }
}
