/*
 * Scripts several clients against the one cloud and checks what each one logs, each logged line
 * being tagged "[k]" with its client. Lines beginning "@k" address client k, and the helpers build
 * up the common steps in order: going online, then Quick Match or typing a code, then readiness.
 * QuickRoom and Ready are internal because OnlineMatchTests builds its match on them. WithCode
 * exists for private rooms, whose code is known only at run time: it watches the output and hands
 * the code to a callback that writes the rest of the script.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Going online, the online menu and the lobby, with several clients against the one cloud.
/// </summary>
public class OnlineTests
{
    /// <summary>Clients 1..n go online from the main menu.</summary>
    private static string Online(int n)
    {
        // The first wait lets the main menu come up before the clicks. The last 0.2 s wait gives
        // every client time to connect and reach the online menu. For n = 2 this gives "wait 0.1",
        // then clicks by @1 and @2, then "wait 0.2".
        return "wait 0.1\n" + string.Concat(Enumerable.Range(1, n).Select(k => $"@{k} click VersusOnlineButton\n")) + "wait 0.2\n";
    }

    /// <summary>Clients 1..n go online and take Quick Match in turn.</summary>
    internal static string QuickRoom(int n)
    {
        // Clients take Quick Match one at a time, 0.1 s apart. This order lets client 1 create the
        // room and the later clients find it and join in turn, which the room and id assertions
        // depend on.
        return Online(n) + string.Concat(Enumerable.Range(1, n).Select(k => $"@{k} click QuickMatchButton\nwait 0.1\n")) + "wait 0.2\n";
    }

    /// <summary>Client k types the code on the keypad of the join page and joins.</summary>
    private static string Join(int k, string code)
    {
        // Each character of code becomes one keypad click, so a code "1" gives "@k click Key1".
        // Any character that is not a digit would name a key the page does not have.
        return $"@{k} click JoinMatchButton\nwait 0.1\n" + string.Concat(code.Select(digit => $"@{k} click Key{digit}\n"))
            + $"@{k} click JoinMatchJoinButton\nwait 0.2\n";
    }

    /// <summary>
    /// onOff is passed straight into the toggle line, so "off" un-readies clients 1..n. The closing
    /// 0.2 s wait lets the readiness spread to the other clients.
    /// </summary>
    internal static string Ready(int n, string onOff = "on")
    {
        return string.Concat(Enumerable.Range(1, n).Select(k => $"@{k} toggle ReadyToggle {onOff}\n")) + "wait 0.2\n";
    }

    /// <summary>Runs the script; once client 1 shows its match code, the answer (given it) follows.</summary>
    private static string WithCode(string script, System.Func<string, string> answer, params string[] args)
    {
        var (code, output) = HostRun.Run(script, line =>
        {
            // The pattern is anchored and needs exactly five digits on client 1's own line. Other
            // clients' copies of the code, and text around it, therefore do not trigger the
            // answer.
            Match match = Regex.Match(line, @"^\[1\]   MatchCodeText: MATCH CODE: (\d{5})$");
            // Any line that does not match gives null, so the answer is asked for only when client
            // 1's code line appears.
            return match.Success ? answer(match.Groups[1].Value) : null;
        }, args);
        Assert.Equal(0, code);
        return output;
    }

    [Fact]
    public void GoingOnlineShowsTheDialogThenOpensTheOnlineMenu()
    {
        // Client 2's first show comes straight after its click, before the wait, so it catches the
        // connecting dialog. The later shows come after the connection has finished.
        var (code, output) = HostRun.Run("wait 0.1\n@1 click VersusOnlineButton\n@2 click VersusOnlineButton\n@2 show\nwait 0.2\n@1 show\n@2 show\n", "--clients", "2");
        Assert.Equal(0, code);
        Assert.Contains("[2]   TitleText: Connecting to online service", output);
        Assert.Contains("[2]   ContentText: Loading...", output);
        Assert.Matches(@"\[1\] Player has connected to the Photon Master Server\. Nickname: Player \d+", output);
        Assert.Matches(@"\[2\] Player has connected to the Photon Master Server\. Nickname: Player \d+", output);
        Assert.Contains("[1]   scene: OnlineMenu", output);
        Assert.Contains("[2]   selected: QuickMatchButton", output);
    }

    [Fact]
    public void GoingOnlineWithoutTheCloudFailsBackToTheMainPage()
    {
        // With --no-cloud the connect attempt fails with ExceptionOnConnect. The failure shows in
        // the dialog, and the client ends back on the main menu's main page.
        var (code, output) = HostRun.Run(Online(2) + "@2 show\n", "--clients", "2", "--no-cloud");
        Assert.Equal(0, code);
        Assert.Contains("[2] Player has disconnected from the Photon Master Server. Cause: ExceptionOnConnect", output);
        Assert.Contains("[2]   ContentText: Connection failed. Cause: ExceptionOnConnect", output);
        Assert.Contains("[2]   scene: MainMenu", output);
        Assert.Contains("[2]   Title: Main Menu", output);
    }

    [Fact]
    public void QuickMatchGathersPlayersInOneNewRoomThenFillsTheFullestOpenRoom()
    {
        // Client 5 finds the first room full and makes a second, which client 6 joins; once three
        // have left the first, client 3's new Quick Match takes the fuller second room.
        var (code, output) = HostRun.Run(QuickRoom(6) + "@1 click LobbyPage/BackButton\n@3 click LobbyPage/BackButton\n@4 click LobbyPage/BackButton\n"
            + "wait 0.2\n@3 click QuickMatchButton\nwait 0.2\n@3 show\n", "--clients", "6");
        Assert.Equal(0, code);
        // Groups[1].Value is empty when the regex finds nothing, so the NotEmpty checks below
        // confirm that both clients really created a room.
        string room = Regex.Match(output, @"\[1\] Room created\. Name: (\d{5})").Groups[1].Value;
        string second = Regex.Match(output, @"\[5\] Room created\. Name: (\d{5})").Groups[1].Value;
        Assert.NotEmpty(room);
        Assert.NotEmpty(second);
        Assert.Matches(@"\[2\] Local player joined\. Id: 1 - Name: Player \d+ - Room: " + room, output);
        Assert.Matches(@"\[3\] Local player joined\. Id: 2 - Name: Player \d+ - Room: " + room, output);
        // Client 3 gets id 2 in both rooms, so these two lines can only be told apart by the room
        // name.
        Assert.Matches(@"\[3\] Local player joined\. Id: 2 - Name: Player \d+ - Room: " + second, output);
        Assert.DoesNotContain("[2] Room created", output);
        Assert.Contains("[3]   LobbyModeText: Quick Match", output);
        Assert.Contains("[3]   Row4Name: Waiting for player...", output);
    }

    [Fact]
    public void PrivateMatchIsHiddenAndJoinedByItsCodeOnTheKeypad()
    {
        // Client 2 first presses Join with nothing typed. It then types the code plus an extra 7
        // and deletes the 7, so MatchNameText must equal the code exactly. Meanwhile client 3's
        // Quick Match must not find the private room.
        string output = WithCode(Online(3) + "@1 click PrivateMatchButton\nwait 0.2\n@1 show\n", room =>
            "@3 click QuickMatchButton\n@2 click JoinMatchButton\nwait 0.1\n@2 click JoinMatchJoinButton\nwait 0.1\n"
            + string.Concat(room.Select(digit => $"@2 click Key{digit}\n")) + "@2 click Key7\n@2 click DeleteButton\n@2 show\n"
            + "@2 click JoinMatchJoinButton\nwait 0.2\n@2 show\n", "--clients", "3");
        // The first MATCH CODE in the output is client 1's own, because nobody else is in the room
        // before client 2 joins.
        string room = Regex.Match(output, @"MATCH CODE: (\d{5})").Groups[1].Value;
        Assert.Contains("[1]   LobbyModeText: Private Match", output);
        Assert.Contains("[2]   Title: Join Match", output);
        Assert.Contains("[2]   MatchNameText: " + room, output);
        Assert.Matches(@"\[2\] Local player joined\. Id: 1 - Name: Player \d+ - Room: " + room, output);
        Assert.Contains("[2]   MatchCodeText: MATCH CODE: " + room, output);
        // The negative lookahead requires client 3's new room to have a name other than the
        // private room's.
        Assert.Matches(@"\[3\] Room created\. Name: (?!" + room + @")\d{5}", output);
    }

    [Fact]
    public void JoiningAnUnknownCodeShowsTheFailureAndReturnsToTheMainPage()
    {
        // No room has the one-digit code, so the join fails with 32758. CloseButton dismisses the
        // failure dialog and returns to the online menu's main page.
        var (code, output) = HostRun.Run(Online(2) + Join(2, "1") + "@2 show\n@2 click CloseButton\nwait 0.1\n@2 show\n", "--clients", "2");
        Assert.Equal(0, code);
        Assert.Contains("[2] Failed to join room. Code: 32758. Message: Game does not exist", output);
        Assert.Contains("[2]   ContentText: Failed to joining match\nError code: 32758", output);
        Assert.Contains("[2]   scene: OnlineMenu\n[2]   Title: Online\n[2]   selected: QuickMatchButton", output);
    }

    [Fact]
    public void BackReturnsToTheMainMenu()
    {
        // Client 1 stays in the online menu while client 2 leaves, which shows that going back is
        // local to one client.
        var (code, output) = HostRun.Run(Online(2) + "@2 click MainPage/BackButton\nwait 0.1\n@2 show\n@1 show\n", "--clients", "2");
        Assert.Equal(0, code);
        Assert.Contains("[2] Switching scene to: MainMenu", output);
        Assert.Contains("[2]   scene: MainMenu", output);
        Assert.Contains("[1]   scene: OnlineMenu", output);
    }

    [Fact]
    public void LobbyOfFourSyncsSetupsAndReadinessThenStartsTheGame()
    {
        var (code, output) = HostRun.Run(QuickRoom(4) + "@1 click CharacterSelector/ButtonNext\nwait 0.2\n@2 show\n"
            + "@4 inspect PlayerNameRow1/PlayerColorImage\n@4 inspect PlayerNameRow4/PlayerColorImage\n"
            + Ready(4) + "@3 show\nwait 15.5\n@1 show\n@4 show\n", "--clients", "4");
        Assert.Equal(0, code);
        // Each client's nickname is read from its own connect log. Row k of the lobby must then
        // show client k's name, since the clients joined in order.
        string[] names = Enumerable.Range(1, 4).Select(k => Regex.Match(output, $@"\[{k}\] .*Nickname: (Player \d+)").Groups[1].Value).ToArray();
        for (int row = 1; row <= 4; row++)
        {
            Assert.Contains($"[2]   Row{row}Name: {names[row - 1]}", output);
        }
        Assert.Contains("[2]   LocalRole: Builder", output);
        Assert.Contains("[2]   Preview1: MagicBud\n[2]   Preview2: Atos", output);
        // Row 1 shows the blue team colour and row 4 the red one, as client 4 inspects them.
        Assert.Contains("PlayerColorImage: position (0.00, 0.00, 0.00); rotation (-0.00, 0.00, 0.00); color RGBA(0.200, 0.400, 1.000, 1.000)", output);
        Assert.Contains("color RGBA(1.000, 0.250, 0.200, 1.000)", output);
        Assert.Contains("[3]   LobbyStatusText: Match is starting", output);
        Assert.Contains("[3]   CountdownText: 15'", output);
        Assert.Contains("[1]   scene: VersusOnlineGame", output);
        Assert.Contains("[4]   scene: VersusOnlineGame", output);
    }

    [Theory]
    [InlineData("@4 click LobbyPage/BackButton\nwait 0.2\n@4 show\n@1 show\n", "[4]   Title: Online", "[1]   Row4Name: Waiting for player...")]
    [InlineData("@2 click RoleSelector/ButtonNext\nwait 0.2\n" + "@1 toggle ReadyToggle on\n@2 toggle ReadyToggle on\n@3 toggle ReadyToggle on\n@4 toggle ReadyToggle on\nwait 0.3\n@1 show\n",
        "[1]   LobbyStatusText: Waiting for players...", "[1]   Preview2: Mattias")]
    [InlineData("@1 toggle ReadyToggle on\n@2 toggle ReadyToggle on\n@3 toggle ReadyToggle on\n@4 toggle ReadyToggle on\nwait 2\n@3 toggle ReadyToggle off\nwait 15\n@1 show\n@4 show\n",
        "[4]   LobbyStatusText: Waiting for players...", "[1]   LobbyStatusText: Waiting for players...")]
    public void LobbyRulesLeavingTeamsAndReadiness(string script, string expected, string expectedToo)
    {
        // In each case the readiness rules must hold the lobby, so neither a countdown nor the
        // game scene may ever appear.
        var (code, output) = HostRun.Run(QuickRoom(4) + script, "--clients", "4");
        Assert.Equal(0, code);
        Assert.Contains(expected, output);
        Assert.Contains(expectedToo, output);
        Assert.DoesNotContain("CountdownText", output);
        Assert.DoesNotContain("VersusOnlineGame", output);
    }

    [Theory]
    // Two take Quick Match at once: the second joins before the first has published a team.
    [InlineData("@1 click QuickMatchButton\n@2 click QuickMatchButton\nwait 0.3\n@1 show\n", "[1]   Row2Name: Player ")]
    // One goes back while searching and searches again: teams arrive before the local player joins.
    [InlineData("@1 click QuickMatchButton\n@1 click LobbyPage/BackButton\nwait 0.2\n@1 click QuickMatchButton\nwait 0.2\n@2 click QuickMatchButton\nwait 0.3\n@2 show\n",
        "[2]   Row1Name: Player ")]
    public void QuickMatchTakenAtOnceOrSearchedAgainSetsUpTheLobby(string script, string expected)
    {
        // Both orders expose lobby code to teams and players arriving in an unusual order. Any
        // exception logged by either client fails the case.
        var (code, output) = HostRun.Run(Online(2) + script, "--clients", "2");
        Assert.Equal(0, code);
        Assert.Contains(expected, output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void CountdownCancelledThenReadiedAgainCountsFromTheNewStart()
    {
        // Readiness is cancelled 2 s into the countdown and restored 15 s later. Half a second
        // after that, client 1 must still read 15', so the countdown restarted from its full
        // length instead of resuming.
        var (code, output) = HostRun.Run(QuickRoom(4) + Ready(4) + "wait 2\n@3 toggle ReadyToggle off\nwait 15\n@3 toggle ReadyToggle on\nwait 0.5\n@1 show\n", "--clients", "4");
        Assert.Equal(0, code);
        Assert.Contains("[1]   scene: OnlineMenu", output);
        Assert.Contains("[1]   CountdownText: 15'", output);
    }

    [Theory]
    [InlineData(false, "32765. Message: Game full")]
    [InlineData(true, "32764. Message: Game closed")]
    public void JoiningAFullOrStartedMatchFails(bool started, string failure)
    {
        // Clients 2 to 4 fill the private room. In the started case the four also ready up and
        // wait out the 15 s countdown. Client 5's join then fails, with "Game full" or "Game
        // closed".
        string output = WithCode(Online(5) + "@1 click PrivateMatchButton\nwait 0.2\n@1 show\n", room =>
            Join(2, room) + Join(3, room) + Join(4, room) + (started ? Ready(4) + "wait 16\n" : "") + Join(5, room) + "@5 show\n",
            "--clients", "5");
        Assert.Contains("[5] Failed to join room. Code: " + failure, output);
        Assert.Contains("[5]   ContentText: Failed to joining match", output);
    }
}
