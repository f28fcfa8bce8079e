// Stand-in for PUN 2's Photon.Realtime room types (plain replacement for this project).
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    public enum DisconnectCause
    {
        ExceptionOnConnect = 1
    }

    public enum MatchmakingMode
    {
        FillRoom = 0
    }

    /// <summary> A lobby type; only the default lobby exists here. </summary>
    public class TypedLobby
    {
    }

    /// <summary> The options a new room is created with. </summary>
    public class RoomOptions
    {
        public bool IsVisible = true;
        public bool IsOpen = true;
        public byte MaxPlayers;
        public bool BroadcastPropsChangeToAll = true;
        public int EmptyRoomTtl;
    }

    /// <summary> A room as the lobby lists it; RemovedFromList marks one no longer listed. </summary>
    public class RoomInfo
    {
        public bool RemovedFromList;
        protected bool _isOpen = true;
        protected bool _isVisible = true;
        protected byte _maxPlayers;
        protected int _playerCount;

        public string Name { get; }
        public Hashtable CustomProperties { get; } = new Hashtable();
        public bool IsOpen => _isOpen;
        public bool IsVisible => _isVisible;
        public byte MaxPlayers => _maxPlayers;
        public virtual int PlayerCount => _playerCount;

        internal RoomInfo(string name, int playerCount, Hashtable properties)
        {
            Name = name;
            _playerCount = playerCount;
            InternalCacheProperties(properties);
        }

        /// <summary> Well-known byte keys set the flags; string keys are custom properties. </summary>
        internal void InternalCacheProperties(Hashtable properties)
        {
            foreach (KeyValuePair<object, object> pair in properties)
            {
                if (pair.Key is byte key)
                {
                    if (key == PhotonServer.Cloud.MaxPlayersKey) _maxPlayers = (byte)pair.Value;
                    if (key == PhotonServer.Cloud.IsVisibleKey) _isVisible = (bool)pair.Value;
                    if (key == PhotonServer.Cloud.IsOpenKey) _isOpen = (bool)pair.Value;
                }
                else if (pair.Key is string name)
                {
                    CustomProperties[name] = pair.Value;
                }
            }
            foreach (object key in CustomProperties.Where(pair => pair.Value == null).Select(pair => pair.Key).ToList())
            {
                CustomProperties.Remove(key);
            }
        }
    }

    /// <summary>
    /// The room this client is in. Its players are one Player object per actor; the lowest
    /// actor number is the master client.
    /// </summary>
    public class Room : RoomInfo
    {
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public override int PlayerCount => Players.Count;
        internal int MasterClientId => Players.Count == 0 ? 0 : Players.Keys.Min();

        public new bool IsOpen
        {
            get { return _isOpen; }
            set { SetFlag(PhotonServer.Cloud.IsOpenKey, ref _isOpen, value); }
        }

        public new bool IsVisible
        {
            get { return _isVisible; }
            set { SetFlag(PhotonServer.Cloud.IsVisibleKey, ref _isVisible, value); }
        }

        internal Room(string name, Hashtable properties) : base(name, 0, properties)
        {
        }

        /// <summary> Merged on the cloud; OnRoomPropertiesUpdate follows on every client. </summary>
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            return PhotonNetwork.SendProperties(this, 0, propertiesToSet, true);
        }

        private void SetFlag(byte key, ref bool flag, bool value)
        {
            if (flag != value)
            {
                PhotonNetwork.SendProperties(this, 0, new Hashtable { { key, value } }, false);
            }
            flag = value;
        }
    }

    /// <summary>
    /// One actor in a room. Each client holds one Player object per actor, so players compare
    /// by reference; the local player keeps its properties between rooms.
    /// </summary>
    public class Player
    {
        private const byte NickNameKey = 255;

        public int ActorNumber { get; internal set; }
        public bool IsLocal { get; }
        public Hashtable CustomProperties { get; } = new Hashtable();
        internal Room RoomReference;

        public bool IsMasterClient => RoomReference != null && RoomReference.MasterClientId == ActorNumber;

        public string NickName { get; set; } = string.Empty;

        internal Player(int actorNumber, bool isLocal)
        {
            ActorNumber = actorNumber;
            IsLocal = isLocal;
        }

        /// <summary>
        /// In a room the values merge on the cloud and OnPlayerPropertiesUpdate follows on every
        /// client, this one included; outside a room they are set locally only.
        /// </summary>
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            if (RoomReference == null)
            {
                InternalCacheProperties(propertiesToSet);
                return true;
            }
            return PhotonNetwork.SendProperties(RoomReference, ActorNumber, propertiesToSet, true);
        }

        internal Hashtable PropertiesForJoin()
        {
            var properties = new Hashtable { { NickNameKey, NickName } };
            foreach (KeyValuePair<object, object> pair in CustomProperties)
            {
                properties[pair.Key] = pair.Value;
            }
            return properties;
        }

        internal void InternalCacheProperties(Hashtable properties)
        {
            foreach (KeyValuePair<object, object> pair in properties)
            {
                if (pair.Key is byte key && key == NickNameKey)
                {
                    NickName = (string)pair.Value;
                }
                else if (pair.Key is string name)
                {
                    if (pair.Value == null)
                    {
                        CustomProperties.Remove(name);
                    }
                    else
                    {
                        CustomProperties[name] = pair.Value;
                    }
                }
            }
        }
    }
}
