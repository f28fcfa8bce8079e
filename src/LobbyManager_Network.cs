using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;

/// <summary>
/// Lobby and room screen driver: lists open rooms, shows players inside the current room and lets
/// the master client start the match once the room is full.
/// </summary>
public class LobbyManager_Network : MonoBehaviourPunCallbacks
{
    public List<RoomInfo> RoomListing;
    public InputField RoomInputField;

    public GameObject LobbyPanel;
    public GameObject RoomPanel;
    public Text RoomName;
    private float _nextUpdateTime;
    private Dictionary<string, RoomInfo> _cachedRoomList = new Dictionary<string, RoomInfo>();
    private bool _roomListPending;

    public RoomItem RoomItemPrefab;
    List<RoomItem> _roomItemsList = new List<RoomItem>();
    public Transform ContentObject;

    //set timer
    public float TimeBetweenUpdates = 1.5f;


    //How many player in room
    public int MaxPlayerPerRoom = 2;

    //What scene is the gameplay
    public string GameSceneName = "VersusGame_Network";

    public List<PlayerItem> PlayerItemsList = new List<PlayerItem>();

    public PlayerItem playerItemPrefab;
    public Transform playerItemParent;

    public GameObject PlayButton;

    #region Unity Methods
    void Awake()
    {
    }
    void Start()
    {
        RoomListing = new List<RoomInfo>();
        JoinLobby();
        PhotonNetwork.NickName = "Player " + Random.Range(0, 300);
    }

    void Update()
    {

        // Evaluated every frame, so the play button follows master-client handover and players
        // leaving without any callback.
        if (PhotonNetwork.IsMasterClient && PhotonNetwork.CurrentRoom.PlayerCount == MaxPlayerPerRoom)
        {
            PlayButton.SetActive(true);
        }
        else
        {
            PlayButton.SetActive(false);
        }

        // A room list update held back by the throttle is shown once the throttle allows.
        if (_roomListPending && Time.time >= _nextUpdateTime)
        {
            OnRoomListUpdate(new List<RoomInfo>());
        }
    }
    #endregion

    #region Photon Callbacks
    /// <summary>
    /// Joining the lobby here is what makes Photon send room list updates; the nickname gets a
    /// number from 0 to 299, so two players can share one.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        JoinLobby();
        UpdatePlayerList();

