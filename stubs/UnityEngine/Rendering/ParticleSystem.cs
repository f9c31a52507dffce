// Stand-in for Unity's ParticleSystem (UnityEngine); no particles, Play and Stop keep the state.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;
        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }
    }
}
