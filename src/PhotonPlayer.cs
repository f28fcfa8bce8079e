/*
 * Assigns each networked player a team and spawns its avatar. On Start the owning client asks the
 * master by RPC. The master takes GameSetup's next team, advances it, and sends it buffered to the
 * other clients, so later joiners receive it too. Update then waits for a known team, and only the
 * owner instantiates the avatar at one of that team's spawn points.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

using System;

public class PhotonPlayer : MonoBehaviourPunCallbacks
{
    private PhotonView _photonView;

    public GameObject myAvatar;

    public int MyTeam;

    void Awake()
    {
        _photonView = GetComponent<PhotonView>();
    }

    void Start()
    {
        Debug.Log("Start");
        if (_photonView.IsMine)
        {
            Debug.Log("RPC_GetTeam");
            _photonView.RPC("RPC_GetTeam", RpcTarget.MasterClient);
        }

    }

    void Update()
    {

        // Team 0 means not yet assigned. Once the owner's avatar exists, this stops.
        if (myAvatar == null && MyTeam != 0)
        {
            if (MyTeam == 1)
            {
                // Integer Random.Range excludes its upper bound, so the index runs from 0 to
                // Length-1. The team's spawn array must not be empty.
                int spawnPointIndex = UnityEngine.Random.Range(0, GameSetup.gameSetup.SpawnPointTeam1.Length);

                if (_photonView.IsMine)
                {
                    myAvatar = PhotonNetwork.Instantiate(System.IO.Path.Combine("PhotonPrefabs", "FighterPlayerAvatar"), GameSetup.gameSetup.SpawnPointTeam1[spawnPointIndex].position, GameSetup.gameSetup.SpawnPointTeam1[spawnPointIndex].rotation, 0);
                }
            }
            else if (MyTeam == 2)
            {
                int spawnPointIndex = UnityEngine.Random.Range(0, GameSetup.gameSetup.SpawnPointTeam2.Length);

                if (_photonView.IsMine)
                {
                    myAvatar = PhotonNetwork.Instantiate(System.IO.Path.Combine("PhotonPrefabs", "FighterPlayerAvatar"), GameSetup.gameSetup.SpawnPointTeam2[spawnPointIndex].position, GameSetup.gameSetup.SpawnPointTeam2[spawnPointIndex].rotation, 0);

                }


            }
        }

    }


    [PunRPC]
    private void RPC_GetTeam()
    {
        // Runs on the master's copy. The master sets its own MyTeam here, since Others excludes
        // it.
        MyTeam = GameSetup.gameSetup.NextPlayersTeam;
        GameSetup.gameSetup.UpdateTeam();
        _photonView.RPC("RPC_SentTeam", RpcTarget.OthersBuffered, MyTeam);

    }

    [PunRPC]
    private void RPC_SentTeam(int whichTeam)
    {
        MyTeam = whichTeam;
    }
}
