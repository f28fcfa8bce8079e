// Stand-in for Unity's UnityEngine.Events.UnityEvent types (plain engine replacement for this project).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Common base of the events: a list of runtime listeners, called in the order they were added.
    /// A listener added or removed while the event runs takes effect from the next Invoke.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();

        protected void AddDelegate(Delegate listener)
        {
            _listeners.Add(listener);
        }

        protected void RemoveDelegate(Delegate listener)
        {
            _listeners.Remove(listener);
        }

        /// <summary>
        /// Removes the runtime listeners (the editor's persistent calls stay in the engine).
        /// </summary>
        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        protected Delegate[] Snapshot()
        {
            return _listeners.ToArray();
        }
    }

    /// <summary>
    /// An event without arguments.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            foreach (Delegate listener in Snapshot())
            {
                ((UnityAction)listener)();
            }
        }
    }

    /// <summary>
    /// An event with one argument.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in Snapshot())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }
}
