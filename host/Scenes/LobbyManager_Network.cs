public static partial class Scenes
{
    /// <summary>
    /// The room-list lobby: LobbyManager_Network on the shared lobby canvas, with the RoomItem and
    /// PlayerItem prefabs; Play loads gameScene. Reached connected, from its ConnectToServer scene.
    /// </summary>
    public static void LobbyManager_Network(string gameScene)
    {
        UnityEngine.GameObject canvas = NetworkLobbyCanvas("PlayButton");
        LobbyManager_Network manager = UI.Fill(UI.Add<LobbyManager_Network>("LobbyManager_Network"), canvas);
        manager.GameSceneName = gameScene;
        manager.RoomItemPrefab = Prefabs.RoomItemPrefab;
        manager.playerItemPrefab = Prefabs.PlayerItemPrefab;
        manager.playerItemParent = UI.Find(canvas.transform, "PlayersPanel").transform;
        OnClick(canvas, "CreateButton", manager.OnClickCreate);
        OnClick(canvas, "RandomButton", manager.OnClickRandom);
        OnClick(canvas, "PlayButton", manager.OnClickPlayButton);
        OnClick(canvas, "LeaveButton", manager.OnClickLeaveRoom);
    }
}
