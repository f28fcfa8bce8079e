// Stand-in for the Photon cloud: the one in-process server every client of the host talks to.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhotonServer
{
    /// <summary>
    /// The in-process Photon cloud: rooms with their actors and properties, the lobby list, the
    /// event relay with its room cache, and the server clock. Its API uses System types only, so
    /// clients loaded in other AssemblyLoadContexts share it; each client holds one Peer.
    /// </summary>
    public static class Cloud
    {
        // Well-known room property keys, as Photon's GamePropertyKey numbers them.
        public const byte MaxPlayersKey = 255;
        public const byte IsVisibleKey = 254;
        public const byte IsOpenKey = 253;

        /// <summary> False when the host runs with --no-cloud: every connect then fails. </summary>
        public static bool Available = true;

        internal static readonly List<CloudRoom> Rooms = new List<CloudRoom>();
        internal static readonly List<Peer> Peers = new List<Peer>();

        private static double _clockMs;

        /// <summary> The cloud's clock in milliseconds; it wraps around as Photon's does. </summary>
        public static int ServerTimestamp => unchecked((int)(long)_clockMs);

        /// <summary> The host moves the clock on by each frame's time. </summary>
        public static void Advance(double seconds)
        {
            _clockMs += seconds * 1000.0;
        }

        /// <summary>
        /// Opens a connection; its first message is ConnectedToMaster, or Disconnected with cause 1
        /// (ExceptionOnConnect) when the cloud is not available.
        /// </summary>
        public static Peer Connect()
        {
            var peer = new Peer();
            if (Available)
            {
                Peers.Add(peer);
                peer.Send(new Message(MessageType.ConnectedToMaster));
            }
            else
            {
                peer.Send(new Message(MessageType.Disconnected) { Code = 1 });
            }
            return peer;
        }

        internal static CloudRoom FindRoom(string name)
        {
            return Rooms.FirstOrDefault(room => room.Name == name);
        }

        /// <summary>
        /// Every peer in the lobby gets the room that changed, as Photon's lobby updates carry only
        /// the changed rooms; a room gone or hidden comes marked Removed.
        /// </summary>
        internal static void RoomListChanged(CloudRoom room)
        {
            foreach (Peer peer in Peers.Where(peer => peer.InLobby))
            {
                RoomSnapshot snapshot = room.Snapshot(false);
                snapshot.Removed = !Rooms.Contains(room) || !room.IsVisible;
                peer.Send(new Message(MessageType.RoomList) { Rooms = new[] { snapshot } });
            }
        }
    }

    public enum MessageType
    {
        ConnectedToMaster,
        Disconnected,
        JoinedLobby,
        RoomList,
        JoinedRoom,
        CreateRoomFailed,
        JoinRoomFailed,
        JoinRandomFailed,
        LeftRoom,
        ActorJoined,
        ActorLeft,
        PropertiesChanged,
        Event
    }

    /// <summary>
    /// One thing the cloud sends a client. Code is the error code, event code or disconnect cause
    /// (1 on JoinedRoom when the room was created); Actor is the local actor (JoinedRoom), the
    /// joiner or leaver, the property owner (0 for the room) or the event's sender.
    /// </summary>
    public sealed class Message
    {
        public readonly MessageType Type;
        public readonly int Timestamp;
        public int Code;
        public int Actor;
        public string Text;
        public object Data;
        public RoomSnapshot[] Rooms;

        public Message(MessageType type)
        {
            Type = type;
            Timestamp = Cloud.ServerTimestamp;
        }
    }

    /// <summary> A room as the lobby list or a join reports it; Removed: no longer listed. </summary>
    public sealed class RoomSnapshot
    {
        public string Name;
        public bool Removed;
        public int PlayerCount;
        public Dictionary<object, object> Properties;
        public Dictionary<int, Dictionary<object, object>> Actors;
    }

    internal sealed class CloudRoom
    {
        public string Name;
        public Dictionary<object, object> Properties = new Dictionary<object, object>();
        public readonly SortedDictionary<int, Peer> Actors = new SortedDictionary<int, Peer>();
        public readonly Dictionary<int, Dictionary<object, object>> ActorProperties = new Dictionary<int, Dictionary<object, object>>();
        public readonly List<Message> Cache = new List<Message>();
        public int NextActorNumber = 1;

        public bool IsOpen => Flag(Cloud.IsOpenKey);
        public bool IsVisible => Flag(Cloud.IsVisibleKey);
        public int MaxPlayers => Properties.TryGetValue(Cloud.MaxPlayersKey, out object max) && max != null ? Convert.ToInt32(max) : 0;
        public bool IsFull => MaxPlayers > 0 && Actors.Count >= MaxPlayers;
        public int MasterActorNumber => Actors.Keys.FirstOrDefault();

        private bool Flag(byte key)
        {
            return !Properties.TryGetValue(key, out object value) || !(value is bool flag) || flag;
        }

        public RoomSnapshot Snapshot(bool withActors)
        {
            return new RoomSnapshot
            {
                Name = Name,
                PlayerCount = Actors.Count,
                Properties = new Dictionary<object, object>(Properties),
                Actors = withActors ? ActorProperties.ToDictionary(pair => pair.Key, pair => new Dictionary<object, object>(pair.Value)) : null
            };
        }

        public void SendToOthers(int actorNumber, Message message)
        {
            foreach (KeyValuePair<int, Peer> actor in Actors.Where(actor => actor.Key != actorNumber))
            {
                actor.Value.Send(message);
            }
        }
    }
}
