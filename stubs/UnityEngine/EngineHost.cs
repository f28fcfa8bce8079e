// Stand-in for the Unity engine loop itself: the hosting API host/ and the other stand-ins drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs the engine's part: scene registry and loading, prefabs and resources, the frame step with the
    /// component lifecycle, coroutines, deferred destruction, cloning, and quitting.
    /// </summary>
    public static class EngineHost
    {
        internal enum State
        {
            Live,
            Pending,
            Prefab
        }

        /// <summary>Printed before every Debug line (the client's number when several run).</summary>
        public static string LogPrefix = "";

        /// <summary>Raised at the start of every Step, before Start and Update (network dispatch, physics).</summary>
        public static event Action EarlyUpdate;

        /// <summary>Set by Application.Quit; the host stops when it sees it.</summary>
        public static bool QuitRequested { get; private set; }

        internal static readonly List<string> SceneNames = new List<string>();
        internal static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        internal static Scene ActiveScene;

        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly List<Action> _builders = new List<Action>();
        private static readonly List<GameObject> _world = new List<GameObject>();
        private static readonly List<GameObject> _held = new List<GameObject>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<int, AsyncOperation>> _loads = new List<KeyValuePair<int, AsyncOperation>>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> _methods = new Dictionary<(Type, string), MethodInfo[]>();
        private static int _holdDepth;
        private static bool _sceneLoaded;
        private static int _prefabDepth;

        // -- Hosting API --

        /// <summary>Adds a scene at the next build index; its builder creates the scene's objects in code.</summary>
        public static void RegisterScene(string name, Action build)
        {
            // Scenes come from builders registered in code, and a scene's build index is its
            // registration order, where Unity reads scene assets listed in the build settings.
            SceneNames.Add(name);
            _builders.Add(build);
        }

        /// <summary>Makes an asset loadable with Resources.Load(path).</summary>
        public static void RegisterResource(string path, Object asset)
        {
            // Resources.Load in this stub reads this dictionary filled by the host, not asset
            // folders; registering the same path again replaces the earlier asset.
            Resources[path] = asset;
        }

        /// <summary>Builds a prefab: everything created inside build never wakes; its clones do.</summary>
        public static GameObject BuildPrefab(string name, Action<GameObject> build)
        {
            // Prefabs are built in code here. While the depth is above zero, Register returns
            // State.Prefab and adds nothing to the world, so these objects never wake, update or
            // show up in FindAll, and only their clones do. Nesting is counted, and the finally
            // restores the depth even when build throws.
            _prefabDepth++;
            try
            {
                GameObject root = new GameObject(name);
                build?.Invoke(root);
                return root;
            }
            finally
            {
                _prefabDepth--;
            }
        }

        /// <summary>Loads a scene at once (the host's first scene); an unknown name logs an error.</summary>
        public static void LoadScene(string name)
        {
            int index = SceneNames.IndexOf(name);
            if (CheckScene(index, name))
            {
                LoadNow(index);
            }
        }

        /// <summary>
        /// One frame: time, EarlyUpdate, Start, Update, coroutines, destruction, scene loads. The first
        /// frame of a scene starts its objects before EarlyUpdate, as the engine starts them before
        /// FixedUpdate, where Photon dispatches what arrived while the scene loaded.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            if (_sceneLoaded)
            {
                _sceneLoaded = false;
                StartPending();
            }
            // This stub has no FixedUpdate or LateUpdate. The host's EarlyUpdate handlers stand in
            // for work Unity does before Update, and Step calls only Start and Update on
            // components.
            EarlyUpdate?.Invoke();

            List<Component> running = StartPending();
            foreach (Component c in running)
            {
                if (c._started && IsRunning(c))
                {
                    Call(c, "Update");
                }
            }

            foreach (Coroutine co in _coroutines.ToArray())
            {
                // Coroutines resume once per Step, after Update. A WaitForSeconds is measured
                // against Time.time, and every other yielded value, including another Coroutine or
                // an AsyncOperation, waits just one frame, unlike Unity, which waits for those to
                // finish.
                if (!co._stopped && Time.frameCount >= co._resumeFrame && Time.time >= co._resumeTime)
                {
                    Advance(co);
                }
            }
            _coroutines.RemoveAll(co => co._stopped);

            FlushDestroys();

            foreach (KeyValuePair<int, AsyncOperation> load in _loads.ToArray())
            {
                AsyncOperation op = load.Value;
                if (op != null && op.progress < 0.9f)
                {
                    // Progress rises by a fixed 0.1 per Step up to 0.9 instead of following real
                    // loading work, so a load started at zero takes about nine Steps. Once it
                    // holds 0.9 with allowSceneActivation set, the scene is built in that same
                    // Step, and a null operation loads at the end of the next Step.
                    op.progress = Math.Min(0.9f, op.progress + 0.1f);
                }
                if (op == null || (op.progress >= 0.9f && op.allowSceneActivation))
                {
                    _loads.Remove(load);
                    LoadNow(load.Key);
                    op?.Complete();
                }
            }
        }

        // -- Engine internals used by the UnityEngine types --

        internal static State Register(GameObject go)
        {
            if (_prefabDepth > 0)
            {
                return State.Prefab;
            }
            _world.Add(go);
            if (_holdDepth > 0)
            {
                _held.Add(go);
                return State.Pending;
            }
            return State.Live;
        }

        // Starts the running components that have not started; gives every running component.
        private static List<Component> StartPending()
        {
            List<Component> running = new List<Component>();
            foreach (GameObject go in LiveObjects())
            {
                if (go.activeInHierarchy)
                {
                    running.AddRange(go._components);
                }
            }
            foreach (Component c in running)
            {
                if (!c._started && IsRunning(c))
                {
                    c._started = true;
                    Call(c, "Start");
                }
            }
            return running;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in _world.ToArray())
            {
                if (go._state == State.Live && !go._destroyed)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go._components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c._destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c._gameObject._state == State.Live && c._gameObject.activeInHierarchy)
            {
                Wake(c);
            }
        }

        internal static void Activated(GameObject go)
        {
            if (go._state != State.Live || !go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject d in ActiveHierarchy(go))
            {
                foreach (Component c in d._components.ToArray())
                {
                    if (!c._awoken)
                    {
                        Wake(c);
                    }
                    else if (IsEnabled(c) && d.activeInHierarchy)
                    {
                        Call(c, "OnEnable");
                    }
                }
            }
        }

        internal static void Deactivating(GameObject go)
        {
            if (go._state != State.Live || !go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject d in ActiveHierarchy(go))
            {
                foreach (Component c in d._components.ToArray())
                {
                    if (c._awoken && IsEnabled(c))
                    {
                        Call(c, "OnDisable");
                    }
                    StopCoroutines(c);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b._awoken && !b._destroyed && b._gameObject._state == State.Live && b._gameObject.activeInHierarchy)
            {
                Call(b, b.enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!Object.IsNull(obj) && !_toDestroy.Contains(obj))
            {
                _toDestroy.Add(obj);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { _owner = owner, _routine = routine };
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (co._owner == (object)owner)
                {
                    co._stopped = true;
                }
            }
        }

        internal static AsyncOperation RequestLoad(int index, string name, AsyncOperation op)
        {
            if (!CheckScene(index, name))
            {
                return null;
            }
            _loads.Add(new KeyValuePair<int, AsyncOperation>(index, op));
            return op;
        }

        internal static void Quit()
        {
            foreach (GameObject go in LiveObjects())
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c._awoken && go.activeInHierarchy)
                    {
                        Call(c, "OnApplicationQuit");
                    }
                }
            }
            // Application.Quit here only raises this flag after sending OnApplicationQuit; nothing
            // stops until the host sees QuitRequested and stops calling Step.
            QuitRequested = true;
        }

        /// <summary>
        /// Calls the method of that name taking the value (or nothing) on the component; false when it has none.
        /// </summary>
        public static bool CallMessage(Component c, string methodName, object value)
        {
            foreach (MethodInfo m in Methods(c.GetType(), methodName))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                {
                    Invoke(c, m, ps.Length == 0 ? null : new[] { value });
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike Unity, which copies through serialization, this copies fields by reflection.
        /// Engine-assembly components get every field not marked [NonSerialized]; other components
        /// get public or [SerializeField] fields that are not readonly. References to objects
        /// inside the cloned hierarchy are remapped to their clones, while other Object references
        /// are shared.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone = null;
            _holdDepth++;
            try
            {
                clone = CloneHierarchy(source, map);
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, pair.Value, from.GetType(), map);
                    }
                }
                clone.name = source.name + "(Clone)";
                clone.transform.SetParent(parent, false);
                if (parent == null)
                {
                    clone.transform.position = source.transform.position;
                    clone.transform.rotation = source.transform.rotation;
                }
            }
            finally
            {
                Release();
            }
            return (Object)map[original];
        }

        // -- Lifecycle --

        private static void Wake(Component c)
        {
            if (c._awoken || c._destroyed)
            {
                return;
            }
            c._awoken = true;
            Call(c, "Awake");
            if (IsEnabled(c) && !c._destroyed && c._gameObject.activeInHierarchy)
            {
                Call(c, "OnEnable");
            }
        }

        private static bool IsEnabled(Component c)
        {
            return !(c is Behaviour b) || b.enabled;
        }

        private static bool IsRunning(Component c)
        {
            return c._awoken && !c._destroyed && IsEnabled(c) && c._gameObject.activeInHierarchy;
        }

        private static List<GameObject> ActiveHierarchy(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddActive(go, list);
            return list;
        }

        private static void AddActive(GameObject go, List<GameObject> list)
        {
            if (!go.activeSelf)
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform._children.ToArray())
            {
                AddActive(child.gameObject, list);
            }
        }

        private static void AddAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform._children.ToArray())
            {
                AddAll(child.gameObject, list);
            }
        }

        /// <summary>Ends a hold (scene build or clone); when the outermost one ends, everything made in it wakes.</summary>
        private static void Release()
        {
            if (--_holdDepth > 0)
            {
                return;
            }
            List<GameObject> held = new List<GameObject>(_held);
            _held.Clear();
            foreach (GameObject go in held)
            {
                go._state = State.Live;
            }
            foreach (GameObject go in held)
            {
                if (!go._destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go._components.ToArray())
                    {
                        Wake(c);
                    }
                }
            }
        }

        private static void FlushDestroys()
        {
            while (_toDestroy.Count > 0)
            {
                Object obj = _toDestroy[0];
                _toDestroy.RemoveAt(0);
                if (!obj._destroyed)
                {
                    DestroyNow(obj);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is Transform t)
            {
                obj = t.gameObject;
            }
            if (obj is Component component)
            {
                if (IsRunning(component) || (component._awoken && IsEnabled(component) && component._gameObject.activeInHierarchy))
                {
                    Call(component, "OnDisable");
                }
                if (component._awoken)
                {
                    Call(component, "OnDestroy");
                }
                component._destroyed = true;
                StopCoroutines(component);
                component._gameObject._components.Remove(component);
                return;
            }
            if (!(obj is GameObject go))
            {
                obj._destroyed = true;
                return;
            }
            List<GameObject> all = new List<GameObject>();
            AddAll(go, all);
            if (go._state == State.Live && go.activeInHierarchy)
            {
                foreach (GameObject d in ActiveHierarchy(go))
                {
                    foreach (Component c in d._components.ToArray())
                    {
                        if (c._awoken && IsEnabled(c))
                        {
                            Call(c, "OnDisable");
                        }
                    }
                }
            }
            foreach (GameObject d in all)
            {
                foreach (Component c in d._components.ToArray())
                {
                    if (c._awoken)
                    {
                        Call(c, "OnDestroy");
                    }
                }
            }
            foreach (GameObject d in all)
            {
                foreach (Component c in d._components)
                {
                    c._destroyed = true;
                    StopCoroutines(c);
                }
                d._destroyed = true;
                _world.Remove(d);
            }
            go.transform.parent?._children.Remove(go.transform);
        }

        private static void Advance(Coroutine co)
        {
            try
            {
                if (!co._routine.MoveNext())
                {
                    co._stopped = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co._stopped = true;
                Debug.LogException(e);
                return;
            }
            co._resumeFrame = Time.frameCount + 1;
            co._resumeTime = co._routine.Current is WaitForSeconds wait ? Time.time + wait._seconds : 0f;
        }

        // -- Scenes --

        private static bool CheckScene(int index, string name)
        {
            if (index >= 0 && index < SceneNames.Count)
            {
                return true;
            }
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        private static void LoadNow(int index)
        {
            Scene previous = ActiveScene;
            foreach (GameObject go in _world.ToArray())
            {
                if (go.transform.parent == null && !go._dontDestroyOnLoad && !go._destroyed)
                {
                    Destroy(go);
                }
            }
            FlushDestroys();
            ActiveScene = new Scene { name = SceneNames[index], buildIndex = index };
            _holdDepth++;
            try
            {
                _builders[index]?.Invoke();
            }
            finally
            {
                Release();
            }
            _sceneLoaded = true;
            SceneManager.RaiseLoaded(previous, ActiveScene);
        }

        // -- Reflection: messages and cloning --

        private static MethodInfo[] Methods(Type type, string name)
        {
            if (!_methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(AllInstance))
                    {
                        if (m.Name == name && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition() && o.GetParameters().Length == m.GetParameters().Length))
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                _methods[(type, name)] = found;
            }
            return found;
        }

        private static void Call(Component c, string name)
        {
            foreach (MethodInfo m in Methods(c.GetType(), name))
            {
                if (m.GetParameters().Length == 0)
                {
                    Invoke(c, m, null);
                    return;
                }
            }
        }

        private static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component from in source._components)
            {
                if (!(from is Transform) && !from._destroyed)
                {
                    Component to = (Component)Activator.CreateInstance(from.GetType(), true);
                    to._gameObject = go;
                    go._components.Add(to);
                    map[from] = to;
                }
            }
            foreach (Transform child in source.transform._children)
            {
                CloneHierarchy(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>
        /// Copies the serialized fields (all fields for the engine's own components, except [NonSerialized]).
        /// </summary>
        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(AllInstance))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!engine && ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly)))
                    {
                        continue;
                    }
                    if (TryCopy(f.GetValue(from), engine, map, out object value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        private static bool TryCopy(object value, bool engine, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            Type type = value.GetType();
            if (value is Object o)
            {
                result = map.TryGetValue(o, out object clone) ? clone : o;
                return true;
            }
            if (value is Delegate)
            {
                return false;
            }
            // A UnityEvent field gets a new empty instance, so its listeners, persistent ones
            // included, are not carried over, unlike Unity's Instantiate, which copies persistent
            // listeners.
            if (IsUnityEvent(type))
            {
                result = Activator.CreateInstance(type, true);
                return true;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(TryCopy(source.GetValue(i), engine, map, out object item) ? item : source.GetValue(i), i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    copy.Add(TryCopy(element, engine, map, out object item) ? item : element);
                }
                result = copy;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, map);
                result = copy;
                return true;
            }
            return engine;
        }

        private static bool IsUnityEvent(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.Name == "UnityEventBase")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
