// A stand-in for the Unity engine: audio sources and clips. There is no audio output: a source
// keeps its settings and whether it was told to play, and sounds nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A blank clip lasts no time.</summary>
        public float length
        {
            get { return 0f; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float time;
        private bool m_isPlaying;

        public bool isPlaying
        {
            get { return m_isPlaying; }
        }

        public void Play()
        {
            m_isPlaying = true;
        }

        public void Pause()
        {
            m_isPlaying = false;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }
    }
}
