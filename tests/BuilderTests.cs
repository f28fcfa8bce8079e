using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The builder through the host: input moves it and places platforms with fuel and cooldowns, the
/// special abilities act, the platforms meet the DeathArea and the HUD follows. Player 2 is team 0's
/// builder, player 4 team 1's.
/// </summary>
public class BuilderTests
{
    private const string Match = "--scene VersusOfflineGame --lineup F0,B0,F1,B1";
    private const string Fight = "wait 3.2;";

    /// <summary>
    /// Four players join the lobby, player 2 makes its choices, all ready up and Play; the match
    /// counts down once the script goes on.
    /// </summary>
    private static string Lobby(string choices)
    {
        return "wait 0.1;join Keyboard;join Gamepad;join Gamepad;join Gamepad;wait 0.1;" + choices +
            "toggle Player1/ReadyToggle on;toggle Player2/ReadyToggle on;toggle Player3/ReadyToggle on;" +
            "toggle Player4/ReadyToggle on;click Player1/PlayButton;wait 6;";
    }

    private static string Run(string script, string options)
    {
        var (code, output) = HostRun.Run(script.Replace(";", "\n") + "\n", options.Split(' '));
        Assert.Equal(0, code);
        return output;
    }

    [Fact]
    public void BuilderInput_PlacesATeamPlatformThatGrowsIn_AndMovesTheBuilder()
    {
        string output = Run(Fight + "input 2 BuildPrimary;wait 0.1;inspect PlatformManager/PlatformNormal(Clone);" +
            "inspect PlatformNormal(Clone)/Flag;wait 1.1;inspect PlatformNormal(Clone);input 2 Move 1,0;wait 1;inspect Player2", Match);

        HostRun.AssertSeen(output, new[]
        {
            // At the builder's place on the z = 0 plane, a tenth grown, flying team 0's blue.
            "PlatformNormal(Clone): position (-6.00, 2.00, 0.00); rotation (-0.00, 0.00, 0.00); scale (0.10, 0.10, 0.10)\n",
            "Flag: position (-6.00, 2.00, 0.00); rotation (-0.00, 0.00, 0.00); color RGBA(0.200, 0.400, 1.000, 1.000)\n",
            "PlatformNormal(Clone): position (-6.00, 2.00, 0.00); rotation (-0.00, 0.00, 0.00)\n",
            // Speed 5 for a second, facing right, at its spawn depth.
            ": position (-1.00, 2.00, 2.50); rotation (-0.00, 90.00, 0.00); animator Move isMoving",
        });
    }

    [Theory]
    // The cooldown has not run out.
    [InlineData(Match, Fight + "input 2 BuildPrimary;input 2 BuildPrimary;inspect Player2;show",
        "Can't build platform. Cooldown expired: False, Enough fuel: True\n", "Builder1FuelBar: 90/100")]
    // Three Stun slots (35 each): the third finds 34 fuel left.
    [InlineData("--scene VersusOfflineLobby", "move Player2/PrimaryPlatformSelector left;move Player2/SecondaryPlatformSelector left;" +
        "move Player2/SecondaryPlatformSelector left;move Player2/TertiaryPlatformSelector right;move Player2/TertiaryPlatformSelector right;|" +
        "wait 6;input 2 BuildPrimary;input 2 Move 0,1;wait 0.4;input 2 Move 0,0;input 2 BuildSecondary;input 2 Move 0,1;wait 0.4;" +
        "input 2 Move 0,0;input 2 BuildTertiary;inspect Player2;show",
        "Can't build platform. Cooldown expired: True, Enough fuel: False\n", "Builder1FuelBar: 34/100")]
    // The place overlaps the first platform: the marker shows for half a second; nothing is spent.
    [InlineData(Match, Fight + "input 2 BuildPrimary;wait 1.1;input 2 BuildPrimary;inspect PlatformNotBuildable(Clone);inspect Player2;" +
        "show;wait 0.5;inspect PlatformNotBuildable(Clone)",
        "Can't build platform. No Space\n  PlatformNotBuildable(Clone): position (-6.00, 2.00, 0.00); rotation (-0.00, 0.00, 0.00); scale (3.00, 0.30, 1.50)",
        "Builder1FuelBar: 95/100", "inspect: no active object PlatformNotBuildable(Clone)")]
    public void Build_IsRefused_WithTheNoFuelSound(string options, string script, params string[] expected)
    {
        string[] parts = script.Split('|');
        string output = Run(parts.Length > 1 ? Lobby(parts[0]) + parts[1] : script, options);

        HostRun.AssertSeen(output, expected);
        Assert.Contains("audio NoFuel playing at 0.0s", output);
    }

