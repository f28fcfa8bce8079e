using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;

/// <summary>
/// Button for one listed room; clicking joins the room by the name it displays.
/// </summary>
public class RoomItem : MonoBehaviour
{
    public Text RoomNameText;
    public Text RoomSizeText;

    LobbyManager_Network Manager;

    void Start()
    {
        Manager = FindObjectOfType<LobbyManager_Network>();
    }

    public void SetRoomName(string roomName)
    {
        RoomNameText.text = roomName;
    }
    public void SetRoomSize(int roomSize)
    {
        RoomSizeText.text = roomSize.ToString();
    }

    /// <summary>
    /// Manager is only found in Start, so this requires Start to have run; scenes without a
    /// LobbyManager_Network join through PhotonLobbyCMM.
    /// </summary>
    public void OnClickItem()
    {
        if (Manager)
        {
            Manager.JoinRoom(RoomNameText.text);
        }
        else
        {
            PhotonLobbyCMM.PhotonLobby.JoinRoom(RoomNameText.text);
        }
    }
}
