/*
 * Instance creates an object on first use that survives scene loads, and its Awake adds two
 * AudioSources: the first for music, the second for one-shot sounds. The mute switches only flip
 * each source's mute flag. Play calls therefore still set and start clips while muted, and the
 * sound resumes when switched back on.
 */
using UnityEngine;

namespace QFramework
{
    /// <summary>
    /// 背景音乐与音效；关闭后保持静音，直到再次开启。
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager mInstance;
        private AudioSource mMusic;
        private AudioSource mSound;

        public static AudioManager Instance
        {
            get
            {
                // Unity's bool test also fails for a destroyed instance, so a destroyed manager is
                // replaced by a new one.
                if (!mInstance)
                {
                    GameObject audio = new GameObject("AudioManager");
                    DontDestroyOnLoad(audio);
                    mInstance = audio.AddComponent<AudioManager>();
                }
                return mInstance;
            }
        }

        private void Awake()
        {
            mMusic = gameObject.AddComponent<AudioSource>();
            mSound = gameObject.AddComponent<AudioSource>();
        }

        #region 播放
        public void PlayMusic(string musicName, bool loop)
        {
            mMusic.clip = Resources.Load<AudioClip>(musicName);
            mMusic.loop = loop;
            mMusic.Play();
        }

        public void PlaySound(string soundName)
        {
            mSound.PlayOneShot(Resources.Load<AudioClip>(soundName));
        }
        #endregion

        #region 开关
        public void MusicOn()
        {
            mMusic.mute = false;
        }

        public void MusicOff()
        {
            mMusic.mute = true;
        }

        public void SoundOn()
        {
            mSound.mute = false;
        }

        public void SoundOff()
        {
            mSound.mute = true;
        }
        #endregion
    }
}
