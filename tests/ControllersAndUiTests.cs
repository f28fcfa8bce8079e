/*
 * Drives the host through HostRun, one process per run, with a text script of commands such as
 * input, wait, inspect, click, hover, submit, toggle, join, type and show, then checks what it
 * printed. Run fails the test unless the exit code is 0 and otherwise hands back the output.
 * Sandbox starts the CharacterSandbox scene, while the menu tests start the host's default scene.
 * Assertions match fragments of the output, the numbers Velocities pulls from it, or a sequence of
 * fragments through AssertInOrder.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>
/// The earlier character controllers on the CharacterSandbox's Character, the menus' UI sounds and
/// music, and NumericKeypad, LookAtCamera and TeamTagManager, as a player meets them.
/// </summary>
public class ControllersAndUiTests
{
    /// <summary>
    /// Pushes player 1's stick fully left for 0.3 s and then releases it, so the next command finds
    /// the Character standing still and facing left, towards the Dummy at x -1.80.
    /// </summary>
    private const string TurnLeft = "input 1 Move -1,0\nwait 0.3\ninput 1 Move 0,0\n";
    /// <summary>
    /// The two one-second waits around the click are the 2.0 s of menu music the lobby test
    /// expects.
    /// </summary>
    private const string ToTheLobby = "wait 1\nclick VersusOfflineButton\nwait 1\n";

    private static string Run(string script, params string[] args)
    {
        // Each call starts a fresh host process, so every test begins from the scene's initial
        // state.
        var (code, output) = HostRun.Run(script, args);
        // A nonzero exit code fails the test before any output check, so every script must run to
        // its end.
        Assert.Equal(0, code);
        return output;
    }

    private static string Sandbox(string script)
    {
        return Run(script, "--scene", "CharacterSandbox");
    }

    /// <summary>
    /// The vertical velocities PlayerMovementController logs, one a frame.
    /// </summary>
    private static List<float> Velocities(string output)
    {
        var found = new List<float>();
        foreach (string line in output.Split('\n'))
        {
            // Only lines that are a bare number once trimmed count, which leaves out inspect
            // lines. The invariant culture makes a value such as -0.05 parse the same on any
            // machine.
            if (float.TryParse(line.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                found.Add(value);
            }
        }
        return found;
    }

    private static void AssertInOrder(string output, params string[] expected)
    {
        int at = 0;
        foreach (string part in expected)
        {
            // The search starts at the index where the previous part was found, not past it.
            at = output.IndexOf(part, at);
            // The failure message carries the whole output, so a failed order shows everything the
            // host printed.
            Assert.True(at >= 0, "missing in order: " + part + "\n" + output);
        }
    }

    [Fact]
    public void MoveWalksTurnsAndAnimatesTheCharacter()
    {
        // Full stick right for 0.5 s moves the Character 0.50 along x, which is 1 unit a second,
        // and turns it to 90. Run, isRunning and isWalking all show together.
        string output = Sandbox("input 1 Move 1,0\nwait 0.5\ninspect Character");
        Assert.Contains("Character: position (0.50, 0.00, 0.00); rotation (-0.00, 90.00, 0.00); animator Run isRunning isWalking", output);
    }

    /// <summary>
    /// A 0.3 push walks 0.15 in 0.5 s without turning. A straight-up push runs in place at the
    /// origin. A full push left, released, leaves the Character idle at -0.50 and facing 270.
    /// </summary>
    [Theory]
    [InlineData("input 1 Move 0.3,0", "(0.15, 0.00, 0.00); rotation (-0.00, 0.00, 0.00); animator Walk isWalking")]
    [InlineData("input 1 Move 0,1", "(0.00, 0.00, 0.00); rotation (-0.00, 0.00, 0.00); animator Run isRunning")]
    [InlineData("input 1 Move -1,0\nwait 0.5\ninput 1 Move 0,0", "(-0.50, 0.00, 0.00); rotation (-0.00, 270.00, 0.00); animator Idle")]
    public void TurningHasADeadZoneAndTheBoolsFollowTheStick(string move, string expected)
    {
        // Each case has wait 0.5 appended, so in the third case the Character stands for half a
        // second after the release.
        Assert.Contains("Character: position " + expected, Sandbox(move + "\nwait 0.5\ninspect Character"));
    }

    [Fact]
    public void JumpJumpsAndLands()
    {
        string output = Sandbox("input 1 Jump\nwait 0.3\ninspect Character\nwait 1.5\ninspect Character");
        List<float> v = Velocities(output);
        // The run must log 16 at some point, and its last logged velocity, 1.8 s after the press,
        // must be -0.05.
        Assert.Contains(16f, v);
        Assert.Equal(-0.05f, v.Last());
        AssertInOrder(output, "animator Jump isJumping", "animator Idle");
    }

    [Fact]
    public void SecondPressJumpsAgainInTheAirGravityDoublesOnReleaseAndLandingResets()
    {
        // Held 0.2 s, released; a second press double-jumps, a third in the air does nothing; after
        // landing a press jumps again.
        string output = Sandbox("input 1 Jump 1\nwait 0.2\ninput 1 Jump 0\nwait 0.1\ninput 1 Jump 1\nwait 0.1\ninput 1 Jump 0\n"
            + "input 1 Jump\nwait 2.5\ninspect Character\ninput 1 Jump\nwait 0.1\ninspect Character");
        List<float> v = Velocities(output);
        // Three 16s: the first press, the second press in the air, and the press after landing.
        // The third press in the air adds none.
        Assert.Equal(3, v.Count(x => x == 16f));
        int first = v.IndexOf(16f);
        // Between the second and third frames after the first jump, while the button is still
        // held, the velocity falls by 0.711.
        Assert.Equal(-0.711f, v[first + 2] - v[first + 1], 2);
        // Some frame-to-frame step must be -1.422, which is 2 × -0.711.
        Assert.Contains(v.Zip(v.Skip(1), (a, b) => b - a), step => System.Math.Abs(step + 1.422f) < 0.01f);
        Assert.Equal(-20f, v.Min());
        // Before the last press the Character must be idle at the origin, and the jump state must
        // follow it.
        AssertInOrder(output, "position (0.00, 0.00, 0.00); rotation (-0.00, 0.00, 0.00); animator Idle", "animator Jump isJumping");
    }

    [Fact]
    public void AttackPunchesAndPushesWhatIsInRange()
    {
        // Facing left, the Character pushes the Dummy up and to the left, away from itself.
        string output = Sandbox(TurnLeft + "inspect Dummy\ninput 1 Attack 1\nwait 0.05\ninspect Character\nwait 0.3\ninspect Dummy");
        // From (-1.80, 0) the Dummy moves to (-2.97, 1.17). That is 1.17 to the left and 1.17 up.
        AssertInOrder(output, "Dummy: position (-1.80, 0.00, 0.00)", "animator Punch", "Dummy: position (-2.97, 1.17, 0.00)");
    }

    [Theory]
    // Held: one punch per press.
    [InlineData(TurnLeft + "input 1 Attack 1\nwait 0.1\ninspect Character\nwait 2.2\ninspect Character", "animator Punch", "animator Idle")]
    // A second press within 1 / attackRate waits for the next allowed time.
    [InlineData(TurnLeft + "input 1 Attack\nwait 0.5\ninput 1 Attack 1\nwait 1\ninspect Character\nwait 0.6\ninspect Character", "animator Idle", "animator Punch")]
    // Facing away, the Dummy is out of range and stays.
    [InlineData("input 1 Move 1,0\nwait 0.1\ninput 1 Move 0,0\ninput 1 Attack\nwait 0.3\ninspect Character\ninspect Dummy", "animator Punch", "Dummy: position (-1.80, 0.00, 0.00)")]
    public void PunchesFollowTheRateThePressesAndTheRange(string script, string first, string second)
    {
        // In the first case the press stays held, and 2.2 s later the Character is idle rather
        // than punching again.
        AssertInOrder(Sandbox(script), first, second);
    }

    [Fact]
    public void MenuButtonsPlayTheirSounds()
    {
        // Moving down from VersusOfflineButton logs Select, and the click on HelpButton then logs
        // Confirm.
        string output = Run("wait 0.1\nmove VersusOfflineButton down\ninspect UIAudioManager\nwait 0.5\nclick HelpButton\ninspect UIAudioManager");
        AssertInOrder(output, "one-shots [Select]", "one-shots [Confirm]");
    }

    [Theory]
    [InlineData("hover HelpButton", "[Select]")]
    [InlineData("submit CreditsButton", "[Confirm]")]
    [InlineData("click HelpButton\nwait 0.5\nclick HelpBackButton", "[Back]")]
    public void HoverSelectsAndClickOrSubmitPlaysTheButtonsSound(string script, string sounds)
    {
        Assert.Contains("one-shots " + sounds, Run("wait 0.1\n" + script + "\ninspect UIAudioManager"));
    }

    [Fact]
    public void MusicTurnsToTheMatchClipInTheGame()
    {
        // All four seats join and ready before Player1 presses Play. The 8 s wait covers the
        // loading screen, which leaves the match clip at 3.0 s.
        string output = Run(ToTheLobby + "join Keyboard\njoin Gamepad\njoin Gamepad\njoin Gamepad\nwait 0.1\n"
            + "toggle Player1/ReadyToggle on\ntoggle Player2/ReadyToggle on\ntoggle Player3/ReadyToggle on\ntoggle Player4/ReadyToggle on\n"
            + "wait 0.1\nclick Player1/PlayButton\nwait 8\nshow\ninspect MusicAudioManager");
        AssertInOrder(output, "scene: VersusOfflineGame", "audio MatchMusic playing at 3.0s");
    }

    [Fact]
    public void MenuScenesKeepTheMenuClipPlayingOn()
    {
        // Started in MainMenu a second before the change: still playing from there.
        AssertInOrder(Run(ToTheLobby + "show\ninspect MusicAudioManager"), "scene: VersusOfflineLobby", "audio MenuMusic playing at 2.0s");
    }

    [Fact]
    public void KeypadDigitsAppendAndDeleteTrims()
    {
        string output = Run("wait 0.1\nclick VersusOnlineButton\nwait 2\nclick JoinMatchButton\nwait 0.1\nclick Key4\nclick Key0\nclick Key7\n"
            + "click DeleteButton\nshow\nclick DeleteButton\nclick DeleteButton\nclick DeleteButton\nshow");
        // Keys 4, 0 and 7 followed by one Delete leave 40. Three more Deletes on those two digits
        // still end at an empty text.
        AssertInOrder(output, "MatchNameText: 40\n", "MatchNameText: \n");
    }

    [Fact]
    public void KeypadWithoutTenButtonsLogsAnErrorAndWiresNothing()
    {
        // The sandbox keypad does not have ten number buttons, so the error is logged, and neither
        // Digit1 nor DeleteButton changes the 12 typed in.
        string output = Sandbox("type KeypadInput 12\nclick Digit1\nclick DeleteButton\nshow");
        AssertInOrder(output, "Error: NumberButtons must be 10", "KeypadText: 12\n");
    }

    [Fact]
    public void LabelFacesTheCameraEveryFrame()
    {
        // At the start the Label sits 2 above the Character and faces 180. After 7 s running right
        // it is at x 7 and turned to 229.40.
        string output = Sandbox("wait 0.1\ninspect Character/Label\ninput 1 Move 1,0\nwait 7\ninspect Character/Label");
        AssertInOrder(output, "Label: position (0.00, 2.00, 0.00); rotation (-0.00, 180.00, 0.00)", "Label: position (7.00, 2.00, 0.00); rotation (-0.00, 229.40, 0.00)");
    }

    [Fact]
    public void TeamTagSitsTagHeightAboveItsObjectOnScreen()
    {
        // After 0.5 s at 1 unit a second the Character is at x 0.50, and its tag shows 2.50 up.
        Assert.Contains("TeamTag: position (0.50, 2.50, 0.00); rotation (-0.00, 0.00, 0.00)", Sandbox("input 1 Move 1,0\nwait 0.5\ninspect Character/TeamTag"));
    }

    [Fact]
    public void TeamTagOffScreenIsHeldAtTheEdgeTurnedTowardsIt()
    {
        // Both inspects, 0.01 s apart after the long run right, must show the tag at x 5.97 and y
        // 0, turned 90 about z.
        string output = Sandbox("input 1 Move 1,0\nwait 7\ninspect Character/TeamTag\nwait 0.01\ninspect Character/TeamTag");
        string atEdge = "TeamTag: position (5.97, 0.00, 0.00); rotation (-0.00, 0.00, 90.00)";
        AssertInOrder(output, atEdge, atEdge);
    }
}