    [Fact]
    public void FuelCooldownsAndCharges_FollowTheirBuildersOnTheHud()
    {
        string output = Run(Fight + "inspect Builder1PlatformControl2Icon;input 2 BuildSecondary;input 4 BuildTertiary;wait 1;show;" +
            "inspect Builder1PlatformControl2Icon;inspect Builder1SpecialAbilityIcon;wait 2;show;inspect Builder1PlatformControl2Icon", Match);
        string[] shows = output.Split("  scene: ");

        // Heavy (25 fuel, 3 s) for builder 1, Barrier (25 fuel, 4 s) for builder 2, one second on;
        // the fighters' charges show beside the builders'.
        HostRun.AssertSeen(shows[1], new[] { "Builder1SpecialAbilityBar: 21/100\n", "Fighter2SpecialAbilityBar: 21/100\n", "Builder1FuelBar: 80/100\n", "Builder1PlatformControl2Bar: 65/100\n",
            "Builder1PlatformControl3Bar: 0/100\n", "Builder2FuelBar: 80/100\n", "Builder2PlatformControl3Bar: 74/100\n" });
        HostRun.AssertSeen(shows[2], new[] { "Builder1FuelBar: 90/100\n", "Builder1PlatformControl2Bar: 0/100\n", "Builder2PlatformControl3Bar: 24/100\n" });
        HostRun.AssertSeen(output, new[]
        {
            "  Builder1PlatformControl2Icon: position (0.00, 0.00, 0.00); rotation (-0.00, 0.00, 0.00); color RGBA(0.500, 0.500, 0.500, 1.000); sprite PlatformHeavyIcon\n" +
            "  Builder1SpecialAbilityIcon: position (0.00, 0.00, 0.00); rotation (-0.00, 0.00, 0.00); color RGBA(0.500, 0.500, 0.500, 1.000); sprite BuilderObstructionIcon\n",
        });
        // Ready (white) before the build and again when the cooldown is over.
        Assert.StartsWith("  Builder1PlatformControl2Icon: position (0.00, 0.00, 0.00); rotation (-0.00, 0.00, 0.00); color RGBA(1.000, 1.000, 1.000, 1.000)", output);
        Assert.EndsWith("color RGBA(1.000, 1.000, 1.000, 1.000); sprite PlatformHeavyIcon\n", output);
    }

    [Fact]
    public void Builder_StaysAboveDownLimit_AndItsPlatformDiesInTheRisingDeathArea()
    {
        string output = Run(Fight + "input 2 Move 0,-1;wait 2;input 2 Move 0,0;inspect Player2;input 2 BuildPrimary;wait 11;" +
            "inspect PlatformManager/PlatformNormal(Clone);wait 1;inspect PlatformManager/PlatformNormal(Clone)", Match);

        // DownLimit is at -4 and the builder keeps its depth.
        Assert.Contains(": position (-6.00, -3.98, 2.50)", output);
        Assert.Contains("  PlatformNormal(Clone): position (-6.00, -3.98, 0.00)", output);
        Assert.EndsWith("inspect: no active object PlatformManager/PlatformNormal(Clone)\n", output);
    }

    [Fact]
    public void Pause_StopsTheBuilders_AStickLetGoMeanwhileStaysLetGo_AndAHeldOneMovesOnAfter()
    {
        // Builder 2 and fighter 1 let go of the stick during the pause; builder 4 holds it.
        string output = Run(Fight + "input 2 Move 1,0;input 4 Move -1,0;input 1 Move 1,0;wait 0.5;input 2 Pause;inspect Player2;inspect Player4;" +
            "input 2 Move 0,0;input 1 Move 0,0;wait 0.5;inspect Player2;inspect Player4;inspect Player1;click PauseResumeButton;wait 0.5;" +
            "inspect Player2;inspect Player4;inspect Player1", Match);
        string[] x = Regex.Matches(output, @": position \(([-\d.]+), ").Select(m => m.Groups[1].Value).ToArray();

        Assert.Equal(new[] { "-3.50", "3.50", "-3.50", "3.50", "-3.50", "1.00" }, new[] { x[0], x[1], x[2], x[3], x[5], x[6] });
        Assert.Equal(x[4], x[7]);
    }

