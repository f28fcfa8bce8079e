/*
 * Sends match events between online clients through this object's PhotonView. Each Call method
 * sends an RPC to RpcTarget.All, so the caller runs it too. Each RPC handler simply raises the
 * matching UnityAction, which VersusOnlineGameManager subscribes to.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.Events;

[RequireComponent(typeof(PhotonView))]
public class VersusRPCManager : MonoBehaviour
{
    public UnityAction onPlayersLoadFinished;
    public UnityAction<int> onPointScored;

    private PhotonView _photonView;


    private void Awake()
    {
        // Cached in Awake, so the Call methods must not run before this component has woken.
        _photonView = GetComponent<PhotonView>();
    }


    [PunRPC]
    private void PlayersLoadFinished()
    {
        onPlayersLoadFinished?.Invoke();
    }

    public void CallPlayersLoadFinished()
    {
        _photonView.RPC(nameof(PlayersLoadFinished), RpcTarget.All);
    }

    [PunRPC]
    private void ScorePoint(int team)
    {
        onPointScored?.Invoke(team);
    }

    public void CallScorePoint(int team)
    {
        // The team index is the only payload. Every client receives it and scores it through its
        // own points manager.
        _photonView.RPC(nameof(ScorePoint), RpcTarget.All, team);
    }
}
