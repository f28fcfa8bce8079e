using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The network prototypes, each started in its own scene with several clients: the room-list
/// lobby, the room managers, the delayed-start room and team spawning.
/// </summary>
public class PrototypeTests
{
    /// <summary>Clients 1..n click Connect; their lobby scene loads.</summary>
    private static string Connect(int n)
    {
        return string.Concat(Enumerable.Range(1, n).Select(k => $"@{k} click ConnectButton\n")) + "wait 0.3\n";
    }

    /// <summary>Clients in turn take Random: the first makes a room, the others join it.</summary>
    private static string Random(params int[] clients)
    {
        return string.Concat(clients.Select(k => $"@{k} click RandomButton\nwait 0.3\n"));
    }

    private static string Run(string script, int clients, string scene, params string[] args)
    {
        var (code, output) = HostRun.Run(script, new[] { "--clients", clients.ToString(), "--scene", scene }.Concat(args).ToArray());
        Assert.Equal(0, code);
        return output;
    }

    /// <summary>The blocks `show` printed for client k, in order.</summary>
    private static List<string> Shows(string output, int k)
    {
        var shows = new List<string> { "" };
        foreach (string line in output.Split('\n').Where(line => line.StartsWith($"[{k}]   ")))
        {
            shows[shows.Count - 1] += line + "\n";
            if (line.Contains("  selected: "))
            {
                shows.Add("");
            }
        }
        return shows;
    }

    private static int Count(string text, string pattern)
    {
        return Regex.Matches(text, pattern).Count;
    }

    [Fact]
    public void ConnectToServerShowsConnectingThenLoadsItsLobbyScene()
    {
        string output = Run("@1 click ConnectButton\n@2 click ConnectButton\n@2 show\nwait 0.2\n@1 show\n", 2, "ConnectToServer");
        Assert.Contains("[2]   ButtonText: Connecting...", output);
        Assert.Contains("[1] Player has connected to the Photon Master Server", output);
        Assert.Contains("[1]   scene: LobbyManager_Network", output);
        Assert.Contains("[2] Player has joined into the Lobby", output);
    }

    [Fact]
    public void LobbyManagerListsRoomsJoinsOneAndStartsTheGameForEveryone()
    {
        string output = Run(Connect(2) + "wait 1.5\ntype RoomInputField MyRoom\nclick CreateButton\nwait 0.3\n@2 show\n@2 click RoomItem(Clone)\nwait 0.3\n"
            + "show\nclick PlayButton\nwait 0.5\n@2 show\n", 2, "ConnectToServer");
        Assert.Contains("[2]   RoomNameText: MyRoom", output);
        Assert.Contains("[2]   RoomSizeText: 2", output);
        Assert.Contains("[2] Player has joined into the Room : MyRoom", output);
        Assert.Contains("[1]   RoomName: Room Name: MyRoom", Shows(output, 1)[0]);
        Assert.Equal(2, Count(Shows(output, 1)[0], "PlayerName:"));
        Assert.Contains("[2]   scene: VersusGame_Network", output);
    }

    [Fact]
    public void FighterSpawnerSpawnsTheAvatarEachPlayerChose()
    {
        // Client 1's left arrow wraps from the first avatar to the last (Aetna); client 2 goes
        // two to the right (Luna).
        string output = Run(Connect(2) + Random(1, 2) + "@1 click LeftArrowButton\n@2 click RightArrowButton\n@2 click RightArrowButton\nwait 0.3\n"
            + "click PlayButton\nwait 0.5\nshow\n@2 show\n", 2, "ConnectToServer");
        Assert.Matches(@"(?m)^\[1\] 3$", output);
        Assert.Matches(@"(?m)^\[2\] 2$", output);
        Assert.Matches(@"\[1\]   Luna\(Clone\): \(-?3\.00, 0\.00, 0\.00\)", output);
        Assert.Matches(@"\[2\]   Aetna\(Clone\): \(-?3\.00, 0\.00, 0\.00\)", output);
        Assert.Matches(@"\[1\]   [01]: \(-?3\.00, 0\.00, 0\.00\)", output);
    }

