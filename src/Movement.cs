using System;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Lockstep action that sets the horizontal direction (-1, 0 or 1) of the MovementFrameObject on
/// the object of a photon view.
/// </summary>
[Serializable]
public class Movement : ActionLockStep
{
    private int _viewID;
    private int _x;

    public Movement(int viewID, int x)
    {
        _viewID = viewID;
        _x = x;
    }

    public override void ProcessAction()
    {
        PhotonView view = PhotonView.Find(_viewID);
        view.GetComponent<MovementFrameObject>().direction = new Vector3(_x, 0f, 0f);
    }
}
