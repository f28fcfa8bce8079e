// Stand-in for PUN 2's Photon.Pun.PhotonAnimatorView (plain replacement for this project).
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>
    /// Synchronizes the animator's bool parameters (those its controller's states wait on) from the
    /// owner to the other clients with the view's updates, discretely.
    /// </summary>
    public class PhotonAnimatorView : MonoBehaviour, IPunObservable
    {
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            Animator animator = GetComponent<Animator>();
            foreach (AnimatorControllerState state in animator.runtimeAnimatorController.States)
            {
                if (state.Bool == null)
                {
                    continue;
                }
                if (stream.IsWriting)
                {
                    stream.SendNext(animator.GetBool(state.Bool));
                }
                else
                {
                    animator.SetBool(state.Bool, (bool)stream.ReceiveNext());
                }
            }
        }
    }
}
