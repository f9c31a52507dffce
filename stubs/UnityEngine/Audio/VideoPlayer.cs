// Stand-in for Unity's VideoPlayer (UnityEngine.Video); no decoder: a played url lasts ClipLength seconds,
// then loopPointReached is raised (and the clip starts over when isLooping).
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        const float ClipLength = 5f;
        string m_Url;
        bool m_IsLooping;
        ushort m_TrackCount = 1;
        [NonSerialized] HashSet<ushort> m_Muted = new HashSet<ushort>();
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Time;

        public string url { get { return m_Url; } set { m_Url = value; } }
        public bool isLooping { get { return m_IsLooping; } set { m_IsLooping = value; } }
        public bool isPlaying { get { return m_Playing; } }
        public ushort controlledAudioTrackCount { get { return m_TrackCount; } set { m_TrackCount = value; } }

        public bool IsAudioTrackEnabled(ushort trackIndex) { return trackIndex < m_TrackCount; }
        public void SetDirectAudioMute(ushort trackIndex, bool mute) { if (mute) m_Muted.Add(trackIndex); else m_Muted.Remove(trackIndex); }
        public bool GetDirectAudioMute(ushort trackIndex) { return m_Muted.Contains(trackIndex); }

        public void Play() { if (!string.IsNullOrEmpty(m_Url)) m_Playing = true; }
        public void Stop() { m_Playing = false; m_Time = 0f; }

        void OnDisable() { Stop(); }

        void Update()
        {
            if (!m_Playing || (m_Time += Time.unscaledDeltaTime) < ClipLength) return;
            m_Time = 0f;
            m_Playing = m_IsLooping;
            loopPointReached?.Invoke(this);
        }
    }
}
