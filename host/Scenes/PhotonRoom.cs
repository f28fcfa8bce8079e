using Photon.Pun;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Build index of Game_Network, the first network prototype scene: MultiplayerSettings'
    /// multiplayerScene.
    /// </summary>
    public const int GameNetworkIndex = 7;

    /// <summary>
    /// PhotonLobbyCMM and the delayed-start PhotonRoom for three players, counting from 10 s.
    /// The room driver shares its object (kept across loads by the MultiplayerSettings singleton)
    /// with its PhotonView and the settings.
    /// </summary>
    public static void PhotonRoom()
    {
        GameObject canvas = NetworkLobbyCanvas("StartButton");
        PhotonRoom room = RoomController<PhotonRoom>(canvas, 3);
        room.LobbyGO = UI.Find(canvas.transform, "LobbyPanel");
        room.RoomGO = UI.Find(canvas.transform, "RoomPanel");
        room.StartingTime = 10f;
        room.PlayerListingPrefab = Prefabs.PlayerListing;
        OnClick(canvas, "StartButton", room.StartGame);
    }

    /// <summary>
    /// PhotonLobbyCMM and PhotonRoomCMM for two players.
    /// </summary>
    public static void PhotonRoomCMM()
    {
        GameObject canvas = NetworkLobbyCanvas("StartButton");
        PhotonRoomCMM room = RoomController<PhotonRoomCMM>(canvas, 2);
        room.PlayerListingPrefab = Prefabs.PlayerListing;
        OnClick(canvas, "StartButton", room.StartGame);
        OnClick(canvas, "LeaveButton", room.OnClickLeaveRoom);
    }

    private static T RoomController<T>(GameObject canvas, int maxPlayers) where T : MonoBehaviourPunCallbacks
    {
        Prefabs.RegisterPhotonPrefabs();
        PhotonLobbyCMM(canvas, maxPlayers);
        GameObject controller = UI.Object("RoomController", null, typeof(PhotonView));
        MultiplayerSettings settings = controller.AddComponent<MultiplayerSettings>();
        settings.maxPlayers = maxPlayers;
        settings.multiplayerScene = GameNetworkIndex;
        return UI.Fill(controller.AddComponent<T>(), canvas);
    }
}
