// Stand-in for UnityEngine.AudioSource: holds its settings and whether it plays; no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        bool playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }

        public void Play() { playing = isActiveAndEnabled && m_Clip != null; }

        public void Stop() { playing = false; }

        /// <summary>
        /// PlayOneShot does nothing here; Unity plays the clip once over this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        void OnDisable() { playing = false; }
    }
}
