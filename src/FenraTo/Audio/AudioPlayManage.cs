/*
 * Plays AudioClips on a growing pool of AudioSources, each on its own GameObject. A play call
 * loads the clip through AudioManage's cache, then reuses the first source that is not playing or
 * creates a new one. The source is registered with AudioManage under the background or effect
 * type, so that type's mute and volume apply. Clear unregisters and destroys every pooled object,
 * and it runs on destroy unless the application is quitting.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FenraTo.Audio
{
    public class AudioPlayManage : MonoBehaviour
    {
        #region 变量

        //音频管理类单例
        private static AudioPlayManage instance;

        #endregion

        #region 私有变量

        /// <summary>
        /// Set in OnApplicationQuit so that Clear skips destroying sources during shutdown.
        /// </summary>
        private bool isQuit;

        /// <summary>
        /// Incremented on every play request, including ones whose clip fails to load, and used
        /// only to name new sources, so each name is unique. For example, if the third request
        /// needs a new source, that source is named Audio3.
        /// </summary>
        private int count;

        /// <summary>
        /// Holds every source this manager has created, playing or not; each source's GameObject
        /// name is its key in AudioManage.
        /// </summary>
        private List<AudioSource> sounds;
        #endregion

        #region 构造函数
        private AudioPlayManage()
        {
            sounds = new List<AudioSource>();
        }


     

        /// <summary>
        /// 获取单例
        /// </summary>
        /// <returns></returns>
        public static AudioPlayManage Instance
        {
            get
            {
                // A destroyed instance also compares equal to null, so a fresh host object is
                // created; Awake assigns instance during AddComponent.
                if (instance == null)
                {
                    instance = new GameObject("_SoundPlayMange").AddComponent<AudioPlayManage>();
                }
                return instance;
            }
        }

        void Awake()
        {
            // The most recently awakened component becomes the shared instance.
            instance = this;
        }

        void OnApplicationQuit()
        {
            isQuit = true;
        }

        /// <summary>
        /// 清楚资源
        /// </summary>
        public void Clear()
        {
            if (isQuit) return;

            //释放sound
            for (int i = 0; i < sounds.Count; i++)
            {
                // The source's object goes with it, and so do its registrations.
                AudioManage.Instance().Romove(AudioType.Background, sounds[i].name);
                AudioManage.Instance().Romove(AudioType.Effect, sounds[i].name);
                Destroy(sounds[i].gameObject);
            }
            // Once the list is emptied, the next play request creates new sources.
            sounds.Clear();
        }

        void OnDestroy()
        {
            Clear();
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 播放2d背景音乐
        /// </summary>
        /// <param name="path">音乐名</param>
        /// <param name="isLoop">是否循环播放</param>
        public void PlayBackgroundAudio2D(string path, bool isLoop)
        {
            // Position has no audible effect on a 2D source.
            PlayAudio(AudioType.Background, path, false, Vector3.zero, isLoop);
        }

        /// <summary>
        /// 播放2d音效
        /// </summary>
        /// <param name="path">音乐名</param>
        public void PlayEffectAudio2D(string path)
        {
            // Effects are never looped.
            PlayAudio(AudioType.Effect, path, false, Vector3.zero, false);
        }

        /// <summary>
        /// 播放3d背景音乐
        /// </summary>
        /// <param name="path">音乐名</param>
        /// <param name="position">播放位置</param>
        public void PlayBackgroundAudio3D(string path, Vector3 position, bool isLoop)
        {
            PlayAudio(AudioType.Background, path, true, position, isLoop);
        }

        /// <summary>
        /// 播放3d音效
        /// </summary>
        /// <param name="path">音乐名</param>
        /// <param name="position">播放位置</param>
        public void PlayEffectAudio3D(string path, Vector3 position)
        {
            PlayAudio(AudioType.Effect, path, true, position, false);
        }
        #endregion

        #region 私有方法

        private void PlayAudio(AudioType type, string path,
            bool is3D, Vector3 position, bool isLoop)
        {
            // Counted before loading, so failed requests still advance the naming counter.
            count++;

            //加载所需声音对象
            AudioClip ac = AudioManage.Instance().Load(path);
            // Nothing plays when the clip cannot be loaded.
            if (ac == null || path == null)
            {
                return;
            }

            StartPlaySoud(type, ac, is3D, position, isLoop);
        }

        private void StartPlaySoud(AudioType type, AudioClip ac, bool is3D, Vector3 position, bool isLoop)
        {
            //查看列表是否存在依然处于播放状态的音源组件
            if (sounds.Count != 0)
            {
                for (int i = 0; i < sounds.Count; i++)
                {
                    // The first stopped source in the list is reused and registered again under
                    // the new type, so that type's mute and volume apply.
                    if (!sounds[i].isPlaying)
                    {
                        // The previous type is not recorded, so the name is removed from both
                        // registries before it is registered again.
                        AudioManage.Instance().Romove(AudioType.Background, sounds[i].name);
                        AudioManage.Instance().Romove(AudioType.Effect, sounds[i].name);
                        // Unmuting first lets AudioManage.Add decide, since it mutes only when the
                        // new type is closed; without this, a source muted under its old type
                        // would stay muted.
                        sounds[i].mute = false;
                        AudioManage.Instance().Add(type, sounds[i].name, sounds[i]);
                        // A spatialBlend of 1 makes the source fully 3D, so its position
                        // affects how it sounds; 0 makes it 2D again.
                        sounds[i].spatialBlend = is3D ? 1 : 0;
                        sounds[i].transform.position = position;
                        sounds[i].clip = ac;

                        sounds[i].loop = isLoop;
                        sounds[i].Play();

                        return;
                    }
                }
            }


            //创建新声音播放组件
            AudioSource audioSource = new GameObject("Audio" + count).AddComponent<AudioSource>();

            //加入数据管理
            AudioManage.Instance().Add(type, audioSource.name, audioSource);

            // A new AudioSource starts as 2D, so spatialBlend only needs setting for 3D.
            if (is3D)
            {
                audioSource.spatialBlend = 1;
            }
            audioSource.transform.position = position;
            audioSource.clip = ac;

            // loop is false on a new source, so it is only set when looping is wanted.
            if (isLoop)
            {
                audioSource.loop = isLoop;
            }
            audioSource.Play();

            sounds.Add(audioSource);
        }
        #endregion
    }

}
