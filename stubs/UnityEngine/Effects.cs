// Stand-in for Unity's UnityEngine.ParticleSystem (plain engine replacement for this project).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A particle effect; here it only keeps whether it is playing.
    /// </summary>
    public class ParticleSystem : Component
    {
        [NonSerialized]
        private bool m_Playing;

        public bool isPlaying => m_Playing;

        public void Play()
        {
            m_Playing = true;
        }
    }
}
