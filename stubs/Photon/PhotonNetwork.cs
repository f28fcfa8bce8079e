// Stand-in for PUN 2's Photon.Pun.PhotonNetwork, talking to the in-process cloud (PhotonServer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Photon.Realtime;
using PhotonServer;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    /// <summary>
    /// The PUN client of this game instance. Operations go to the cloud at once; what the cloud
    /// sends back is dispatched at the start of the next frame (and held while LoadLevel loads a
    /// scene), reaching every registered callback target.
    /// </summary>
    public static class PhotonNetwork
    {
        private enum ClientState
        {
            Disconnected,
            ConnectingToMaster,
            ConnectedToMaster,
            Joining,
            Joined,
            Leaving
        }

        // PUN's event codes.
        private const byte RpcEvent = 200;
        private const byte SerializeEvent = 201;
        private const byte InstantiateEvent = 202;
        private const byte OwnershipEvent = 210;
        private const string CurrentSceneProperty = "curScn";
        /// <summary>
        /// Fixed at ten sends a second. PUN's default SerializationRate is also ten a second, but
        /// PUN lets it be changed through PhotonNetwork.SerializationRate, which this stub does not
        /// offer.
        /// </summary>
        private const float SerializationInterval = 0.1f;

        private static readonly List<object> _callbackTargets = new List<object>();
        private static readonly List<(GameObject obj, int creator)> _instantiated = new List<(GameObject obj, int creator)>();
        private static readonly Dictionary<Type, MethodInfo[]> _rpcMethods = new Dictionary<Type, MethodInfo[]>();
        private static Peer _peer;
        private static ClientState _state;
        private static bool _loadingLevel;
        private static float _nextSerializationTime;
        private static int _lastViewSubId;

        static PhotonNetwork()
        {
            EngineHost.EarlyUpdate += Dispatch;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        // -- Properties --

        public static bool AutomaticallySyncScene { get; set; }
        public static Player LocalPlayer { get; } = new Player(-1, true);
        public static Room CurrentRoom { get; private set; }
        public static bool InLobby { get; private set; }
        public static bool IsConnected => _state != ClientState.Disconnected && _state != ClientState.ConnectingToMaster;
        public static bool InRoom => _state == ClientState.Joined;
        public static bool IsMasterClient => CurrentRoom != null && LocalPlayer.IsMasterClient;
        public static int ServerTimestamp => Cloud.ServerTimestamp;

        public static Player[] PlayerList => CurrentRoom == null ? new Player[0] : CurrentRoom.Players.Values.OrderBy(player => player.ActorNumber).ToArray();

        public static string NickName
        {
            get { return LocalPlayer.NickName; }
            set { LocalPlayer.NickName = value; }
        }

        // -- Connection and matchmaking --

        public static bool ConnectUsingSettings()
        {
            if (_state != ClientState.Disconnected)
            {
                Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + _state);
                return false;
            }
            _state = ClientState.ConnectingToMaster;
            // Reads no server settings and always reaches the in-process cloud, unlike PUN, which
            // connects to the servers named in its PhotonServerSettings.
            _peer = Cloud.Connect();
            return true;
        }

        public static bool JoinLobby()
        {
            if (!OnMasterServer("JoinLobby"))
            {
                return false;
            }
            _peer.JoinLobby();
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null)
        {
            if (!OnMasterServer("CreateRoom"))
            {
                return false;
            }
            _state = ClientState.Joining;
            _peer.CreateRoom(roomName, RoomProperties(roomOptions), Wire.ToTable(LocalPlayer.PropertiesForJoin()));
            return true;
        }

        public static bool JoinRoom(string roomName)
        {
            if (!OnMasterServer("JoinRoom"))
            {
                return false;
            }
            _state = ClientState.Joining;
            _peer.JoinRoom(roomName, Wire.ToTable(LocalPlayer.PropertiesForJoin()));
            return true;
        }

        public static bool JoinRandomRoom()
        {
            if (!OnMasterServer("JoinRandomRoom"))
            {
                return false;
            }
            _state = ClientState.Joining;
            _peer.JoinRandomRoom(0, Wire.ToTable(LocalPlayer.PropertiesForJoin()));
            return true;
        }

        public static bool JoinRandomOrCreateRoom(Hashtable expectedCustomRoomProperties = null, byte expectedMaxPlayers = 0,
            MatchmakingMode matchingType = MatchmakingMode.FillRoom, TypedLobby typedLobby = null, string sqlLobbyFilter = null,
            string roomName = null, RoomOptions roomOptions = null, string[] expectedUsers = null)
        {
            if (!OnMasterServer("JoinRandomOrCreateRoom"))
            {
                return false;
            }
            _state = ClientState.Joining;
            // Of the arguments, only expectedMaxPlayers, roomName and roomOptions are used. This
            // stub ignores expectedCustomRoomProperties, matchingType, typedLobby, sqlLobbyFilter
            // and expectedUsers, which PUN uses to pick the room.
            _peer.JoinRandomRoom(expectedMaxPlayers, Wire.ToTable(LocalPlayer.PropertiesForJoin()), roomName, RoomProperties(roomOptions));
            return true;
        }

        /// <summary> OnLeftRoom and then OnConnectedToMaster follow; this client's networked objects go. </summary>
        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (!InRoom)
            {
                Debug.LogWarning("PhotonNetwork.CurrentRoom is null. You don't have to call LeaveRoom() when you're not in one. State: " + _state);
                return false;
            }
            // becomeInactive is ignored here. In PUN, when the room has a player time to live, it
            // keeps the leaving player in the room as inactive so that the player can rejoin.
            _state = ClientState.Leaving;
            _peer.LeaveRoom();
            return true;
        }

        public static bool SetPlayerCustomProperties(Hashtable customProperties)
        {
            return LocalPlayer.SetCustomProperties(customProperties);
        }

        public static void AddCallbackTarget(object target)
        {
            if (!_callbackTargets.Contains(target))
            {
                _callbackTargets.Add(target);
            }
        }

        public static void RemoveCallbackTarget(object target)
        {
            _callbackTargets.Remove(target);
        }

        // -- Scenes --

        /// <summary>
        /// Loads a scene, holding the incoming messages until it has loaded. With
        /// AutomaticallySyncScene the master client records it in the room for the others.
        /// </summary>
        public static void LoadLevel(string levelName)
        {
            BeginLoadLevel(levelName);
            // SceneManager.LoadScene completes on the next frame. PUN loads with LoadSceneAsync
            // and pauses its message queue through IsMessageQueueRunning, whereas here only
            // _loadingLevel holds the inbox until sceneLoaded fires.
            SceneManager.LoadScene(levelName);
        }

        public static void LoadLevel(int levelNumber)
        {
            BeginLoadLevel(levelNumber);
            SceneManager.LoadScene(levelNumber);
        }

        private static void BeginLoadLevel(object level)
        {
            if (AutomaticallySyncScene && IsMasterClient && InRoom)
            {
                SendProperties(CurrentRoom, 0, new Hashtable { { CurrentSceneProperty, level } }, false);
            }
            _loadingLevel = true;
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            _loadingLevel = false;
        }

        private static void LoadLevelIfSynced()
        {
            if (!AutomaticallySyncScene || IsMasterClient || CurrentRoom == null
                || !CurrentRoom.CustomProperties.TryGetValue(CurrentSceneProperty, out object level))
            {
                return;
            }
            Scene active = SceneManager.GetActiveScene();
            if (level is int levelNumber && levelNumber != active.buildIndex)
            {
                LoadLevel(levelNumber);
            }
            else if (level is string levelName && levelName != active.name)
            {
                LoadLevel(levelName);
            }
        }

        // -- Networked objects --

        /// <summary>
        /// Creates the Resources prefab with new views owned by the local player; every client in
        /// the room, later joiners too, creates it and gets OnPhotonInstantiate.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (!InRoom)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + _state);
                return null;
            }
            // This stub does not use group, whereas PUN assigns it as the new views' interest
            // group.
            GameObject obj = NetworkInstantiate(prefabName, position, rotation, LocalPlayer.ActorNumber, null, data, ServerTimestamp, out int[] viewIds);
            if (obj != null)
            {
                object[] content = { prefabName, Wire.To(position), Wire.To(rotation), viewIds, Wire.To(data) };
                _peer.RaiseEvent(InstantiateEvent, content, Peer.Others, true);
                // The first state goes with the creation, so the others never show a view without one.
                Array.ForEach(obj.GetComponentsInChildren<PhotonView>(true), SerializeView);
            }
            return obj;
        }

        private static GameObject NetworkInstantiate(string prefabName, Vector3 position, Quaternion rotation, int creator, int[] givenViewIds,
            object[] data, int timestamp, out int[] viewIds)
        {
            viewIds = null;
            var prefab = Resources.Load(prefabName) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("DefaultPool failed to load \"" + prefabName + "\". Make sure it's in a \"Resources\" folder.");
                return null;
            }
            // The clone wakes only once its views know their ids, owner and data.
            bool wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject obj = UnityEngine.Object.Instantiate(prefab);
            prefab.SetActive(wasActive);
            obj.transform.position = position;
            obj.transform.rotation = rotation;

            PhotonView[] views = obj.GetComponentsInChildren<PhotonView>(true);
            viewIds = new int[views.Length];
            for (int i = 0; i < views.Length; i++)
            {
                views[i].ViewID = viewIds[i] = givenViewIds != null && i < givenViewIds.Length ? givenViewIds[i] : AllocateViewId(creator);
                views[i].OwnerActorNr = creator;
                views[i].InstantiationData = data;
            }
            _instantiated.Add((obj, creator));
            obj.SetActive(wasActive);

            var info = new PhotonMessageInfo(timestamp, views.Length > 0 ? views[0] : null);
            foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
            {
                if (behaviour is IPunInstantiateMagicCallback callback)
                {
                    callback.OnPhotonInstantiate(info);
                }
            }
            return obj;
        }

        private static int AllocateViewId(int actorNumber)
        {
            int viewId;
            do
            {
                _lastViewSubId = _lastViewSubId % 999 + 1;
                viewId = actorNumber * 1000 + _lastViewSubId;
            }
            while (PhotonView.Find(viewId) != null);
            return viewId;
        }

        /// <summary> Destroys the networked objects made by that actor, or all of them for -1. </summary>
        private static void DestroyInstantiated(int creator)
        {
            foreach ((GameObject obj, int objCreator) in _instantiated.Where(entry => creator == -1 || entry.creator == creator).ToList())
            {
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
                _instantiated.Remove((obj, objCreator));
            }
        }

        internal static void SendRpc(PhotonView view, string methodName, RpcTarget target, object[] parameters)
        {
            // Only MasterClient, Others, OthersBuffered and All are told apart. Any other target,
            // such as AllBuffered or AllViaServer, goes to the others unbuffered and is not run
            // locally, whereas PUN also delivers those to this client and buffers the buffered
            // ones.
            bool toLocalMaster = target == RpcTarget.MasterClient && IsMasterClient;
            if (!toLocalMaster)
            {
                object[] content = { view.ViewID, methodName, Wire.To(parameters) };
                _peer.RaiseEvent(RpcEvent, content, target == RpcTarget.MasterClient ? Peer.MasterClient : Peer.Others, target == RpcTarget.OthersBuffered);
            }
            if (toLocalMaster || target == RpcTarget.All)
            {
                ExecuteRpc(view, methodName, parameters);
            }
        }

        internal static void TakeOwnership(PhotonView view)
        {
            if (InRoom)
            {
                view.OwnerActorNr = LocalPlayer.ActorNumber;
                _peer.RaiseEvent(OwnershipEvent, new object[] { view.ViewID, LocalPlayer.ActorNumber }, Peer.Others, false);
            }
        }

        internal static bool SendProperties(Room room, int actorNumber, Hashtable properties, bool customOnly)
        {
            if (room != CurrentRoom || !InRoom)
            {
                return false;
            }
            var toSend = new Hashtable();
            foreach (KeyValuePair<object, object> pair in properties.Where(pair => !customOnly || pair.Key is string))
            {
                toSend[pair.Key] = pair.Value;
            }
            _peer.SetProperties(actorNumber, Wire.ToTable(toSend));
            return true;
        }

        // -- Dispatch --

        /// <summary>
        /// Runs at the start of each frame: hands out what arrived before it (not what its own
        /// callbacks cause), then, ten times a second, sends the state of the views this client owns.
        /// </summary>
        private static void Dispatch()
        {
            Peer peer = _peer;
            for (int count = peer == null ? 0 : peer.Inbox.Count; count > 0 && !_loadingLevel && peer == _peer; count--)
            {
                Message message = peer.Inbox.Dequeue();
                try
                {
                    Handle(message);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
            if (InRoom && !_loadingLevel && Time.time >= _nextSerializationTime)
            {
                _nextSerializationTime = Time.time + SerializationInterval;
                SerializeViews();
            }
        }

        private static void Handle(Message message)
        {
            switch (message.Type)
            {
                case MessageType.ConnectedToMaster:
                    _state = ClientState.ConnectedToMaster;
                    Callback<IConnectionCallbacks>(target => target.OnConnectedToMaster());
                    break;
                case MessageType.Disconnected:
                    _state = ClientState.Disconnected;
                    _peer = null;
                    InLobby = false;
                    Callback<IConnectionCallbacks>(target => target.OnDisconnected((DisconnectCause)message.Code));
                    break;
                case MessageType.JoinedLobby:
                    InLobby = true;
                    Callback<ILobbyCallbacks>(target => target.OnJoinedLobby());
                    break;
                case MessageType.RoomList:
                    List<RoomInfo> roomList = message.Rooms.Select(room => new RoomInfo(room.Name, room.PlayerCount, Wire.FromTable(room.Properties)) { RemovedFromList = room.Removed }).ToList();
                    Callback<ILobbyCallbacks>(target => target.OnRoomListUpdate(roomList));
                    break;
                case MessageType.JoinedRoom:
                    JoinedRoom(message);
                    break;
                case MessageType.CreateRoomFailed:
                    _state = ClientState.ConnectedToMaster;
                    Callback<IMatchmakingCallbacks>(target => target.OnCreateRoomFailed((short)message.Code, message.Text));
                    break;
                case MessageType.JoinRoomFailed:
                    _state = ClientState.ConnectedToMaster;
                    Callback<IMatchmakingCallbacks>(target => target.OnJoinRoomFailed((short)message.Code, message.Text));
                    break;
                case MessageType.JoinRandomFailed:
                    _state = ClientState.ConnectedToMaster;
                    Callback<IMatchmakingCallbacks>(target => target.OnJoinRandomFailed((short)message.Code, message.Text));
                    break;
                case MessageType.LeftRoom:
                    LeftRoom();
                    break;
                default:
                    if (CurrentRoom != null)
                    {
                        HandleInRoom(message, CurrentRoom);
                    }
                    break;
            }
        }

        private static void HandleInRoom(Message message, Room room)
        {
            Player player = FindPlayer(message.Actor);
            switch (message.Type)
            {
                case MessageType.ActorJoined:
                    player = new Player(message.Actor, false) { RoomReference = room };
                    player.InternalCacheProperties(Wire.FromTable((Dictionary<object, object>)message.Data));
                    room.Players[message.Actor] = player;
                    Callback<IInRoomCallbacks>(target => target.OnPlayerEnteredRoom(player));
                    break;
                case MessageType.ActorLeft:
                    if (player != null)
                    {
                        room.Players.Remove(message.Actor);
                        Callback<IInRoomCallbacks>(target => target.OnPlayerLeftRoom(player));
                        player.RoomReference = null;
                        // A leaving player's objects are always removed here. PUN removes them
                        // only while the room's CleanupCacheOnLeave option is on, which is its
                        // default.
                        DestroyInstantiated(message.Actor);
                    }
                    break;
                case MessageType.PropertiesChanged:
                    Hashtable changed = Wire.FromTable((Dictionary<object, object>)message.Data);
                    if (message.Actor == 0)
                    {
                        room.InternalCacheProperties(changed);
                        Callback<IInRoomCallbacks>(target => target.OnRoomPropertiesUpdate(changed));
                        if (changed.ContainsKey(CurrentSceneProperty))
                        {
                            LoadLevelIfSynced();
                        }
                    }
                    else if (player != null)
                    {
                        player.InternalCacheProperties(changed);
                        Callback<IInRoomCallbacks>(target => target.OnPlayerPropertiesUpdate(player, changed));
                    }
                    break;
                case MessageType.Event:
                    OnEvent(message);
                    break;
            }
        }

        private static void JoinedRoom(Message message)
        {
            RoomSnapshot snapshot = message.Rooms[0];
            var room = new Room(snapshot.Name, Wire.FromTable(snapshot.Properties));
            LocalPlayer.ActorNumber = message.Actor;
            foreach (KeyValuePair<int, Dictionary<object, object>> actor in snapshot.Actors)
            {
                Player player = actor.Key == message.Actor ? LocalPlayer : new Player(actor.Key, false);
                if (!player.IsLocal)
                {
                    player.InternalCacheProperties(Wire.FromTable(actor.Value));
                }
                player.RoomReference = room;
                room.Players[actor.Key] = player;
            }
            CurrentRoom = room;
            _state = ClientState.Joined;
            InLobby = false;
            if (message.Code == 1)
            {
                Callback<IMatchmakingCallbacks>(target => target.OnCreatedRoom());
            }
            Callback<IMatchmakingCallbacks>(target => target.OnJoinedRoom());
            LoadLevelIfSynced();
        }

        private static void LeftRoom()
        {
            DestroyInstantiated(-1);
            foreach (Player player in CurrentRoom.Players.Values)
            {
                player.RoomReference = null;
            }
            CurrentRoom = null;
            Callback<IMatchmakingCallbacks>(target => target.OnLeftRoom());
        }

        private static void OnEvent(Message message)
        {
            var content = (object[])message.Data;
            PhotonView view = content[0] is int viewId ? PhotonView.Find(viewId) : null;
            switch (message.Code)
            {
                case RpcEvent:
                    if (view == null)
                    {
                        Debug.LogWarning("Received RPC \"" + content[1] + "\" for viewID " + content[0] + " but this PhotonView does not exist!");
                        return;
                    }
                    ExecuteRpc(view, (string)content[1], (object[])Wire.From(content[2]));
                    break;
                case SerializeEvent:
                    if (view != null && !view.IsMine)
                    {
                        var stream = new PhotonStream(false, (object[])Wire.From(content[1]));
                        var info = new PhotonMessageInfo(message.Timestamp, view);
                        foreach (IPunObservable observable in view.Observables())
                        {
                            observable.OnPhotonSerializeView(stream, info);
                        }
                    }
                    break;
                case InstantiateEvent:
                    NetworkInstantiate((string)content[0], (Vector3)Wire.From(content[1]), (Quaternion)Wire.From(content[2]), message.Actor,
                        (int[])Wire.From(content[3]), (object[])Wire.From(content[4]), message.Timestamp, out _);
                    break;
                case OwnershipEvent:
                    if (view != null)
                    {
                        view.OwnerActorNr = (int)content[1];
                    }
                    break;
            }
        }

        private static void SerializeViews()
        {
            foreach (PhotonView view in PhotonView.Registered)
            {
                SerializeView(view);
            }
        }

        private static void SerializeView(PhotonView view)
        {
            if (view == null || !view.IsMine || !view.gameObject.activeInHierarchy)
            {
                return;
            }
            var stream = new PhotonStream(true, null);
            var info = new PhotonMessageInfo(ServerTimestamp, view);
            try
            {
                foreach (IPunObservable observable in view.Observables())
                {
                    observable.OnPhotonSerializeView(stream, info);
                }
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
            if (stream.Count > 0)
            {
                _peer.RaiseEvent(SerializeEvent, new object[] { view.ViewID, Wire.To(stream.ToArray()) }, Peer.Others, false);
            }
        }

        /// <summary>
        /// Calls the [PunRPC] method of that name, private and inherited ones included, on every
        /// component of the view's object whose parameters fit.
        /// </summary>
        private static void ExecuteRpc(PhotonView view, string methodName, object[] parameters)
        {
            bool found = false;
            foreach (MonoBehaviour behaviour in view.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo method in RpcMethods(behaviour.GetType()).Where(method => method.Name == methodName))
                {
                    object[] arguments = MatchArguments(method.GetParameters(), parameters);
                    if (arguments == null)
                    {
                        continue;
                    }
                    found = true;
                    try
                    {
                        method.Invoke(behaviour, arguments);
                    }
                    catch (TargetInvocationException exception)
                    {
                        Debug.LogException(exception.InnerException);
                    }
                    break;
                }
            }
            if (!found)
            {
                string types = string.Join(", ", parameters.Select(parameter => parameter == null ? "null" : parameter.GetType().Name));
                Debug.LogError("PhotonView with ID " + view.ViewID + " has no (non-static) method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + types);
            }
        }

        private static MethodInfo[] RpcMethods(Type type)
        {
            if (!_rpcMethods.TryGetValue(type, out MethodInfo[] methods))
            {
                var found = new List<MethodInfo>();
                for (Type current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
                {
                    found.AddRange(current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(method => method.IsDefined(typeof(PunRPC), true)));
                }
                _rpcMethods[type] = methods = found.ToArray();
            }
            return methods;
        }

        /// <summary> Enums may arrive as their number, as Photon's wire gives them. </summary>
        private static object[] MatchArguments(ParameterInfo[] parameterInfos, object[] parameters)
        {
            // The counts must be equal, so a [PunRPC] method that ends with a PhotonMessageInfo
            // parameter never matches here. PUN fills that parameter itself with the sender and
            // timestamp.
            if (parameterInfos.Length != parameters.Length)
            {
                return null;
            }
            var arguments = new object[parameterInfos.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameterInfos[i].ParameterType;
                object argument = parameters[i];
                if (argument != null && type.IsEnum && argument.GetType() == Enum.GetUnderlyingType(type))
                {
                    argument = Enum.ToObject(type, argument);
                }
                else if (argument == null ? type.IsValueType : !type.IsInstanceOfType(argument))
                {
                    return null;
                }
                arguments[i] = argument;
            }
            return arguments;
        }

        // -- Helpers --

        private static bool OnMasterServer(string operation)
        {
            if (_state == ClientState.ConnectedToMaster)
            {
                return true;
            }
            Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }

        private static Dictionary<object, object> RoomProperties(RoomOptions options)
        {
            // Only MaxPlayers, IsVisible and IsOpen reach the cloud. PUN also sends the options'
            // CustomRoomProperties, lobby-visible property names and time-to-live values.
            options = options ?? new RoomOptions();
            return new Dictionary<object, object>
            {
                { Cloud.MaxPlayersKey, options.MaxPlayers },
                { Cloud.IsVisibleKey, options.IsVisible },
                { Cloud.IsOpenKey, options.IsOpen }
            };
        }

        private static Player FindPlayer(int actorNumber)
        {
            Player player = null;
            CurrentRoom?.Players.TryGetValue(actorNumber, out player);
            return player;
        }

        private static void Callback<T>(Action<T> call)
        {
            foreach (object target in _callbackTargets.ToArray())
            {
                if (target is T callbacks)
                {
                    call(callbacks);
                }
            }
        }
    }
}
