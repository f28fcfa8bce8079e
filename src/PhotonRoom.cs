/*
 * Runs the pre-game room. It swaps the lobby and room panels, rebuilds a nickname list on each
 * join or leave, and counts down to the match. Update drives two timers: StartingTime seconds once
 * two or more players are in, and five seconds once the room is full, which also closes it. A lone
 * player resets both timers. When the countdown ends, the master loads the game scene. Each client
 * reports its load by RPC, and once all have reported, every client spawns its own networked
 * avatar here.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PhotonRoom : Singleton_Network<PhotonRoom>
{

    public bool IsGameLoaded;
    public int CurrentScene;


    //Photon Room
    public static PhotonRoom Room;
    private PhotonView _photonView;
    private Player[] _photonPlayers;
    public int playersInRoom;
    public int myNumberInRoom;
    public int playerInGame;


    //Delayed Start
    private bool _readyToCount;
    private bool _readyToStart;
    public float StartingTime;
    /// <summary>
    /// Countdown while two or more players are in but the room is not full. The full-room countdown
    /// also writes its value here.
    /// </summary>
    private float _lessThanMaxPlayers;
    /// <summary>
    /// Full-room countdown, reset to 5 seconds rather than StartingTime.
    /// </summary>
    private float _atMaxPlayer;
    /// <summary>
    /// Whichever countdown is active. StartGame runs once it reaches zero or below.
    /// </summary>
    private float _timeToStart;

    public GameObject LobbyGO;
    public GameObject RoomGO;
    public Transform PlayersPanel;
    public GameObject PlayerListingPrefab;
    public GameObject StartButton;

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // A lone player resets both countdowns and both flags every frame.
        if (playersInRoom == 1)
        {
            RestartTimer();
        }

        if (!IsGameLoaded)
        {
            // The full countdown takes priority. For example, 3 s in, all three values are 2.
            // _readyToStart is cleared only by RestartTimer, so the full countdown keeps running
            // after a leave until one player remains.
            if (_readyToStart)
            {
                _atMaxPlayer -= Time.deltaTime;
                _lessThanMaxPlayers = _atMaxPlayer;
                _timeToStart = _atMaxPlayer;
            }
            else if (_readyToCount)
            {
                _lessThanMaxPlayers -= Time.deltaTime;
                _timeToStart = _lessThanMaxPlayers;
            }
            if (_timeToStart <= 0)
            {
                StartGame();
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Fetched in Start, so the RPCs sent from this object need Start to have run.
        _photonView = GetComponent<PhotonView>();
        _readyToCount = false;
        _readyToStart = false;
        _lessThanMaxPlayers = StartingTime;
        _atMaxPlayer = 5;
        _timeToStart = StartingTime;

    }

    //Photon Callbacks
    public override void OnEnable()
    {
        base.OnEnable();

        PhotonNetwork.AddCallbackTarget(this);
        // Added in OnEnable and removed in OnDisable, so a disabled object gets no scene-load
        // calls.
        SceneManager.sceneLoaded += OnSceneFinishedLoading;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        PhotonNetwork.RemoveCallbackTarget(this);
        SceneManager.sceneLoaded -= OnSceneFinishedLoading;
    }

    public override void OnJoinedRoom()
    {
        LobbyGO.SetActive(false);
        RoomGO.SetActive(true);

        if (PhotonNetwork.IsMasterClient)
        {
            StartButton.SetActive(true);
        }


        ClearPlayerListings();

        ListPlayers();

        base.OnJoinedRoom();

        _photonPlayers = PhotonNetwork.PlayerList;
        playersInRoom = _photonPlayers.Length;
        // Count at the moment of joining. For example, the third player in gets 3.
        myNumberInRoom = playersInRoom;

        /// Starting the game after certain player amount has been meet
        if (playersInRoom > 1)
        {
            _readyToCount = true;
        }

        // Every client starts the full countdown, but only the master closes the room to new
        // joins.
        if (playersInRoom == MultiplayerSettings.multiplayerSettings.maxPlayers)
        {
            _readyToStart = true;

            if (!PhotonNetwork.IsMasterClient)
            {
                return;
            }
            PhotonNetwork.CurrentRoom.IsOpen = false;
        }
    }


    private void ClearPlayerListings()
    {
        // Destroy waits until the end of the frame, so old rows sit beside the rebuilt ones until
        // then.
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
                // The prefab's first child must carry a Text component for the nickname.
                Text tempText = tempListing.transform.GetChild(0).GetComponent<Text>();
                tempText.text = player.NickName;
            }
        }
    }

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        base.OnPlayerEnteredRoom(newPlayer);
        ClearPlayerListings();
        ListPlayers();

        _photonPlayers = PhotonNetwork.PlayerList;
        // Counted up rather than recounted; OnPlayerLeftRoom counts down.
        playersInRoom++;

        if (playersInRoom > 1)
        {
            _readyToCount = true;
        }

        if (playersInRoom == MultiplayerSettings.multiplayerSettings.maxPlayers)
        {
            _readyToStart = true;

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
        // Only the count changes here; the list is rebuilt from PhotonNetwork.PlayerList.
        playersInRoom--;
    }


    public void StartGame()
    {

        // Set on every client so Update stops counting. Only the master closes the room and loads
        // the game scene.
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
        _lessThanMaxPlayers = StartingTime;
        _timeToStart = StartingTime;
        _atMaxPlayer = 5;
        _readyToCount = false;
        _readyToStart = false;
    }


    private void OnSceneFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        CurrentScene = scene.buildIndex;

        // Only the game scene's build index triggers the report to the master.
        if (CurrentScene == MultiplayerSettings.multiplayerSettings.multiplayerScene)
        {
            IsGameLoaded = true;

            _photonView.RPC("RPC_LoadedGameScene", RpcTarget.MasterClient);
        }
    }

    [PunRPC]
    private void RPC_LoadedGameScene()
    {
        playerInGame++;

        // For example, with two players the second report brings the count to 2 and triggers
        // spawning on all clients.
        if (playerInGame == PhotonNetwork.PlayerList.Length)
        {
            _photonView.RPC("RPC_CreatePlayer", RpcTarget.All);
        }
    }


    [PunRPC]
    private void RPC_CreatePlayer()
    {
        // Each client instantiates its own networked copy, so every player owns one avatar.
        PhotonNetwork.Instantiate(System.IO.Path.Combine("PhotonPrefabs", "FighterPlayerReyaPhotonNetwork"), transform.position, Quaternion.identity, 0);
    }


}
