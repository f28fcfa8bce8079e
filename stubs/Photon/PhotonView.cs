// Stand-in for PUN 2's Photon.Pun.PhotonView (plain replacement for this project).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>
    /// Identifies an object on the network. Views made by PhotonNetwork.Instantiate belong to
    /// their creator; scene views belong to the master client and get an id from their place in
    /// the hierarchy, so every client gives them the same one.
    /// </summary>
    public class PhotonView : MonoBehaviour
    {
        private const int MaxSceneViewIds = 1000;

        private static readonly Dictionary<int, PhotonView> _views = new Dictionary<int, PhotonView>();
        private int _viewId;

        internal static PhotonView[] Registered => _views.Values.ToArray();

        public object[] InstantiationData { get; internal set; }
        internal int OwnerActorNr { get; set; }

        public int ViewID
        {
            get { return _viewId; }
            set
            {
                if (_viewId != 0 && _views.TryGetValue(_viewId, out PhotonView registered) && registered == this)
                {
                    _views.Remove(_viewId);
                }
                _viewId = value;
                if (value != 0)
                {
                    _views[value] = this;
                }
            }
        }

        public bool IsMine => OwnerActorNr == 0 ? PhotonNetwork.IsMasterClient : OwnerActorNr == PhotonNetwork.LocalPlayer.ActorNumber;

        // -- Monobehaviour Functions --

        private void Awake()
        {
            if (_viewId == 0)
            {
                ViewID = SceneViewId();
            }
        }

        private void OnDestroy()
        {
            ViewID = 0;
        }

        // -- Public Functions --

        public static PhotonView Find(int viewID)
        {
            return _views.TryGetValue(viewID, out PhotonView view) && view != null ? view : null;
        }

        /// <summary>
        /// Calls the [PunRPC] method of that name on every component of this object, on the
        /// clients the target names. All and AllBuffered run here at once.
        /// </summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            if (!PhotonNetwork.InRoom)
            {
                Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
                return;
            }
            PhotonNetwork.SendRpc(this, methodName, target, parameters ?? new object[0]);
        }

        /// <summary> Takes the view over for the local player on every client. </summary>
        public void RequestOwnership()
        {
            PhotonNetwork.TakeOwnership(this);
        }

        // -- Private Functions --

        internal IPunObservable[] Observables()
        {
            return GetComponents<Component>().OfType<IPunObservable>().ToArray();
        }

        /// <summary> Scene view ids come from the object's path, from 1 to 999, the next free one on a clash. </summary>
        private int SceneViewId()
        {
            uint hash = 2166136261;
            for (Transform current = transform; current != null; current = current.parent)
            {
                foreach (char c in "/" + current.name)
                {
                    hash = (hash ^ c) * 16777619;
                }
            }
            int id = 1 + (int)(hash % (MaxSceneViewIds - 1));
            while (Find(id) != null)
            {
                id = id % (MaxSceneViewIds - 1) + 1;
            }
            return id;
        }
    }
}
