// Stands in for the Unity engine API: AudioClip, AudioSource, AudioListener. Nothing is heard; a
// source records what it was told and plays for the clip's length in simulated unscaled time.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private readonly float m_Length;

        // Clips come only from Resources; a clip with no file is a blank one of BlankLength seconds.
        internal const float BlankLength = 1f;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length { get { return m_Length; } }
        public bool isReadyToPlay { get { return true; } }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private bool m_Loop;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private bool m_Mute;
        private bool m_Playing;
        private double m_EndsAt;
        private double m_OneShotEndsAt;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }

        public bool isPlaying
        {
            get
            {
                double now = Time.unscaledClock + Engine.Epsilon;
                return (m_Playing && (m_Loop || now < m_EndsAt)) || now < m_OneShotEndsAt;
            }
        }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            m_Playing = true;
            m_EndsAt = Time.unscaledClock + m_Clip.length;
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEndsAt = 0;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            m_OneShotEndsAt = Math.Max(m_OneShotEndsAt, Time.unscaledClock + clip.length);
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
