public static partial class Scenes
{
    /// <summary>
    /// RoomManager_Network with its room panel; PhotonLobbyCMM on the lobby panel makes and joins
    /// the rooms, sized for the manager's MaxPlayerPerRoom.
    /// </summary>
    public static void RoomManager_Network()
    {
        UnityEngine.GameObject canvas = NetworkLobbyCanvas("PlayButton");
        RoomManager_Network manager = UI.Fill(UI.Add<RoomManager_Network>("RoomManager_Network"), canvas);
        manager.playerItemPrefab = Prefabs.PlayerItemPrefab;
        manager.playerItemParent = UI.Find(canvas.transform, "PlayersPanel").transform;
        PhotonLobbyCMM(canvas, manager.MaxPlayerPerRoom);
        OnClick(canvas, "PlayButton", manager.OnClickPlayButton);
        OnClick(canvas, "LeaveButton", manager.OnClickLeaveRoom);
    }
}
