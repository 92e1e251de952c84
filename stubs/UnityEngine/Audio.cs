// Stands in for the engine's audio (AudioSource, AudioListener): state holders; a clip "plays" for its length on the frame clock and no sound is made.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private bool m_playing;
        private bool m_paused;
        private float m_play_start;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public int priority { get; set; } = 128;

        public float time
        {
            get { return m_playing ? Time.unscaledTime - m_play_start : 0f; }
            set { m_play_start = Time.unscaledTime - value; }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_playing || m_paused) return false;
                if (loop) return true;
                return clip != null && time < clip.length;
            }
        }

        public void Play()
        {
            m_playing = true;
            m_paused = false;
            m_play_start = Time.unscaledTime;
        }

        public void Stop() { m_playing = false; m_paused = false; }
        /// <summary>
        /// Pause keeps the start time, so time runs on while paused and UnPause resumes further
        /// into the clip; Unity holds the playback position during a pause.
        /// </summary>
        public void Pause() { m_paused = true; }
        public void UnPause() { m_paused = false; }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }
}
