// Stand-in for Unity's AudioClip, AudioSource and AudioSettings (UnityEngine); no audio device: a source
// "plays" for its clip's length on the engine's unscaled clock (AudioSettings.dspTime).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // Builders make named placeholder clips: length = lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioSettings
    {
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1f;
        bool m_Mute, m_Loop, m_PlayOnAwake = true;
        [NonSerialized] bool m_Playing;
        [NonSerialized] double m_Start, m_End = double.MaxValue, m_OneShotEnd;
        [NonSerialized] float m_Time;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        public bool isPlaying
        {
            get
            {
                double now = AudioSettings.dspTime;
                if (m_Playing && (now >= m_End || !m_Loop && (m_Clip == null || now - m_Start >= m_Clip.length)))
                {
                    m_Playing = false;
                    m_Time = 0f;
                }
                return m_Playing || now < m_OneShotEnd;
            }
        }

        // Playback position in the clip (seconds); set before Play to start there.
        public float time
        {
            get
            {
                if (!isPlaying || !m_Playing) return m_Time;
                double t = AudioSettings.dspTime - m_Start;
                return (float)(m_Loop && m_Clip.length > 0f ? t % m_Clip.length : t);
            }
            set { m_Time = value; if (m_Playing) m_Start = AudioSettings.dspTime - value; }
        }

        public void Play()
        {
            if (m_Clip == null) return;
            m_Playing = true;
            m_Start = AudioSettings.dspTime - m_Time;
            m_End = double.MaxValue;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0f;
            m_OneShotEnd = 0;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) m_OneShotEnd = Math.Max(m_OneShotEnd, AudioSettings.dspTime + clip.length);
        }

        public void SetScheduledEndTime(double time) { m_End = time; }

        void OnEnable() { if (m_PlayOnAwake && m_Clip != null) Play(); }

        void OnDisable() { Stop(); }
    }
}
