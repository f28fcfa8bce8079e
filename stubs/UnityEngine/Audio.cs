// Stand-in for Unity's UnityEngine.AudioClip and AudioSource (plain engine replacement for this project).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A sound asset; here a name and a length.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    /// <summary>
    /// Plays clips silently: it keeps the clip, loop and timing, so isPlaying is true from the
    /// (delayed) start until the clip's length has passed, for ever when looping, or until Stop.
    /// One-shots keep it playing for their own length.
    /// </summary>
    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        public bool loop;
        public bool playOnAwake = true;

        [NonSerialized]
        private float m_StartTime = float.PositiveInfinity;
        [NonSerialized]
        private bool m_Playing;
        [NonSerialized]
        private readonly List<KeyValuePair<AudioClip, float>> m_OneShots = new List<KeyValuePair<AudioClip, float>>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool isPlaying
        {
            get
            {
                return playingOneShots.Length > 0 || (m_Playing && Time.time >= m_StartTime && (loop || m_Clip == null || Time.time < m_StartTime + m_Clip.length));
            }
        }

        /// <summary>
        /// The playback position in seconds (wrapping round when looping).
        /// </summary>
        public float time
        {
            get
            {
                float played = isPlaying && m_Playing ? Time.time - m_StartTime : 0f;
                return loop && m_Clip != null && m_Clip.length > 0f ? played % m_Clip.length : played;
            }
        }

        /// <summary>
        /// Stand-in for the speaker (not an engine member): the one-shot clips still sounding.
        /// </summary>
        public AudioClip[] playingOneShots
        {
            get
            {
                m_OneShots.RemoveAll(shot => shot.Value <= Time.time);
                return m_OneShots.ConvertAll(shot => shot.Key).ToArray();
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (m_Clip == null)
            {
                return;
            }
            m_Playing = true;
            m_StartTime = Time.time + delay;
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShots.Clear();
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            m_OneShots.Add(new KeyValuePair<AudioClip, float>(clip, Time.time + clip.length));
        }

        // -- Monobehaviour Functions --

        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
