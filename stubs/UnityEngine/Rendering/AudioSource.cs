// Stands in for UnityEngine.AudioSource: no output; it keeps its settings and plays its clip for the clip's
// length in real time (forever when looping) until stopped.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;

        bool _playing;
        float _startTime;

        public AudioClip clip { set { m_Clip = value; } }
        public bool loop { set { m_Loop = value; } }

        public bool isPlaying
        {
            get { return _playing && m_Clip != null && (m_Loop || Time.unscaledTime - _startTime < m_Clip.length); }
        }

        // Like Unity, a disabled source does not start.
        public void Play()
        {
            if (!isActiveAndEnabled) return;
            _playing = true;
            _startTime = Time.unscaledTime;
        }

        public void Stop() { _playing = false; }

        // A one-shot plays over the source's clip without changing it; it is not counted by isPlaying.
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}
