/*
 * Connects to the Photon master server and turns Photon's connection callbacks into plain events,
 * passing a disconnect cause as a string. Connect either reports success at once or waits for
 * OnConnectedToMaster, which also gives the player a random nickname.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using System;

public class OnlineConnectionManager : MonoBehaviourPunCallbacks
{
    public event Action onConnect;
    public event Action<string> onDisconnect;

    // -- Monobehaviour Functions --

    private void Awake()
    {
        // Makes clients in a room load the same scene when the master client calls
        // PhotonNetwork.LoadLevel.
        PhotonNetwork.AutomaticallySyncScene = true;
    }



    // -- Public Functions --

    public void Connect()
    {
        if (PhotonNetwork.IsConnected)
        {
            Debug.Log("Player is already connected to the Photon Master Server");
            Connected();
        }
        else
        {
            PhotonNetwork.ConnectUsingSettings();
        }
    }



    // -- Private Functions --

    private void Connected()
    {
        onConnect?.Invoke();
    }

    private void Disconnected(DisconnectCause cause)
    {
        onDisconnect?.Invoke(cause.ToString());
    }



    // -- Photon Extras --

    public override void OnConnectedToMaster()
    {
        // With integer bounds the maximum is excluded, so names run from "Player 0" to "Player
        // 299" and two players can get the same one.
        var playerNickname = "Player " + UnityEngine.Random.Range(0, 300).ToString();

        Debug.Log($"Player has connected to the Photon Master Server. Nickname: {playerNickname}");
        PhotonNetwork.NickName = playerNickname;

        Connected();
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        Debug.Log($"Player has disconnected from the Photon Master Server. Cause: {cause.ToString()}");
        
        Disconnected(cause);
    }
}
