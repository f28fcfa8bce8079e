using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// A connect screen: the Connect button with its text; once connected it loads lobbyScene.
    /// One is registered for each network prototype lobby.
    /// </summary>
    public static void ConnectToServer(string lobbyScene)
    {
        Button button = UI.Button("ConnectButton", UI.Object("Canvas"));
        ConnectToServer connect = UI.Add<ConnectToServer>("ConnectToServer");
        connect.LobbyScene = lobbyScene;
        connect.ButtonText = UI.Text("ButtonText", button.gameObject, "Connect");
        button.onClick.AddListener(connect.OnClickConnect);
    }

    /// <summary>
    /// The canvas the network lobbies share: a LobbyPanel (RoomInputField, CreateButton,
    /// RandomButton and the room list ContentObject) and a hidden RoomPanel (RoomName, PlayersPanel,
    /// a hidden play button of that name and LeaveButton).
    /// </summary>
    private static GameObject NetworkLobbyCanvas(string playButton)
    {
        GameObject canvas = UI.Object("Canvas");
        GameObject lobby = UI.Object("LobbyPanel", canvas);
        UI.Add<InputField>("RoomInputField", lobby);
        UI.Button("CreateButton", lobby);
        UI.Button("RandomButton", lobby);
        UI.Object("ContentObject", lobby);
        GameObject room = UI.Object("RoomPanel", canvas);
        UI.Text("RoomName", room);
        UI.Object("PlayersPanel", room);
        UI.Button(playButton, room).gameObject.SetActive(false);
        UI.Button("LeaveButton", room);
        room.SetActive(false);
        return canvas;
    }

    /// <summary>
    /// PhotonLobbyCMM on the canvas's lobby panel, rooms made for maxPlayers.
    /// </summary>
    private static PhotonLobbyCMM PhotonLobbyCMM(GameObject canvas, int maxPlayers)
    {
        PhotonLobbyCMM lobby = UI.Fill(UI.Add<PhotonLobbyCMM>("PhotonLobbyCMM"), canvas);
        lobby.MaxPlayerPerRoom = maxPlayers;
        lobby.RoomItemPrefab = Prefabs.RoomItemPrefab;
        OnClick(canvas, "CreateButton", lobby.OnClickCreate);
        OnClick(canvas, "RandomButton", lobby.OnClickRandom);
        return lobby;
    }

    private static void OnClick(GameObject root, string button, UnityAction call)
    {
        UI.Find(root.transform, button).GetComponent<Button>().onClick.AddListener(call);
    }
}
