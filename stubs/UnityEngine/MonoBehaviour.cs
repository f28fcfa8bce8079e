// Stand-in for Unity's UnityEngine.MonoBehaviour (plain engine replacement for this project).
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A scripted component: the engine calls its Awake, OnEnable, Start, Update... by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }
    }

    /// <summary>
    /// Base of the objects a coroutine can yield.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Suspends a coroutine until that much Time.time has passed.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine, as returned by StartCoroutine.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal float _resumeTime;
        internal int _resumeFrame;
        internal bool _stopped;
    }
}
