// Stand-in for PUN 2's small Photon.Pun types: PunRPC, RpcTarget, IPunObservable, PhotonStream, PhotonMessageInfo.
using System;
using System.Collections.Generic;

namespace Photon.Pun
{
    /// <summary> Marks a method that PhotonView.RPC may call by name. </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute
    {
    }

    public enum RpcTarget
    {
        All = 0,
        Others = 1,
        MasterClient = 2,
        OthersBuffered = 4
    }

    /// <summary> A component whose state the owner writes ten times a second and the others read. </summary>
    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    /// <summary> Called on the new object's components on every client after PhotonNetwork.Instantiate. </summary>
    public interface IPunInstantiateMagicCallback
    {
        void OnPhotonInstantiate(PhotonMessageInfo info);
    }

    /// <summary> The values of one serialization: written by the owner, read in order by the others. </summary>
    public class PhotonStream
    {
        private readonly List<object> _data;
        private int _readIndex;

        public bool IsWriting { get; }
        internal int Count => _data.Count;

        internal PhotonStream(bool write, object[] incoming)
        {
            IsWriting = write;
            _data = new List<object>(incoming ?? new object[0]);
        }

        public void SendNext(object obj)
        {
            if (IsWriting)
            {
                _data.Add(obj);
            }
        }

        public object ReceiveNext()
        {
            return !IsWriting && _readIndex < _data.Count ? _data[_readIndex++] : null;
        }

        internal object[] ToArray()
        {
            return _data.ToArray();
        }
    }

    /// <summary> When a message was sent by the server clock, and for which PhotonView. </summary>
    public struct PhotonMessageInfo
    {
        private readonly int _timeInt;
        public readonly PhotonView photonView;

        public double SentServerTime => (uint)_timeInt / 1000.0;

        public PhotonMessageInfo(int timestamp, PhotonView view)
        {
            _timeInt = timestamp;
            photonView = view;
        }
    }
}
