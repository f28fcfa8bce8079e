/*
 * Starts the VersusOfflineGame scene in its own host process with a lineup, feeds it a script of
 * commands joined by semicolons, and checks what each inspect printed. Run turns each ';' into a
 * newline and fails on a nonzero exit code. Seen reduces the output to short tokens, 'State x y
 * facing' for a fighter or 'NAME on' or 'NAME off' for a child object, and At reads one field of a
 * token. Shared prefixes such as Cross, Charged, Stunned and Uppercut set up a situation that a
 * test then extends. Token indices in the assertions depend on how many inspects those prefixes
 * contain.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The fighter in the offline match, driven by `input` and watched with `inspect`. Fighter 1
/// starts at x -6 and fighter 2 at x 6, on two grounds with a gap between -2 and 2.
/// </summary>
public class FighterTests
{
    /// <summary>
    /// Fighter 1 runs right, jumps the gap holding Jump and stops at x 4.7, in fighter 2's reach.
    /// </summary>
    private const string Cross = "wait 3.5;input 1 Move 1,0;wait 0.5;input 1 Jump 1;wait 0.3;inspect Player1;wait 0.5;input 1 Jump 0;wait 0.25;input 1 Move 0,0;wait 0.1;";

    /// <summary>
    /// The indicator inspect here is the first token of every test that uses this prefix, which is
    /// why those tests Skip(1).
    /// </summary>
    private const string Charged = "wait 20.3;inspect Player1/SpecialAbilityAvailableVFX;input 1 SpecialAbility;";

    private static string Run(string script, string lineup = "F0,F1")
    {
        // The lineup goes on the command line. A script ending without a newline still gets one,
        // so its last command is read.
        var (code, output) = HostRun.Run(script.Replace(";", "\n") + "\n", "--scene", "VersusOfflineGame", "--lineup", lineup);
        Assert.Equal(0, code);
        return output;
    }

    /// <summary>
    /// What each `inspect` printed, in order: "State x y facing" for a fighter, "NAME on" for a
    /// child object shown and "NAME off" for one hidden.
    /// </summary>
    private static List<string> Seen(string output)
    {
        var seen = new List<string>();
        foreach (string line in output.Split('\n'))
        {
            // Groups 2 and 3 are x and y, group 4 is the y rotation used as facing, and group 6 is
            // the animator state. The z values are matched but dropped.
            Match m = Regex.Match(line, @"^  (\S+): position \(([-\d.]+), ([-\d.]+), [-\d.]+\); rotation \([-\d.]+, ([-\d.]+), [-\d.]+\)(; animator (\w+))?");
            // A hidden child prints as 'no active object PlayerN/NAME', and only NAME is kept.
            Match off = Regex.Match(line, @"no active object Player\d/(\w+)");
            if (m.Success)
            {
                // With an animator state the token is 'State x y facing'. Without one, the object
                // is a shown child and becomes 'NAME on'.
                seen.Add(m.Groups[6].Success ? $"{m.Groups[6]} {m.Groups[2]} {m.Groups[3]} {m.Groups[4]}" : m.Groups[1] + " on");
            }
            else if (off.Success)
            {
                seen.Add(off.Groups[1] + " off");
            }
        }
        return seen;
    }

    private static float At(string seen, int part)
    {
        // In a fighter token, part 1 is x, part 2 is y and part 3 is facing.
        return float.Parse(seen.Split(' ')[part], CultureInfo.InvariantCulture);
    }

    [Fact]
    public void Input_MovesJumpsAndLandsACombo()
    {
        List<string> seen = Seen(Run(Cross + "inspect Player1;" +
            "input 1 Attack;wait 0.05;inspect Player1;inspect Player2;input 1 Attack;wait 0.3;inspect Player1;inspect Player2;" +
            "input 1 Attack;wait 0.3;inspect Player1;inspect Player2"));

        // seen[0] is the inspect inside Cross, taken mid-jump over the gap, so y is between 2 and
        // 3.5.
        Assert.StartsWith("Jump ", seen[0]);
        Assert.InRange(At(seen[0], 2), 2f, 3.5f);
        // After Cross, fighter 1 is idle on the ground at x 4.something, facing right at 90.
        Assert.Matches(@"^Idle 4\.\d+ -?0\.00 90\.00$", seen[1]);
        Assert.InRange(At(seen[1], 1), 4.5f, 4.9f);
        // Each press is inspected on both fighters, so the tokens pair each combo step with
        // fighter 2's reaction.
        Assert.Equal(new[] { "FrontAttack_Combo1", "Hit_Front", "FrontAttack_Combo2", "Hit_Front", "FrontAttack_Combo3", "KnockDown_Front" }, seen.Skip(2).Select(s => s.Split(' ')[0]));
        // The first two hits hold fighter 2 in place; the last knocks it away.
        Assert.Equal("Hit_Front 6.00 0.00 270.00", seen[5]);
        // seen[7] is fighter 2 after the third hit, pushed past its starting x of 6.
        Assert.True(At(seen[7], 1) > 6.5f);
    }

    /// <summary>
    /// A 0.15 push stays idle at -6, and 0.3 walks 0.5. A 0.6 push runs 2.05, so -6 + 2.05 = -3.95.
    /// The -0.6,0.5 push runs the same 2.05 leftwards to -8.05 and faces 270.
    /// </summary>
    [Theory]
    [InlineData("0.15,0", "Idle", -6f, "90.00")]
    [InlineData("0.3,0", "Walk", -5.5f, "90.00")]
    [InlineData("0.6,0", "Run", -3.95f, "90.00")]
    [InlineData("-0.6,0.5", "Run", -8.05f, "270.00")]
    public void Stick_IdlesWalksOrRunsByAmountAndFacesItsWay(string stick, string state, float x, string facing)
    {
        string seen = Seen(Run("wait 3.5;input 1 Move " + stick + ";wait 0.5;inspect Player1"))[0];

        Assert.StartsWith(state + " ", seen);
        // A 0.15 margin on either side absorbs frame timing.
        Assert.InRange(At(seen, 1), x - 0.15f, x + 0.15f);
        Assert.EndsWith(" 0.00 " + facing, seen);
    }

    [Fact]
    public void Jump_AllowsOneDoubleJumpUntilLandingAndOneJumpAfterFallingOffAnEdge()
    {
        List<string> seen = Seen(Run("wait 3.5;input 1 Jump;wait 0.1;inspect Player1;input 1 Jump;wait 0.1;inspect Player1;" +
            "input 1 Jump;wait 0.1;inspect Player1;wait 1.5;inspect Player1;input 1 Jump;wait 0.1;inspect Player1;wait 1;" +
            "input 1 Move 1,0;wait 0.75;inspect Player1;input 1 Jump;wait 0.1;inspect Player1"));

        // The third press in the air leaves the DoubleJump state in place. After landing a press
        // jumps again. Running right off the edge shows Falling, and a press then still jumps.
        Assert.Equal(new[] { "Jump", "DoubleJump", "DoubleJump", "Idle", "Jump", "Falling", "Jump" }, seen.Select(s => s.Split(' ')[0]));
        // seen[3] is taken 1.5 s later, back on the ground at y 0.
        Assert.Equal(0f, At(seen[3], 2));
        // The press made while falling must raise y above the Falling inspect's y.
        Assert.True(At(seen[6], 2) > At(seen[5], 2));
    }

    [Theory]
    // Four dashes left and right use the 100 stamina; the fifth press waits for 25 more.
    [InlineData("F0,F1", "wait 3.5;", "", "Run")]
    // Recharge fills the stamina at once.
    [InlineData("F0:Recharge,F1", "wait 20.3;", "input 1 SpecialAbility;", "Dash")]
    public void Dash_CostsStaminaAndWaitsForItToRegenerate(string lineup, string start, string before, string fifth)
    {
        // One dash step is 0.05 s of stick, the Dash press, the stick released, an inspect, then
        // 0.15 s before the next step.
        string dash = "wait 0.05;input 1 Dash;input 1 Move 0,0;inspect Player1;wait 0.15;";
        // Directions alternate left and right. before is inserted ahead of the fifth step and wait
        // 1 ahead of the sixth. In the plain lineup the fifth press leaves only a run, and after
        // the extra second the sixth dashes.
        List<string> seen = Seen(Run(start + "input 1 Move -1,0;" + dash + "input 1 Move 1,0;" + dash + "input 1 Move -1,0;" + dash +
            "input 1 Move 1,0;" + dash + before + "input 1 Move -1,0;" + dash + "wait 1;input 1 Move 1,0;" + dash, lineup));

        Assert.Equal(new[] { "Dash", "Dash", "Dash", "Dash", fifth, "Dash" }, seen.Select(s => s.Split(' ')[0]));
    }

    [Theory]
    [InlineData("input 1 Move 1,0;input 1 Attack", "RunAttack", "KnockDown_Front")]
    [InlineData("input 1 Move 0.1,1;input 1 Attack", "UppercutAttack", "KnockDown_High")]
    [InlineData("input 1 Jump;wait 0.1;input 1 Attack", "AirAttackDown_Combo1", "KnockDown_Front")]
    // Walking with the stick neither at rest nor pushed over 0.9: no attack.
    [InlineData("input 1 Move 0.5,0;input 1 Attack", "Walk", "Idle")]
    public void Attack_KindFollowsTheStickAndTheAir(string input, string attack, string hit)
    {
        // Cross puts fighter 1 in reach. The last three tokens are fighter 1 0.1 s after the
        // press, fighter 2 at that moment, and fighter 2 0.2 s later.
        List<string> seen = Seen(Run(Cross + input + ";wait 0.1;inspect Player1;inspect Player2;wait 0.2;inspect Player2"));

        Assert.StartsWith(attack + " ", seen[^3]);
        Assert.StartsWith(hit + " ", seen[^2]);
        // A y above 0.5 is expected for exactly the KnockDown_High case. In every other case
        // fighter 2 stays at or below 0.5.
        Assert.Equal(hit == "KnockDown_High", At(seen[^1], 2) > 0.5f);
    }

    [Fact]
    public void Block_TakesHitsOnStaminaBreaksIntoStunAndEndsWhenStaminaRunsOut()
    {
        // Fighter 2 blocks for 1.3 s, and fighter 1 attacks twice, breaking the block into a stun.
        // Fighter 2 then releases, re-blocks 4.2 s later and holds Block for 2.4 s.
        string output = Run(Cross + "input 2 Block 1;wait 0.1;inspect Player2;inspect Player2/ShieldVFX;wait 1.2;" +
            "input 1 Attack;wait 0.1;inspect Player2;input 1 Attack;wait 0.3;inspect Player2;inspect Player2/StunVFX;wait 1.5;inspect Player2;" +
            "input 2 Block 0;wait 0.7;inspect Player2;inspect Player2/ShieldVFX;wait 3.5;" +
            "input 2 Block 1;wait 0.3;inspect Player2;wait 2.1;inspect Player2;inspect Player2/ShieldVFX");
        // Skip(1) drops the mid-jump inspect from Cross.
        List<string> seen = Seen(output).Skip(1).ToList();

        Assert.Equal(new[] { "BlockAttack", "ShieldVFX", "BlockAttack", "StunHit", "StunVFX", "StandUp_BellyUp", "Idle", "ShieldVFX", "BlockAttack", "Idle", "ShieldVFX" }, seen.Select(s => s.Split(' ')[0]));
        // Tokens 1, 4, 7 and 10 are child objects. The shield and the stun show, and the shield is
        // hidden after the release. It is hidden again at the end while Block is still held.
        Assert.Equal(new[] { "on", "on", "off", "off" }, new[] { seen[1], seen[4], seen[7], seen[10] }.Select(s => s.Split(' ')[1]));
        // The count covers the whole output, standard error included, since HostRun appends it.
        Assert.Equal(2, Regex.Matches(output, "DecreaseStamina_Function").Count);
        Assert.DoesNotContain("Hit_Front", output);
    }

    [Fact]
    public void Endurance_EmptiedGivesTheFighterDoubledKnockbackForItsHits()
    {
        // Eleven pairs of attacks, 0.12 s apart within a pair and 0.47 s before the next pair.
        string jabs = string.Concat(Enumerable.Repeat("input 1 Attack;wait 0.12;input 1 Attack;wait 0.47;", 11));
        // Fighter 2 then attacks three times. The last two tokens are fighter 1 taken 0.1 s apart.
        string output = Run(Cross + jabs + "inspect Player2;wait 0.3;input 2 Attack;wait 0.12;input 2 Attack;wait 0.12;input 2 Attack;wait 0.4;inspect Player1;wait 0.1;inspect Player1");
        List<string> seen = Seen(output);

        // The break's power goes out by RPC, which offline only warns.
        Assert.Contains("Call of \"RPC_Superpower\"", output);
        Assert.StartsWith("Hit_Front ", seen[^3]);
        Assert.StartsWith("KnockDown_Front ", seen[^2]);
        // Twice the 10.7 a second of a plain knock-down.
        Assert.InRange((At(seen[^2], 1) - At(seen[^1], 1)) / 0.1f, 19f, 23f);
    }

    /// <summary>
    /// Fighter 1, in reach, breaks fighter 2's block into a stun.
    /// </summary>
    private const string Stunned = "input 2 Block 1;wait 1.3;input 1 Attack;wait 0.1;input 1 Attack;wait 0.3;input 2 Block 0;wait 0.3;";

    /// <summary>
    /// A stick of (0.1, 1) with Attack gives UppercutAttack, as in the Attack theory. Fighter 2 is
    /// inspected 0.3 s later.
    /// </summary>
    private const string Uppercut = "input 1 Move 0.1,1;input 1 Attack;wait 0.05;input 1 Move 0,0;wait 0.25;inspect Player2;";

    [Fact]
    public void Stun_DoublesTheUppercutThatHitsIt_NotTheNextOne()
    {
        // Fighter 2 lands at x 8.8 and runs back into reach.
        List<string> seen = Seen(Run(Cross + Stunned + Uppercut + "wait 2.5;input 2 Move -1,0;wait 0.4;input 2 Move 0,0;wait 0.2;" + Uppercut)).Skip(1).ToList();

        Assert.Equal(new[] { "KnockDown_High", "KnockDown_High" }, seen.Select(s => s.Split(' ')[0]));
        // The first uppercut, on the stunned fighter, lifts it to between 7.5 and 8.5. The second
        // lifts it only to between 3 and 3.6.
        Assert.InRange(At(seen[0], 2), 7.5f, 8.5f);
        Assert.InRange(At(seen[1], 2), 3f, 3.6f);
    }

    [Fact]
    public void HitsFromTheRight_TurnTheFighterToTheAttacker_AndTheStunDoublesOnlyItsOwnKnockDown()
    {
        // The stunned knock-down throws fighter 2 off its ground; it respawns and drops at x 6.36,
        // while fighter 1 has stepped right to x 7.67 and turned left; then a combo from the right.
        List<string> seen = Seen(Run(Cross + Stunned + "input 1 Jump;wait 0.1;input 1 Attack;wait 0.1;inspect Player2;wait 0.1;inspect Player2;" +
            "wait 0.8;input 1 Move 0.3,0;wait 0.4;input 1 Move -0.3,0;wait 0.05;input 1 Move 0,0;wait 5;inspect Player2;" +
            "input 1 Attack;wait 0.1;inspect Player2;input 1 Attack;wait 0.3;input 1 Attack;wait 0.3;inspect Player2;wait 0.1;inspect Player2")).Skip(1).ToList();

        // seen[0] and seen[1] are fighter 2 0.1 s apart after the air attack on the stunned
        // fighter, so the x gap divided by 0.1 gives a speed of about 21 a second.
        Assert.InRange((At(seen[1], 1) - At(seen[0], 1)) / 0.1f, 19f, 23f);
        // seen[2] is the check after the 5 s wait. seen[3] shows fighter 2 facing 90, towards
        // fighter 1 on its right.
        Assert.Equal(new[] { "Hit_Front 6.36 0.00 90.00", "KnockDown_Front" }, new[] { seen[3], seen[4].Split(' ')[0] });
        // The knocked-down fighter still faces 90, towards the attacker.
        Assert.EndsWith(" 90.00", seen[4]);
        // A plain knock-down, 10.7 a second, to the left.
        Assert.InRange((At(seen[4], 1) - At(seen[5], 1)) / 0.1f, 9f, 12.5f);
    }

    [Theory]
    [InlineData("F0:Invulnerability,F1", "Player1/BarrierVFX")]
    [InlineData("F0:SuperPower,F1", "Player1/StrengthLeftVFX")]
    [InlineData("F0:Agility,F1", "Player1/AgilityVFX")]
    [InlineData("F0:Slow,F1", "Player2/SlowVFX")]
    public void SpecialAbility_ChargesThenShowsItsEffectForItsTime(string lineup, string effect)
    {
        // The indicator is inspected at 19.8 s and again at 20.3 s, with a press in between. After
        // the second press, the effect is checked at once, 4.9 s later and 5.1 s later.
        string output = Run("wait 19.8;inspect Player1/SpecialAbilityAvailableVFX;input 1 SpecialAbility;wait 0.5;" +
            "inspect Player1/SpecialAbilityAvailableVFX;input 1 SpecialAbility;inspect Player1;inspect Player1/SpecialAbilityActivationVFX;inspect Player1/SpecialAbilityAvailableVFX;inspect " + effect + ";wait 4.9;inspect " + effect + ";wait 0.2;inspect " + effect, lineup);
        List<string> seen = Seen(output);

        // Index 2 is the Player1 fighter token, which has no on/off part.
        seen.RemoveAt(2);
        // The indicator shows once charged and hides after use. The effect is still shown at 4.9 s
        // and hidden at 5.1 s.
        Assert.Equal(new[] { "off", "on", "on", "off", "on", "on", "off" }, seen.Select(s => s.Split(' ')[1]));
        // The activation sound is looked for anywhere in the output.
        Assert.Contains("audio SpecialAbilityActivation playing", output);
    }

    [Theory]
    [InlineData("F0:SuperSpeed,F1", "input 1 Move -1,0;wait 0.25;inspect Player1", 1, -9.5f)]
    [InlineData("F0:SuperJump,F1", "input 1 Jump 1;wait 0.3;inspect Player1", 2, 5.3f)]
    [InlineData("F0:Stun,F1", "wait 0.1;inspect Player2;wait 1.6;inspect Player2;wait 0.5;inspect Player2", 0, 0f)]
    public void SpecialAbility_SpeedsJumpsOrStunsTheRival(string lineup, string then, int part, float value)
    {
        // Skip(1) drops Charged's indicator inspect.
        List<string> seen = Seen(Run(Charged + then, lineup)).Skip(1).ToList();

        // A part of 1 checks x for SuperSpeed: -6 to -9.5 in 0.25 s is 14 a second. A part of 2
        // checks y for SuperJump. A part of 0 is the Stun case, checked by state names.
        if (part > 0)
        {
            Assert.InRange(At(seen[0], part), value - 0.3f, value + 0.3f);
        }
        else
        {
            Assert.Equal(new[] { "StunHit", "StandUp_BellyUp", "Idle" }, seen.Select(s => s.Split(' ')[0]));
        }
    }

    [Fact]
    public void SpecialAbility_InvulnerableFighterTakesNoHits()
    {
        // Fighter 2 uses Invulnerability and fighter 1 then attacks. The attacker shows its first
        // combo state while fighter 2 stays Idle.
        List<string> seen = Seen(Run(Cross + "wait 15;input 2 SpecialAbility;wait 0.1;input 1 Attack;wait 0.1;inspect Player1;inspect Player2", "F0,F1:Invulnerability"));

        Assert.StartsWith("FrontAttack_Combo1 ", seen[^2]);
        Assert.StartsWith("Idle ", seen[^1]);
    }

    /// <summary>
    /// Once the platforms cooled down, builder N (2 on fighter 1's team, 4 on the rival's) flies
    /// to x -7.5 (the ally) or -4.5 (the rival, stopped by the ally), builds its primary platform,
    /// and fighter 1 jumps onto it.
    /// </summary>
    private static string OnPlatform(string type, int builder, string then)
    {
        // Each fighter is followed in the lineup by its builder, and both builders get the same
        // platform type.
        string lineup = "F0,B0:" + type + ",F1,B1:" + type;
        // Builder 2 moves for 0.3 s and builder 4 for 2.1 s. After the build, fighter 1 jumps and
        // steers left onto builder 2's platform or right onto builder 4's, then waits 0.7 s before
        // the caller's inspects.
        return Run("wait 6.5;input " + builder + " Move -1,0;wait " + (builder == 2 ? "0.3" : "2.1") + ";input " + builder + " Move 0,0;" +
            "input " + builder + " BuildPrimary;wait 1.2;input 1 Jump 1;wait 0.6;input 1 Move " + (builder == 2 ? "-1,0;" : "1,0;") + "wait 0.2;input 1 Move 0,0;input 1 Jump 0;" +
            "wait 0.7;" + then, lineup);
    }

    /// <summary>
    /// Barrier, Strength and Agility show on fighter 1 from an ally's platform, and a rival's
    /// Barrier shows nothing. Slow and Stun show only from a rival's platform.
    /// </summary>
    [Theory]
    [InlineData("Barrier", 2, "BarrierVFX", "on")]
    [InlineData("Barrier", 4, "BarrierVFX", "off")]
    [InlineData("Strength", 2, "StrengthLeftVFX", "on")]
    [InlineData("Agility", 2, "AgilityVFX", "on")]
    [InlineData("Slow", 4, "SlowVFX", "on")]
    [InlineData("Slow", 2, "SlowVFX", "off")]
    [InlineData("Stun", 4, "StunVFX", "on")]
    [InlineData("Stun", 2, "StunVFX", "off")]
    public void Platform_HelpsAlliesAndHitsRivalsSteppingOnIt(string type, int builder, string effect, string shown)
    {
        List<string> seen = Seen(OnPlatform(type, builder, "inspect Player1;inspect Player1/" + effect));

        // A y between 2 and 2.5 places fighter 1 on the platform rather than on the ground.
        Assert.InRange(At(seen[0], 2), 2f, 2.5f);
        Assert.Equal(effect + " " + shown, seen[1]);
    }

    [Theory]
    [InlineData("Trap", 4, @"PlatformTrap\(Clone\): position \S+ \S+ \S+ rotation \(\S+ \S+ 90\.00\)")]
    [InlineData("Trap", 2, @"PlatformTrap\(Clone\): position \S+ \S+ \S+ rotation \(\S+ \S+ 0\.00\)")]
    [InlineData("Fragile", 4, @"no active object PlatformFragile\(Clone\)")]
    public void Platform_TurnsOverOrBreaksUnderARival(string type, int builder, string platform)
    {
        // The pattern is matched against the whole output. A rival's trap is rotated 90 about z
        // and an ally's stays at 0, while a rival's fragile platform is no longer active.
        Assert.Matches(platform, OnPlatform(type, builder, "inspect Platform" + type + "(Clone)"));
    }
}
