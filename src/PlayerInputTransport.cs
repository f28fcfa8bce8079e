/*
 * Joins Photon view serialization without sending or reading any data, and its Update does
 * nothing; Awake only creates an empty movement queue.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
public class PlayerInputTransport : MonoBehaviourPun, IPunObservable
{
    public PlayerStateMachine Player;

    Vector3 _currentMovementInput;

    Queue<Vector3> movementQueue;

    private void Awake()
    {
        movementQueue = new Queue<Vector3>();
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            return;
        }
    }

    void Update()
    {
        if (!photonView.IsMine)
        {

        }
    }
}
