using UnityEngine;

/// <summary>
/// Builds the game's scenes in code, registered in build order.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("VersusOfflineLobby", VersusOfflineLobby);
        EngineHost.RegisterScene("OnlineMenu", OnlineMenu);
        EngineHost.RegisterScene("VersusOfflineGame", VersusOfflineGame);
        EngineHost.RegisterScene("VersusOnlineGame", VersusOnlineGame);
        EngineHost.RegisterScene("MatchResults", MatchResults);
        EngineHost.RegisterScene("LoadingScreen", LoadingScreen);
        // The network prototype scenes follow here.
    }

    public static void MainMenu()
    {
    }

    public static void VersusOfflineLobby()
    {
    }

    public static void OnlineMenu()
    {
    }

    public static void VersusOfflineGame()
    {
    }

    public static void VersusOnlineGame()
    {
    }

    public static void MatchResults()
    {
    }

    public static void LoadingScreen()
    {
    }
}
