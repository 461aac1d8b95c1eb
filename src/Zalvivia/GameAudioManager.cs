using System.Collections.Generic;
using UnityEngine;

namespace Zalvivia
{
    /// <summary>
    /// Plays the music and the sound effects of the GameSoundData table. The on/off flags are the
    /// saved GameRecordData.MusicOn / SoundOn.
    /// </summary>
    public class GameAudioManager : MonoBehaviour
    {
        private static GameAudioManager _GameAudioManager;

        private AudioSource m_MusicSource;
        private AudioSource m_SfxSource;
        private readonly Dictionary<string, AudioClip> m_Clips = new Dictionary<string, AudioClip>();

        /// <summary>
        /// Created on first use on an object that survives scene loads.
        /// </summary>
        public static GameAudioManager Instantiate
        {
            get
            {
                if (_GameAudioManager == null)
                {
                    GameObject tObj = new GameObject("GameAudioManager");
                    DontDestroyOnLoad(tObj);
                    _GameAudioManager = tObj.AddComponent<GameAudioManager>();
                    _GameAudioManager.m_MusicSource = tObj.AddComponent<AudioSource>();
                    _GameAudioManager.m_SfxSource = tObj.AddComponent<AudioSource>();
                    _GameAudioManager.m_MusicSource.loop = true;
                    _GameAudioManager.MusicIsOn = GameRecordData.Instance.MusicOn;
                    _GameAudioManager.SoundIsOn = GameRecordData.Instance.SoundOn;
                }
                return _GameAudioManager;
            }
        }

        public bool MusicIsOn
        {
            get { return GameRecordData.Instance.MusicOn; }
            set
            {
                GameRecordData.Instance.MusicOn = value;
                m_MusicSource.mute = !value;
            }
        }

        public bool SoundIsOn
        {
            get { return GameRecordData.Instance.SoundOn; }
            set
            {
                GameRecordData.Instance.SoundOn = value;
                m_SfxSource.mute = !value;
            }
        }

        /// <summary>
        /// Plays a sound effect (the game asks for no looping one). A one-shot one overlaps whatever
        /// plays; any other one replaces the last effect.
        /// </summary>
        public void PlaySfx(string clip, bool loop = false, bool oneShot = false)
        {
            AudioClip tClip = GetClip(clip);
            if (tClip == null || !SoundIsOn)
            {
                return;
            }
            if (oneShot)
            {
                m_SfxSource.PlayOneShot(tClip);
            }
            else
            {
                m_SfxSource.clip = tClip;
                m_SfxSource.Play();
            }
        }

        /// <summary>
        /// Plays looping music; the same clip already playing goes on unless restart is set.
        /// </summary>
        public void PlayMusic(string clip, bool restart)
        {
            AudioClip tClip = GetClip(clip);
            if (tClip == null || (!restart && m_MusicSource.clip == tClip && m_MusicSource.isPlaying))
            {
                return;
            }
            m_MusicSource.clip = tClip;
            m_MusicSource.Play();
        }

        private AudioClip GetClip(string pPath)
        {
            if (string.IsNullOrEmpty(pPath))
            {
                return null;
            }
            AudioClip tClip;
            if (!m_Clips.TryGetValue(pPath, out tClip) || tClip == null)
            {
                tClip = Resources.Load<AudioClip>(pPath);
                m_Clips[pPath] = tClip;
            }
            return tClip;
        }
    }
}