        PhotonNetwork.NickName = "Player " + Random.Range(0, 300);
    }
    public override void OnJoinedLobby()
    {
        Debug.Log("Player has joined into the Lobby");
        _cachedRoomList.Clear();
    }
    public override void OnJoinedRoom()
    {

        Debug.Log("Player has joined into the Room : " + PhotonNetwork.CurrentRoom.Name);

        LobbyPanel.SetActive(false);
        RoomPanel.SetActive(true);

        //Text displayed on the UI. Show what room the use is in.
        RoomName.text = "Room Name: " + PhotonNetwork.CurrentRoom.Name;

        UpdatePlayerList();

    }

    /// <summary>
    /// Falls back to creating a room under a random name from "Room 0" to "Room 3999".
    /// </summary>
    public override void OnJoinRandomFailed(short returnCode, string message)
    {

        Debug.Log("Failed to join a random room. There must be no open game avaiable");

        //if we cannot find a room to join, then we create a new one

        string randomRoomName = "Room " + Random.Range(0, 4000);
        CreateRoom(randomRoomName);

    }
    /// <summary>
    /// Retries with another random name, for example when the chosen name is already taken; each
    /// failure triggers another attempt.
    /// </summary>
    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        string randomRoomName = "Room " + Random.Range(0, 4000);
        CreateRoom(randomRoomName);
    }
    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        UpdatePlayerList();
    }
    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        UpdatePlayerList();
    }
    public override void OnCreatedRoom()
    {
        Debug.Log("Created Room: " + PhotonNetwork.CurrentRoom.Name);
    }
    public override void OnLeftRoom()
    {
        RoomPanel.SetActive(false);
        LobbyPanel.SetActive(true);
    }
    /// <summary>
    /// Each update carries only the changed rooms, so they are kept by name (removed ones dropped)
    /// and the list is shown from them. Throttled: an update that arrives within
    /// TimeBetweenUpdates seconds of the last refresh is shown when that time is up.
    /// </summary>
    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        base.OnRoomListUpdate(roomList);

        foreach (RoomInfo room in roomList)
        {
            if (room.RemovedFromList)
            {
                _cachedRoomList.Remove(room.Name);
            }
            else
            {
                _cachedRoomList[room.Name] = room;
            }
        }

        //if update and time for next update has been changed

        _roomListPending = Time.time < _nextUpdateTime;
        if (Time.time >= _nextUpdateTime)
        {
            Debug.Log("Update Room List");
            UpdateRoomList(new List<RoomInfo>(_cachedRoomList.Values));
            _nextUpdateTime = Time.time + TimeBetweenUpdates;
        }
    }


    #endregion

    #region UI Callback Methods
    public void OnClickCreate()
    {
        if (RoomInputField.text.Length > 0)
        {
            CreateRoom(RoomInputField.text);
        }
    }
    public void OnClickRandom()
    {
        PhotonNetwork.JoinRandomRoom();
    }
    public void OnClickLeaveRoom()
    {
        PhotonNetwork.LeaveRoom(true);

    }

    /// <summary>
    /// LoadLevel on the master client is what other clients follow into the game scene when scene
    /// sync is on.
    /// </summary>
    public void OnClickPlayButton()
    {
        PhotonNetwork.LoadLevel(GameSceneName);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Guarded so a second JoinLobby call is not sent while already in the lobby.
    /// </summary>
    private void JoinLobby()
    {
        if (!PhotonNetwork.InLobby)
        {
            PhotonNetwork.JoinLobby();
        }
    }

    public void JoinRoom(string roomName)
    {
        PhotonNetwork.JoinRoom(roomName);
    }

    public void CreateRoom(string roomName)
    {
        // BroadcastPropsChangeToAll lets every client receive custom property changes, which the
        // avatar selection relies on.
        RoomOptions roomOptions = new RoomOptions { IsVisible = true, IsOpen = true, MaxPlayers = (byte)MaxPlayerPerRoom, BroadcastPropsChangeToAll = true };
        PhotonNetwork.CreateRoom(roomName, roomOptions);
    }

    private void RemoveRoomList()
    {
        for (int index = ContentObject.childCount - 1; index >= 0; index--)
        {
            Destroy(ContentObject.GetChild(index).gameObject);
        }

    }

    //Code meet erizn RoomList te updaten.
    private void UpdateRoomList(List<RoomInfo> roomInfoList)
    {


        //Destroy everything to display the RoomList
        foreach (RoomItem item in _roomItemsList)
        {
            Destroy(item.gameObject);
        }
        _roomItemsList.Clear();
        RoomListing.Clear();

        foreach (RoomInfo room in roomInfoList)
        {

            if (room.IsOpen && room.IsVisible)
            {
                // RoomListing holds the rooms shown.
                RoomListing.Add(room);
                RoomItem newRoom = Instantiate(RoomItemPrefab, ContentObject);

                Debug.Log("Listing Room: " + room.Name + " with size : " + room.MaxPlayers);
                newRoom.SetRoomSize(room.MaxPlayers);

                newRoom.SetRoomName(room.Name);

                _roomItemsList.Add(newRoom);

            }//End if room is not open or visible
        }//end foreach
    }

    private static System.Predicate<RoomInfo> ByName(string name)
    {
        return delegate (RoomInfo room)
        {
            return room.Name == name;
        };
    }

    /// <summary>
    /// Rebuilds one PlayerItem per player in the room; outside a room it only clears the list.
    /// </summary>
    private void UpdatePlayerList()
    {
        //after update, destory item to display new set of item
        foreach (PlayerItem item in PlayerItemsList)
        {
            Destroy(item.gameObject);
        }
        PlayerItemsList.Clear();

        if (PhotonNetwork.CurrentRoom == null)
        {
            return;
        }
        //Display Room List to check
        foreach (KeyValuePair<int, Player> playerInfo in PhotonNetwork.CurrentRoom.Players)
        {
            PlayerItem newPlayerItem = Instantiate(playerItemPrefab, playerItemParent);
            newPlayerItem.SetPlayerInfo(playerInfo.Value);

            PlayerItemsList.Add(newPlayerItem);
        }
    }


    #endregion
}
