// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Clips that do not loop count as finished at once; in Unity they play until they end.
        /// </summary>
        public void Play() { isPlaying = m_Loop && m_Clip != null; }
        public void PlayOneShot(AudioClip clip) { }
    }
}
