// Stand-in of UnityEngine.AudioSource and AudioClip: they keep their values; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        bool m_playing;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        // Only a clip can play; none is packed here unless one is set.
        public bool isPlaying
        {
            get { return m_playing && (object)clip != null; }
        }

        public void Play()
        {
            m_playing = true;
        }

        public void Stop()
        {
            m_playing = false;
        }
    }
}
