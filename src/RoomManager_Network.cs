using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Rebuilds the room's player list UI and lets the master client start the game.
/// </summary>
public class RoomManager_Network : Singleton_Network<RoomManager_Network>, ILobbyCallbacks
{
    public static RoomManager_Network RoomManager;

    public float TimeBetweenUpdates = 1.5f;
    public  List<PlayerItem> PlayerItemsList = new List<PlayerItem>();  //A list of PlayerItem

    //connection setup
    public GameObject RoomPanel;
    public Text RoomName;
    public PlayerItem playerItemPrefab;
    public Transform playerItemParent;
    public int MaxPlayerPerRoom = 4;
    public GameObject PlayButton;

    //Scene Management
    public string GameSceneName = "VersusGame_Network";


    private void Awake()
    {
        RoomManager = Singleton_Network<RoomManager_Network>.Instance;
    }

    private void Update()
    {
        // Checked every frame. Only the master client gets the Play button, and only when the room
        // has exactly MaxPlayerPerRoom players.
        if(PhotonNetwork.IsMasterClient && PhotonNetwork.CurrentRoom.PlayerCount == MaxPlayerPerRoom)
        {
            PlayButton.SetActive(true);
        }
        else
        {
            //This is so if there is a 5th Player trying to join (who will fail) the scene will not change to battle)
            PlayButton.SetActive(false);
        }


    }
    public override void OnJoinedRoom()  //A room was joined. This can be by creating one or by joining an existing room
    {
        Debug.Log("Player has joined into the Room : " + PhotonNetwork.CurrentRoom.Name);
        RoomPanel.SetActive(true);  //UI
        RoomName.text = "Room Name: " + PhotonNetwork.CurrentRoom.Name;
        UpdatePlayerList();

    }

    /// <summary>
    /// The list is rebuilt on every join and leave, so it always matches the room.
    /// </summary>
    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        UpdatePlayerList();
    }

    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        UpdatePlayerList();
    }

    public override void OnLeftRoom()  //This happens when onclickleave is clicked
    {
        RoomPanel.SetActive(false);
    }

    public void OnClickLeaveRoom()
    {
        //Call this function when Leave room button is pressed
        PhotonNetwork.LeaveRoom();
    }

    public void OnClickPlayButton()
    {
        // With AutomaticallySyncScene on, the other clients follow this scene load.
        PhotonNetwork.LoadLevel(GameSceneName);  
    }

    /// <summary>
    /// Rebuilds all rows. Destroy takes effect at the end of the frame, and the list is cleared
    /// right away.
    /// </summary>
    private void UpdatePlayerList()
    {
        //Destroy every PlayerItemsList[i] on entering a player: reinstantiate every time
        foreach (PlayerItem item in PlayerItemsList)
        {
            Destroy(item.gameObject);
        }

        PlayerItemsList.Clear();

        // The check comes after clearing, so a client outside a room is left with an empty list.
        if(PhotonNetwork.CurrentRoom == null)
        {
            return;
        }

        // Players is keyed by actor number, and dictionary order is not guaranteed, so row order
        // may vary.
        foreach(KeyValuePair<int,Player> playerInfo in PhotonNetwork.CurrentRoom.Players)
        {
            PlayerItem newPlayerItem = Instantiate(playerItemPrefab, playerItemParent);
            newPlayerItem.SetPlayerInfo(playerInfo.Value);

            //Add to the list
            PlayerItemsList.Add(newPlayerItem);
        } 
    }
}