    [Fact]
    public void Dash_NeedsItsStaminaCost_WhichRegenerates()
    {
        // Three taps spend 75; the dash spends the rest; with 7.5 back the next press only moves.
        string output = Run(Fight + "input 2 Move -1,0;input 2 Dash;input 2 Dash;input 2 Dash;input 2 Dash 1;wait 0.3;input 2 Dash 0;inspect Player2;" +
            "input 2 Dash 1;wait 0.3;input 2 Dash 0;inspect Player2;wait 1;input 2 Dash 1;wait 0.3;input 2 Dash 0;inspect Player2", Match);

        HostRun.AssertSeen(output, new[] { ": position (-17.08, 2.00, 2.50)", ": position (-18.58, 2.00, 2.50)", ": position (-34.42, 2.00, 2.50)" });
    }

    [Theory]
    // Team 1's builder stands stunned for 3 s.
    [InlineData("", "input 2 SpecialAbility;wait 0.1;inspect Player4/StunVFX;input 4 Move 1,0;wait 1;inspect Player4;wait 2.5;inspect Player4;inspect Player4/StunVFX",
        "  StunVFX: position (6.00, 2.00, 2.50)", ": position (6.00, 2.00, 2.50)", ": position (9.00, 2.00, 2.50)", "no active object Player4/StunVFX")]
    // Team 1's platform goes, its destroy effect left behind.
    [InlineData("move Player2/SpecialAbilitySelector right;", "input 4 BuildPrimary;input 2 SpecialAbility;wait 0.1;inspect Player2/DestructionVFX;" +
        "inspect PlatformManager/PlatformNormal(Clone);inspect DestroyEffect;wait 2;inspect Player2/DestructionVFX",
        "  DestructionVFX: position (-6.00, 2.00, 2.50)", "no active object PlatformManager/PlatformNormal(Clone)",
        "  DestroyEffect: position (6.00, 2.00, 0.00)", "no active object Player2/DestructionVFX")]
    // Double speed for 5 s from the next move.
    [InlineData("move Player2/SpecialAbilitySelector right;move Player2/SpecialAbilitySelector right;", "input 2 SpecialAbility;wait 0.1;" +
        "inspect Player2/SuperSpeedVFX;input 2 Move -1,0;wait 1;input 2 Move 0,0;inspect Player2;wait 4;inspect Player2/SuperSpeedVFX;" +
        "input 2 Move -1,0;wait 1;inspect Player2", "  SuperSpeedVFX: position (-6.00, 2.00, 2.50)", ": position (-16.00, 2.00, 2.50)",
        "no active object Player2/SuperSpeedVFX", ": position (-21.00, ")]
    // A full tank after two builds.
    [InlineData("move Player2/SpecialAbilitySelector left;", "input 2 BuildSecondary;input 2 Move 0,1;wait 0.4;input 2 Move 0,0;input 2 BuildTertiary;" +
        "show;input 2 SpecialAbility;wait 0.1;show;inspect Player2/RefuelVFX;wait 4;inspect Player2/RefuelVFX",
        "Builder1FuelBar: 52/100", "Builder1FuelBar: 100/100", "  RefuelVFX: position (-6.00, 4.00, 2.50)", "no active object Player2/RefuelVFX")]
    public void SpecialAbility_ChargesAndDoesItsEffect(string choice, string use, params string[] expected)
    {
        string output = Run(Lobby(choice) + "wait 20.2;inspect Player2;inspect Player2/SpecialAbilityAvailableVFX;" + use + ";inspect Player2",
            "--scene VersusOfflineLobby");

        // Full after 20 s, with its effect and sound; using it plays the activation.
        Assert.Contains("audio SpecialAbilityAvailable ", output);
        Assert.Contains("  SpecialAbilityAvailableVFX: position", output);
        Assert.Contains("audio SpecialAbilityActivation", output);
        HostRun.AssertSeen(output, expected);
    }
}