    [Fact]
    public void RoomManagerFollowsJoinsAndLeavesAndOffersPlayWhenFull()
    {
        string output = Run(Connect(4) + Random(1, 2, 3) + "click PlayButton\n" + Random(4) + "show\n@4 click LeaveButton\nwait 0.3\nshow\n@4 show\n"
            + Random(4) + "click PlayButton\nwait 0.5\n@4 show\n", 4, "Connect_RoomManager");
        List<string> shows = Shows(output, 1);
        Assert.Matches(@"\[1\]   RoomName: Room Name: Room \d+", shows[0]);
        Assert.Equal(4, Count(shows[0], "PlayerName:"));
        Assert.Equal(3, Count(shows[1], "PlayerName:"));
        Assert.DoesNotContain("RoomName:", Shows(output, 4)[0]);
        Assert.Equal(1, Count(output, "click: nothing to click at PlayButton"));
        Assert.Contains("[4]   scene: VersusGame_Network", output);
    }

    /// <summary>
    /// Both lobbies' room lists, as Photon updates them with only the changed rooms: Beta, made
    /// while the list waits out its refresh time, shows once that is up; when Alpha's last player
    /// leaves, Alpha goes and Beta stays, also on the leaver's list.
    /// </summary>
    [Theory]
    [InlineData("ConnectToServer")]
    [InlineData("Connect_PhotonRoomCMM")]
    public void RoomListsKeepEveryRoomThroughThrottledAndPartialUpdates(string scene)
    {
        string output = Run(Connect(3) + "wait 1.5\ntype RoomInputField Alpha\nclick CreateButton\nwait 0.3\n@2 type RoomInputField Beta\n@2 click CreateButton\nwait 2\n"
            + "@3 show\nclick LeaveButton\nwait 2\n@3 show\nshow\n", 3, scene);
        List<string> shows = Shows(output, 3);
        Assert.Contains("RoomNameText: Alpha", shows[0]);
        Assert.Contains("RoomNameText: Beta", shows[0]);
        Assert.DoesNotContain("RoomNameText: Alpha", shows[1]);
        Assert.Contains("RoomNameText: Beta", shows[1]);
        Assert.Contains("RoomNameText: Beta", Shows(output, 1)[0]);
    }

    [Fact]
    public void PhotonRoomCMMStartsTheGameAndCreatesEveryPlayerOnceAllHaveLoaded()
    {
        string output = Run(Connect(2) + "wait 1.5\ntype RoomInputField Arena\nclick CreateButton\nwait 0.3\n@2 click RoomItem(Clone)\nwait 0.3\n"
            + "click StartButton\nwait 1\n@2 show\n", 2, "Connect_PhotonRoomCMM");
        Assert.Contains("[2] Current Scene - Status: Connected", output);
        Assert.Contains("[2] Player has joined into the Main Lobby", output);
        Assert.Contains("[1] Start Button Active", output);
        Assert.Equal(2, Count(output, @"\[1\] RPC_LoadedGameScene"));
        Assert.Contains("[2] RPC_GetTeam", output);
        Assert.Contains("[2]   scene: Game_Network", output);
        Assert.Equal(2, Count(output, @"\[2\]   FighterPlayerAvatar\(Clone\)"));
    }

    [Fact]
    public void PhotonRoomCountsDownFromStartingTimeOnceTwoAreIn()
    {
        string output = Run(Connect(2) + Random(1, 2) + "wait 9\n@2 show\nwait 1.5\n@2 show\n", 2, "Connect_PhotonRoom");
        List<string> shows = Shows(output, 2);
        Assert.Contains("scene: PhotonRoom", shows[0]);
        Assert.Contains("scene: Game_Network", shows[1]);
        Assert.Equal(2, Count(shows[1], "FighterPlayerAvatar"));
    }

