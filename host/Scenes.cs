/*
 * Registers the game's scene builders with EngineHost under their scene names, in build order.
 * Program.Main calls Register before EngineHost.LoadScene, so the first scene is loaded by one of
 * these names.
 */
using UnityEngine;

/// <summary>
/// Builds the game's scenes in code, registered in build order.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Each entry pairs a name with a builder; the lambdas fix a target scene name, so one builder
    /// serves several entries.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("VersusOfflineLobby", VersusOfflineLobby);
        EngineHost.RegisterScene("OnlineMenu", OnlineMenu);
        EngineHost.RegisterScene("VersusOfflineGame", VersusOfflineGame);
        EngineHost.RegisterScene("VersusOnlineGame", VersusOnlineGame);
        EngineHost.RegisterScene("MatchResults", MatchResults);
        EngineHost.RegisterScene("LoadingScreen", LoadingScreen);
        // The network prototype scenes follow here; Game_Network first (Scenes.GameNetworkIndex).
        EngineHost.RegisterScene("Game_Network", Game_Network);
        // Each Connect_ entry reuses the one connect screen, given the scene it loads once
        // connected.
        EngineHost.RegisterScene("ConnectToServer", () => ConnectToServer("LobbyManager_Network"));
        EngineHost.RegisterScene("LobbyManager_Network", () => LobbyManager_Network("VersusGame_Network"));
        EngineHost.RegisterScene("VersusGame_Network", VersusGame_Network);
        EngineHost.RegisterScene("Connect_RoomManager", () => ConnectToServer("RoomManager_Network"));
        EngineHost.RegisterScene("RoomManager_Network", RoomManager_Network);
        EngineHost.RegisterScene("Connect_PhotonRoomCMM", () => ConnectToServer("PhotonRoomCMM"));
        EngineHost.RegisterScene("PhotonRoomCMM", PhotonRoomCMM);
        EngineHost.RegisterScene("Connect_PhotonRoom", () => ConnectToServer("PhotonRoom"));
        EngineHost.RegisterScene("PhotonRoom", PhotonRoom);
        EngineHost.RegisterScene("CharacterSandbox", CharacterSandbox);
        EngineHost.RegisterScene("Connect_LockStep", () => ConnectToServer("LockStepLobby"));
        // LockStepLobby reuses the room-list lobby, but its Play button loads LockStep instead of
        // VersusGame_Network.
        EngineHost.RegisterScene("LockStepLobby", () => LobbyManager_Network("LockStep"));
        EngineHost.RegisterScene("LockStep", LockStep);
    }
}
