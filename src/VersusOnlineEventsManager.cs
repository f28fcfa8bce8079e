/*
 * Turns Photon room callbacks into four UnityAction events that other components subscribe to.
 * Remote joins and leaves pass the remote Player. Local joins and leaves pass
 * PhotonNetwork.LocalPlayer. Each callback logs the player before raising its event, and a missing
 * subscriber is simply skipped.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Events;

public class VersusOnlineEventsManager : MonoBehaviourPunCallbacks
{
    public UnityAction<Player> onRemotePlayerJoined;
    public UnityAction<Player> onRemotePlayerLeft;
    public UnityAction<Player> onLocalPlayerJoined;
    public UnityAction<Player> onLocalPlayerLeft;

    public override void OnPlayerEnteredRoom(Player player)
    {
        // The logged id is ActorNumber minus one, so actor 1 is shown as id 0.
        Debug.Log("Remote player joined. Id: " + (player.ActorNumber - 1) + " - Name: " + player.NickName);

        onRemotePlayerJoined?.Invoke(player);
    }

    public override void OnPlayerLeftRoom(Player player)
    {
        Debug.Log("Remote player left. Id: " + (player.ActorNumber - 1) + " - Name: " + player.NickName);

        onRemotePlayerLeft?.Invoke(player);
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("Local player joined. Id: " + (PhotonNetwork.LocalPlayer.ActorNumber - 1) + " - Name: " + PhotonNetwork.LocalPlayer.NickName);

        onLocalPlayerJoined?.Invoke(PhotonNetwork.LocalPlayer);
    }

    public override void OnLeftRoom()
    {
        Debug.Log("Local player left. Id: " + (PhotonNetwork.LocalPlayer.ActorNumber - 1) + " - Name: " + PhotonNetwork.LocalPlayer.NickName);

        onLocalPlayerLeft?.Invoke(PhotonNetwork.LocalPlayer);
    }
}