    [Fact]
    public void PhotonPlayersGetAlternateTeamsAndSpawnAtTheirTeamsPoints()
    {
        // A full room of three counts down from 5 s; teams go 1, 2, 1 (team 1 at x = -5).
        string output = Run(Connect(3) + Random(1, 2, 3) + "wait 4.5\n@3 show\nwait 1\n@3 show\n", 3, "Connect_PhotonRoom");
        List<string> shows = Shows(output, 3);
        Assert.Contains("scene: PhotonRoom", shows[0]);
        Assert.Equal(2, Count(shows[1], @"FighterPlayerAvatar\(Clone\): \(-5\.00"));
        Assert.Equal(1, Count(shows[1], @"FighterPlayerAvatar\(Clone\): \(5\.00"));
    }

    [Fact]
    public void LobbyManagerRulesEmptyCreateRandomPlayAndLeave()
    {
        // An empty name creates nothing; Random creates "Room N", then joins it; only the master
        // of a full room may Play; Leave goes back to the lobby, which is joined again, and both
        // rows show the players' names once client 2 joins again.
        string output = Run(Connect(2) + "click CreateButton\nwait 0.3\n" + Random(1, 2) + "@2 click PlayButton\n@2 click LeaveButton\nwait 0.3\n@2 show\n"
            + Random(2) + "show\n", 2, "ConnectToServer");
        Assert.Equal(1, Count(output, @"\[1\] Created Room: Room \d+\n"));
        Assert.Contains("[1] Failed to join a random room", output);
        Assert.Matches(@"\[2\] Player has joined into the Room : Room \d+", output);
        Assert.DoesNotContain("[2] Created Room", output);
        Assert.Contains("click: nothing to click at PlayButton", output);
        Assert.DoesNotContain("RoomName:", Shows(output, 2)[0]);
        Assert.Equal(2, Count(output, @"\[2\] Player has joined into the Lobby"));
        Assert.Equal(2, Count(Shows(output, 1)[0], @"PlayerName: Player \d+\n"));
    }

    [Fact]
    public void PhotonRoomCMMRulesTakenNameFullRoomClosesAndOnlyMasterStarts()
    {
        // Client 3's taken name falls back to "Room N"; client 2 fills Arena, which closes; once
        // it has left, back in the lobby, Arena opens again without its start button, and
        // clients 4 and 2 fill the two rooms, each showing its players' names.
        string output = Run(Connect(4) + "type RoomInputField Arena\nclick CreateButton\nwait 0.3\n@3 type RoomInputField Arena\n@3 click CreateButton\nwait 0.3\n"
            + Random(2) + "@2 click StartButton\n@2 click LeaveButton\nwait 0.3\ninspect StartButton\n" + Random(4, 2) + "show\n", 4, "Connect_PhotonRoomCMM");
        Assert.Contains("[1] Created Room: Arena", output);
        Assert.Matches(@"\[3\] Created Room: Room \d+", output);
        Assert.Contains("click: nothing to click at StartButton", output);
        Assert.Contains("inspect: no active object StartButton", output);
        Assert.Equal(2, Count(output, @"\[1\] Start Button Active"));
        Assert.Contains("[3] Start Button Active", output);
        Assert.Equal(2, Count(Shows(output, 1)[0], @"PlayerName: Player \d+\n"));
    }

    [Fact]
    public void PhotonRoomRulesALonePlayerWaitsAndTheMasterCanStartAtOnce()
    {
        string output = Run(Connect(2) + Random(1) + "wait 11\nshow\n" + Random(2) + "@2 click StartButton\nclick StartButton\nwait 0.5\n@2 show\n",
            2, "Connect_PhotonRoom");
        Assert.Contains("scene: PhotonRoom", Shows(output, 1)[0]);
        Assert.Contains("click: nothing to click at StartButton", output);
        Assert.Contains("[2]   scene: Game_Network", output);
    }
}
