/*
 * Runs the pre-game room without a countdown. Joining swaps the lobby panel for the room panel and
 * fills a nickname list, rebuilt on each join or leave. The count comes from the player list on
 * join, then is counted up and down. At MultiplayerSettings.maxPlayers the master closes the room
 * and, after a join, shows the start button. A leave hides the button, and before the game loads
 * the master reopens the room. StartGame makes the master load the game scene. Each client reports
 * by RPC, and once all have, every client spawns its own player.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PhotonRoomCMM : Singleton_Network<PhotonRoomCMM>
{
    //CMM
    public int MaxPlayer = 2;


    //Photon

    public bool IsGameLoaded;
    public int CurrentScene;


    //Photon Room
    public static PhotonRoomCMM Room;
    private PhotonView _photonView;
    private Player[] _photonPlayers;
    public int playersInRoom;
    public int myNumberInRoom;
    public int playerInGame;

    public GameObject LobbyPanel;
    public GameObject RoomPanel;
    public Transform PlayersPanel;
    public GameObject PlayerListingPrefab;
    public GameObject StartButton;

    void Awake()
    {
        // Cached for the RPCs sent from this object.
        _photonView = GetComponent<PhotonView>();

        Room = Instance;

    }

    // Start is called before the first frame update
    void Start()
    {
    }

    //Photon Callbacks
    public override void OnEnable()
    {
        base.OnEnable();

        PhotonNetwork.AddCallbackTarget(this);
        SceneManager.sceneLoaded += OnSceneFinishedLoading;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        PhotonNetwork.RemoveCallbackTarget(this);
        SceneManager.sceneLoaded -= OnSceneFinishedLoading;
    }

    private void TogglePanel(bool switchPanel)
    {
        // true shows the room and hides the lobby; false does the reverse.
        LobbyPanel.SetActive(!switchPanel);
        RoomPanel.SetActive(switchPanel);
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();

        Debug.Log("Player - " + PhotonNetwork.LocalPlayer.NickName + " joined into the Room");

        TogglePanel(true);

        ClearPlayerListings();

        ListPlayers();


        _photonPlayers = PhotonNetwork.PlayerList;
        playersInRoom = _photonPlayers.Length;
        // For example, joining a room that already holds one player gives 2.
        myNumberInRoom = playersInRoom;

        // The start button is turned on only in OnPlayerEnteredRoom, not here.
        if (playersInRoom == MultiplayerSettings.multiplayerSettings.maxPlayers)
        {
            if (!PhotonNetwork.IsMasterClient)
            {
                return;
            }
            PhotonNetwork.CurrentRoom.IsOpen = false;
        }
    }


    private void ClearPlayerListings()
    {
        for (int i = PlayersPanel.childCount - 1; i >= 0; i--)
        {
            Destroy(PlayersPanel.GetChild(i).gameObject);
        }
    }

    private void ListPlayers()
    {
        if (PhotonNetwork.InRoom)
        {
            foreach (Player player in PhotonNetwork.PlayerList)
            {
                GameObject tempListing = Instantiate(PlayerListingPrefab, PlayersPanel);
                Text tempText = tempListing.transform.GetChild(0).GetComponent<Text>();
                tempText.text = player.NickName;
            }
        }
    }


    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        base.OnPlayerEnteredRoom(newPlayer);

        //When the Player Enter the Room. Then this Display all List of Player Person
        ClearPlayerListings();
        ListPlayers();

        _photonPlayers = PhotonNetwork.PlayerList;
        // Incremented on each join; OnPlayerLeftRoom counts down.
        playersInRoom++;

        // Only the master, and only when this join fills the room.
        if (PhotonNetwork.IsMasterClient && playersInRoom == MultiplayerSettings.multiplayerSettings.maxPlayers)
        {
            Debug.Log("Start Button Active");
            StartButton.SetActive(true);
        }

        if (playersInRoom == MultiplayerSettings.multiplayerSettings.maxPlayers)
        {
            if (!PhotonNetwork.IsMasterClient)
            {
                return;
            }
            PhotonNetwork.CurrentRoom.IsOpen = false;
        }
    }

    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        base.OnPlayerLeftRoom(otherPlayer);

        ClearPlayerListings();
        ListPlayers();

        // No longer full: the start button goes and the master opens the room again.
        playersInRoom--;
        // Hidden on any leave, since the room is no longer full. IsGameLoaded keeps a leave during
        // the match from reopening the room.
        StartButton.SetActive(false);
        if (PhotonNetwork.IsMasterClient && !IsGameLoaded)
        {
            PhotonNetwork.CurrentRoom.IsOpen = true;
        }
    }

    public override void OnLeftRoom()
    {
        base.OnLeftRoom();

        TogglePanel(false);
        // The master may have shown it before leaving.
        StartButton.SetActive(false);
    }


    public void StartGame()
    {

        // Set on every caller. Only the master closes the room and loads the game scene by build
        // index.
        IsGameLoaded = true;

        if (!PhotonNetwork.IsMasterClient)
        {
            return;
        }


        PhotonNetwork.CurrentRoom.IsOpen = false;
        PhotonNetwork.LoadLevel(MultiplayerSettings.multiplayerSettings.multiplayerScene);

    }


    private void RestartTimer()
    {

    }


    private void OnSceneFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        CurrentScene = scene.buildIndex;

        // Only the game scene triggers the load report.
        if (CurrentScene == MultiplayerSettings.multiplayerSettings.multiplayerScene)
        {
            Debug.Log("CurrentScene - Arene Scene");

            IsGameLoaded = true;

            _photonView.RPC("RPC_LoadedGameScene", RpcTarget.MasterClient);
        }
    }


    public void OnClickLeaveRoom()
    {
        // Leaving triggers OnLeftRoom, which restores the lobby panel.
        PhotonNetwork.LeaveRoom(true);
    }


    [PunRPC]
    private void RPC_LoadedGameScene()
    {
        Debug.Log("RPC_LoadedGameScene");
        playerInGame++;

        // Master side only. The spawn fires when the count equals the current player count, for
        // example at the second report with two players.
        if (playerInGame == PhotonNetwork.PlayerList.Length)
        {
            _photonView.RPC("RPC_CreatePlayer", RpcTarget.All);
        }
    }


    [PunRPC]
    private void RPC_CreatePlayer()
    {
        // Each client instantiates its own networked player at this object's position.
        PhotonNetwork.Instantiate(System.IO.Path.Combine("PhotonPrefabs", "FighterNetworkPlayer"), transform.position, Quaternion.identity, 0);
    }


}
