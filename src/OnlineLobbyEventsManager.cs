/*
 * Wraps Photon room matchmaking and player custom properties for the online lobby. Public methods
 * create, join or leave rooms and write the local player's team, setup and ready state as custom
 * properties. Photon callbacks return through the overrides, which log them and re-raise them
 * through UnityAction fields. Player ids are the actor number minus one, and setups travel as
 * "role", "character", "class" and "team" keys.
 */
using System.Collections.Generic;

using UnityEngine.Events;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class OnlineLobbyEventsManager : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// These are plain delegate fields rather than events, so any holder can add, replace or invoke
    /// them; assigning onRoomCreateFail with = after Awake would drop the forwarding added there.
    /// </summary>
    public UnityAction<Room> onRoomCreated;
    public UnityAction<string, string> onRoomCreateFail;

    public UnityAction<Player, Room> onLocalPlayerJoined;
    public UnityAction<Player> onLocalPlayerLeft;
    public UnityAction<string, string> onLocalPlayerJoinFail;

    public UnityAction<Player> onRemotePlayerJoined;
    public UnityAction<Player> onRemotePlayerLeft;

    public UnityAction<Dictionary<int, Player>> onPlayersChanged;
    public UnityAction<int, PlayerData> onRemotePlayerDataChanged;
    public UnityAction<int, bool> onReadyChanged;



    // -- Properties --

    public bool IsCurrentRoomFull => PhotonNetwork.CurrentRoom.PlayerCount == PhotonNetwork.CurrentRoom.MaxPlayers;



    // -- Monobehaviour Functions --

    private void Awake()
    {
        // Forwards create failures to the join-failure listeners, so a failed CreatePublicRoom or
        // CreatePrivateRoom reaches the same handlers as a failed JoinRoom.
        onRoomCreateFail += (string returnCode, string message) =>
        {
            onLocalPlayerJoinFail?.Invoke(returnCode, message);
        };
    }



    // -- Public Functions --

    public void JoinRandomRoom(int maxPlayersIfRoomCreated)
    {
        // These options apply only when no matching room exists and a new one is created;
        // EmptyRoomTtl 0 removes the room as soon as its last player leaves.
        var roomOptions = new RoomOptions()
        {
            IsVisible = true,
            IsOpen = true,
            MaxPlayers = (byte)maxPlayersIfRoomCreated,
            BroadcastPropsChangeToAll = true,
            EmptyRoomTtl = 0
        };

        // Looks for an open room with exactly this player limit using FillRoom matchmaking, and
        // creates one under a random name if none is found. The byte cast keeps only the low eight
        // bits, so 256 becomes 0.
        PhotonNetwork.JoinRandomOrCreateRoom(
            null, 
            (byte)maxPlayersIfRoomCreated,
            MatchmakingMode.FillRoom,
            null,
            null,
            GetRandomRoomName(),
            roomOptions,
            null);
    }

    public void JoinRoom(string roomName)
    {
        PhotonNetwork.JoinRoom(roomName);
    }

    public void LeaveMatch()
    {
        // Calling this outside a room does nothing; passing false makes the player leave for good
        // rather than stay as an inactive member.
        if (PhotonNetwork.InRoom)
        {
            PhotonNetwork.LeaveRoom(false);
        }
    }

    public void CreatePublicRoom(int maxPlayers)
    {
        CreatePublicRoom(maxPlayers, GetRandomRoomName());
    }

    public void CreatePublicRoom(int maxPlayers, string roomName)
    {
        // BroadcastPropsChangeToAll sends property changes back to the sender too, which is why
        // OnPlayerPropertiesUpdate checks IsLocal.
        var roomOptions = new RoomOptions()
        {
            IsVisible = true,
            IsOpen = true,
            MaxPlayers = (byte)maxPlayers,
            BroadcastPropsChangeToAll = true,
            EmptyRoomTtl = 0
        };

        PhotonNetwork.CreateRoom(roomName, roomOptions);
    }

    public void CreatePrivateRoom(int maxPlayers)
    {
        CreatePrivateRoom(maxPlayers, GetRandomRoomName());
    }

    public void CreatePrivateRoom(int maxPlayers, string roomName)
    {
        var roomOptions = new RoomOptions()
        {
            IsVisible = false,
            IsOpen = true,
            MaxPlayers = (byte)maxPlayers,
            BroadcastPropsChangeToAll = true,
            EmptyRoomTtl = 0
        };

        PhotonNetwork.CreateRoom(roomName, roomOptions);
    }

    public void LoadLevel(string sceneName)
    {
        // Closing and hiding the room first stops new players from joining while the match scene
        // loads. The AutomaticallySyncScene flag set in OnlineConnectionManager makes the other
        // clients follow.
        PhotonNetwork.CurrentRoom.IsVisible = false;
        PhotonNetwork.CurrentRoom.IsOpen = false;
        PhotonNetwork.LoadLevel(sceneName);
    }



    // -- Photon Extras --

    public override void OnCreatedRoom()
    {
        var room = PhotonNetwork.CurrentRoom;

        Debug.Log($"Room created. Name: {room.Name}");

        onRoomCreated?.Invoke(room);
    }

    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        Debug.Log($"Failed to create room. Code: {returnCode}. Message: {message}");

        onRoomCreateFail?.Invoke(returnCode.ToString(), message);
    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        Debug.Log($"Failed to join room. Code: {returnCode}. Message: {message}");

        onLocalPlayerJoinFail?.Invoke(returnCode.ToString(), message);
    }

    public override void OnJoinedRoom()
    {
        var room = PhotonNetwork.CurrentRoom;

        Debug.Log($"Local player joined. Id: {PhotonNetwork.LocalPlayer.ActorNumber - 1} - Name: {PhotonNetwork.LocalPlayer.NickName} - Room: {room.Name}" );

        onLocalPlayerJoined?.Invoke(PhotonNetwork.LocalPlayer, room);
    }

    public override void OnLeftRoom()
    {
        Debug.Log($"Local player left. Id: {PhotonNetwork.LocalPlayer.ActorNumber - 1} - Name: {PhotonNetwork.LocalPlayer.NickName}");

        onLocalPlayerLeft?.Invoke(PhotonNetwork.LocalPlayer);
    }

    public override void OnPlayerEnteredRoom(Player player)
    {
        Debug.Log($"Remote player joined. Id: {player.ActorNumber - 1} - Name: {player.NickName}");

        onRemotePlayerJoined?.Invoke(player);
    }

    public override void OnPlayerLeftRoom(Player player)
    {
        Debug.Log($"Remote player left. Id: {player.ActorNumber - 1} - Name: {player.NickName}");

        onRemotePlayerLeft?.Invoke(player);
    }

    public override void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps)
    {
        // PlayerData
        var playerData = GetPlayerDataFromPlayer(targetPlayer);

        // setup & team props changed
        if (!targetPlayer.IsLocal)
        {
            if (changedProps.ContainsKey("team") ||
                changedProps.ContainsKey("role") ||
                changedProps.ContainsKey("character") ||
                changedProps.ContainsKey("class"))
            {
                onRemotePlayerDataChanged?.Invoke(playerData.Id, playerData);
            }
        }

        // isReady props changed
        if (changedProps.ContainsKey("isReady"))
        {
            onReadyChanged?.Invoke(playerData.Id, (bool)changedProps["isReady"]);
        }
    }

    public void SetReady(bool isReady)
    {
        var customProps = new Hashtable
        {
            { "isReady", isReady }
        };

        PhotonNetwork.LocalPlayer.SetCustomProperties(customProps);
    }

    public void SetPlayerDataInLocalPlayerProperties(PlayerData playerData)
    {
        SetPlayerDataInPlayerProperties(playerData, PhotonNetwork.LocalPlayer);
    }

    public void SetPlayerDataInPlayerProperties(PlayerData playerData, Player player)
    {
        // Setup keys come first and "team" is added on top; Add throws on a duplicate key, and
        // PlayerSetupToProps never writes "team".
        var customProps = PlayerSetupToProps(playerData.Setup);
        customProps.Add("team", playerData.Team);

        player.SetCustomProperties(customProps);
    }

    public PlayerData GetPlayerDataFromPlayer(Player player)
    {
        // Converts the actor number to a zero-based id, so actor 3 becomes id 2, then rebuilds the
        // setup from the stored properties.
        return new OnlinePlayerData(player.ActorNumber - 1)
        {
            Name = player.NickName,
            Team = (int)player.CustomProperties["team"],
            Setup = PropsToPlayerSetup(player.CustomProperties)
        };
    }

    public static Hashtable PlayerSetupToProps(PlayerSetup setup)
    {
        var customProps = new Hashtable();

        // "role" is always written; "character" and "class" are written only for fighter or
        // builder setups, so other roles send the role alone.
        customProps.Add("role", setup.Role);

        if (setup.IsFighter)
        {
            customProps.Add("character", ((FighterSetup)setup).Character);
            customProps.Add("class", ((FighterSetup)setup).Class);
        }
        else if (setup.IsBuilder)
        {
            customProps.Add("character", ((BuilderSetup)setup).Character);
            customProps.Add("class", ((BuilderSetup)setup).Class);
        }

        return customProps;
    }

    public static PlayerSetup PropsToPlayerSetup(Hashtable props)
    {
        // Mirrors PlayerSetupToProps: a role other than Fighter or Builder returns null instead of
        // a setup.
        var role = (PlayerSetup.PlayerRole)props["role"];

        if (role == PlayerSetup.PlayerRole.Fighter)
        {
            return new FighterSetup()
            {
                Character = (FighterSetup.PlayerCharacter)props["character"],
                Class = (FighterSetup.PlayerClass)props["class"]
            };
        }
        else if (role == PlayerSetup.PlayerRole.Builder)
        {
            return new BuilderSetup()
            {
                Character = (BuilderSetup.PlayerCharacter)props["character"],
                Class = (BuilderSetup.PlayerClass)props["class"]
            };
        }

        return null;
    }

    public static string GetRandomRoomName()
    {
        // UnityEngine.Random with integer bounds excludes the maximum, so names run from "00000"
        // to "99998", and 42 becomes "00042". A name already in use makes CreateRoom fail, which
        // reaches onRoomCreateFail.
        return Random.Range(0, 99999).ToString("00000");
    }
}
