// Stand-in for the Photon cloud: one client's connection to the in-process server.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhotonServer
{
    /// <summary>
    /// One client's connection to the cloud. Operations act on the cloud at once; what the cloud
    /// answers or relays lands in the Inbox of the peers concerned, which the client reads at its
    /// next frame. Property tables and event data are expected in wire form (System types), made
    /// fresh by the sender, so nothing is shared between clients.
    /// </summary>
    public sealed class Peer
    {
        // Receivers of RaiseEvent.
        public const int Others = 0;
        public const int MasterClient = 2;

        public readonly Queue<Message> Inbox = new Queue<Message>();

        internal bool InLobby;
        private CloudRoom _room;
        private int _actorNumber;

        internal void Send(Message message)
        {
            Inbox.Enqueue(message);
        }

        internal void SendRoomList()
        {
            Send(new Message(MessageType.RoomList)
            {
                Rooms = Cloud.Rooms.Where(room => room.IsVisible).Select(room => room.Snapshot(false)).ToArray()
            });
        }

        public void JoinLobby()
        {
            InLobby = true;
            Send(new Message(MessageType.JoinedLobby));
            SendRoomList();
        }

        /// <summary> Fails with 32766 when the name is taken; an empty name gets a new one. </summary>
        public void CreateRoom(string name, Dictionary<object, object> roomProperties, Dictionary<object, object> actorProperties)
        {
            if (string.IsNullOrEmpty(name))
            {
                name = Guid.NewGuid().ToString();
            }
            if (Cloud.FindRoom(name) != null)
            {
                Send(new Message(MessageType.CreateRoomFailed) { Code = 32766, Text = "A game with the specified id already exist." });
                return;
            }
            var room = new CloudRoom { Name = name, Properties = new Dictionary<object, object>(roomProperties ?? new Dictionary<object, object>()) };
            Cloud.Rooms.Add(room);
            Enter(room, actorProperties, true);
        }

        /// <summary> Fails with 32758 for no such room, 32764 when closed, 32765 when full. </summary>
        public void JoinRoom(string name, Dictionary<object, object> actorProperties)
        {
            CloudRoom room = Cloud.FindRoom(name);
            if (room == null)
            {
                Send(new Message(MessageType.JoinRoomFailed) { Code = 32758, Text = "Game does not exist" });
            }
            else if (!room.IsOpen)
            {
                Send(new Message(MessageType.JoinRoomFailed) { Code = 32764, Text = "Game closed" });
            }
            else if (room.IsFull)
            {
                Send(new Message(MessageType.JoinRoomFailed) { Code = 32765, Text = "Game full" });
            }
            else
            {
                Enter(room, actorProperties, false);
            }
        }

        /// <summary>
        /// Joins the fullest open, visible room with space and the expected size (FillRoom).
        /// Without one it creates a room when createProperties are given, or fails with 32760.
        /// </summary>
        public void JoinRandomRoom(int expectedMaxPlayers, Dictionary<object, object> actorProperties,
            string createName = null, Dictionary<object, object> createProperties = null)
        {
            CloudRoom room = Cloud.Rooms
                .Where(candidate => candidate.IsOpen && candidate.IsVisible && !candidate.IsFull)
                .Where(candidate => expectedMaxPlayers == 0 || candidate.MaxPlayers == expectedMaxPlayers)
                .OrderByDescending(candidate => candidate.Actors.Count)
                .FirstOrDefault();
            if (room != null)
            {
                Enter(room, actorProperties, false);
            }
            else if (createProperties != null)
            {
                CreateRoom(createName, createProperties, actorProperties);
            }
            else
            {
                Send(new Message(MessageType.JoinRandomFailed) { Code = 32760, Text = "No match found" });
            }
        }

        private void Enter(CloudRoom room, Dictionary<object, object> actorProperties, bool created)
        {
            InLobby = false;
            _room = room;
            _actorNumber = room.NextActorNumber++;
            var properties = new Dictionary<object, object>(actorProperties ?? new Dictionary<object, object>());
            room.Actors[_actorNumber] = this;
            room.ActorProperties[_actorNumber] = properties;

            Send(new Message(MessageType.JoinedRoom) { Actor = _actorNumber, Code = created ? 1 : 0, Rooms = new[] { room.Snapshot(true) } });
            room.SendToOthers(_actorNumber, new Message(MessageType.ActorJoined) { Actor = _actorNumber, Data = new Dictionary<object, object>(properties) });
            foreach (Message cached in room.Cache)
            {
                Send(cached);
            }
            Cloud.RoomListChanged(room);
        }

        /// <summary>
        /// The others hear that this actor left and its cached events go; the last one out removes
        /// the room. This peer gets LeftRoom and then ConnectedToMaster.
        /// </summary>
        public void LeaveRoom()
        {
            if (_room == null)
            {
                return;
            }
            CloudRoom room = _room;
            room.Actors.Remove(_actorNumber);
            room.ActorProperties.Remove(_actorNumber);
            room.Cache.RemoveAll(message => message.Actor == _actorNumber);
            room.SendToOthers(_actorNumber, new Message(MessageType.ActorLeft) { Actor = _actorNumber });
            if (room.Actors.Count == 0)
            {
                Cloud.Rooms.Remove(room);
            }
            _room = null;
            _actorNumber = 0;
            Send(new Message(MessageType.LeftRoom));
            Send(new Message(MessageType.ConnectedToMaster));
            Cloud.RoomListChanged(room);
        }

        /// <summary>
        /// Merges properties into the room (actorNumber 0) or an actor and tells everyone in the
        /// room, this peer included.
        /// </summary>
        public void SetProperties(int actorNumber, Dictionary<object, object> properties)
        {
            if (_room == null || (actorNumber != 0 && !_room.ActorProperties.ContainsKey(actorNumber)))
            {
                return;
            }
            Dictionary<object, object> target = actorNumber == 0 ? _room.Properties : _room.ActorProperties[actorNumber];
            foreach (KeyValuePair<object, object> pair in properties)
            {
                target[pair.Key] = pair.Value;
            }
            _room.SendToOthers(0, new Message(MessageType.PropertiesChanged) { Actor = actorNumber, Data = new Dictionary<object, object>(properties) });
            if (actorNumber == 0)
            {
                Cloud.RoomListChanged(_room);
            }
        }

        /// <summary>
        /// Relays an event to the others or to the master client. Cached events also reach
        /// later joiners until their sender leaves.
        /// </summary>
        public void RaiseEvent(byte code, object data, int receivers, bool cache)
        {
            if (_room == null)
            {
                return;
            }
            var message = new Message(MessageType.Event) { Code = code, Actor = _actorNumber, Data = data };
            if (receivers == MasterClient)
            {
                _room.Actors[_room.MasterActorNumber].Send(message);
            }
            else
            {
                _room.SendToOthers(_actorNumber, message);
            }
            if (cache)
            {
                _room.Cache.Add(message);
            }
        }
    }
}
