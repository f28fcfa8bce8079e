// Stand-in for Unity's UnityEngine.VFX.VisualEffect (plain engine replacement for this project).
using System;

namespace UnityEngine.VFX
{
    /// <summary>
    /// A VFX Graph effect; here it only keeps whether it was played or stopped last.
    /// </summary>
    public class VisualEffect : Behaviour
    {
        [NonSerialized]
        private bool m_Playing;

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public bool HasAnySystemAwake()
        {
            return m_Playing && isActiveAndEnabled;
        }
    }
}
