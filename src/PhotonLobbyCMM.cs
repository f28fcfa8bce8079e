using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.UI;

/// <summary>
/// Lobby variant that joins the lobby on Awake when already connected and keeps a throttled room
/// list.
/// </summary>
public class PhotonLobbyCMM : Singleton_Network<PhotonLobbyCMM>
{
    public static PhotonLobbyCMM PhotonLobby;

    public List<RoomInfo> RoomListing;
    public InputField RoomInputField;

    public GameObject LobbyPanel;


    public Transform ContentObject;
    List<RoomItem> _roomItemsList = new List<RoomItem>();

    public GameObject RoomPanel;
    private float _nextUpdateTime;
    private Dictionary<string, RoomInfo> _cachedRoomList = new Dictionary<string, RoomInfo>();
    private bool _roomListPending;

    public float TimeBetweenUpdates = 1.5f;
    public int MaxPlayerPerRoom = 2;

    public RoomItem RoomItemPrefab;

    void Awake()
    {

        PhotonLobby = Instance;
        if (PhotonNetwork.IsConnected)
        {
            Debug.Log("Current Scene - Status: Connected");
            JoinLobby();
            PhotonNetwork.NickName = "Player " + Random.Range(0, 1000);
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        RoomListing = new List<RoomInfo>();
    }

    void Update()
    {
        // A room list update held back by the throttle is shown once the throttle allows, in the
        // lobby.
        if (_roomListPending && PhotonNetwork.InLobby && Time.time >= _nextUpdateTime)
        {
            OnRoomListUpdate(new List<RoomInfo>());
        }
    }

    //Photon callback
    public override void OnConnectedToMaster()
    {
        // Back on the master server after leaving a room: rejoining the lobby brings the room list
        // again. Nickname number is from 0 to 999, so names can repeat.
        JoinLobby();
        PhotonNetwork.NickName = "Player " + Random.Range(0, 1000); ;
    }


    public override void OnJoinedLobby()
    {
        Debug.Log("Player has joined into the Main Lobby");
        _cachedRoomList.Clear();
    }

    /// <summary>
    /// Creates a room named "Room 0" to "Room 3999" when no open room can be joined.
    /// </summary>
    public override void OnJoinRandomFailed(short returnCode, string message)
    {

        Debug.Log("Failed to join a random room. There must be no open game avaiable");

        //if we cannot find a room to join, then we create a new one

        string randomRoomName = "Room " + Random.Range(0, 4000);
        CreateRoom(randomRoomName);

    }
    /// <summary>
    /// Retries with a new random name after every failure.
    /// </summary>
    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        string randomRoomName = "Room " + Random.Range(0, 4000);
        CreateRoom(randomRoomName);

    }


    public override void OnCreatedRoom()
    {
        Debug.Log("Created Room: " + PhotonNetwork.CurrentRoom.Name);
    }


    //UI Callbacks
    /// <summary>
    /// Each update carries only the changed rooms, so they are kept by name (removed ones dropped)
    /// and the list is shown from them; an update within TimeBetweenUpdates seconds of the last
    /// refresh is shown when that time is up.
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

    //private functions

    private void JoinLobby()
    {

        if (!PhotonNetwork.InLobby)
        {

            Debug.Log("Joined into the Lobby");

        }

        // Called whether or not the client is already in the lobby; the check above only logs.
        PhotonNetwork.JoinLobby();
    }

    public void JoinRoom(string roomName)
    {
        PhotonNetwork.JoinRoom(roomName);
    }


    //Room Generation
    public void CreateRoom(string roomName)
    {
        // Property changes are broadcast to all players in the room.
        RoomOptions roomOptions = new RoomOptions { IsVisible = true, IsOpen = true, MaxPlayers = (byte)MaxPlayerPerRoom, BroadcastPropsChangeToAll = true };
        PhotonNetwork.CreateRoom(roomName, roomOptions);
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

    private void RemoveRoomList()
    {
        for (int index = ContentObject.childCount - 1; index >= 0; index--)
        {
            Destroy(ContentObject.GetChild(index).gameObject);
        }

    }

}
