/*
 * Applies mute and volume settings to AudioSources, which are registered in a background group and
 * an effect group, each keyed by name. Instance() lazily creates a host GameObject, and Awake also
 * makes any newly awakened copy the shared instance. The on/off flags and volumes are persisted in
 * PlayerPrefs, with on stored as 0 and off as 1. Open, Close and Volume write the setting first
 * and then push it to every registered source, pruning entries whose source was destroyed. Load
 * caches AudioClips from Resources by path. Clear empties both registries and that cache unless
 * the application is quitting.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace FenraTo.Audio
{
    public class AudioManage : MonoBehaviour
    {
        #region 变量

        //背景音乐集合
        private Dictionary<string, AudioSource> backgroundAudio;

        //音效集合
        private Dictionary<string, AudioSource> effectAudio;

        //单例
        private static AudioManage instance;

        /// <summary>
        /// Set by OnApplicationQuit so that Clear does nothing while the application shuts down.
        /// </summary>
        private bool isQuit;

        //是否开启背景音乐
        private bool isOpenBackgroundAudio = true;

        //是否开启音效
        private bool isOpenEffectAudio = true;

        //背景音乐音量
        private float backgroundAudioVolume = 1;

        //音效音量
        private float effectAudioVolume = 1;

        //音频
        private Hashtable sounds = new Hashtable();
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        private AudioManage()
        {
            // Both dictionaries are built when the component instance is constructed, so they
            // already exist when Add or Clear first runs.
            backgroundAudio = new Dictionary<string, AudioSource>();
            effectAudio = new Dictionary<string, AudioSource>();
        }

       

        /// <summary>
        /// 获取单例
        /// </summary>
        /// <returns></returns>
        public static AudioManage Instance()
        {
            // Unity's null comparison is also true for a destroyed instance, so a new host object
            // is created after the old one is destroyed. AddComponent runs Awake, which assigns
            // instance before this method does.
            if (instance == null)
            {
                instance = new GameObject("_SoundMange").AddComponent<AudioManage>();
            }

            return instance;
        }

        #endregion

        #region 属性

        /// <summary>
        /// Stored inverted: a stored 0 means on and any other value means off, so setting false
        /// writes 1 and reading 1 gives false. With no key yet, the field's default of true is
        /// returned; the setter only writes PlayerPrefs and never the field.
        /// </summary>
        public bool IsOpenBackgroundAudio
        {
            get
            {
                if (PlayerPrefs.HasKey("IsOpenBackgroundAudio"))
                {
                    if (PlayerPrefs.GetInt("IsOpenBackgroundAudio") == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return isOpenBackgroundAudio;
                }
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt("IsOpenBackgroundAudio", 0);
                }
                else
                {
                    PlayerPrefs.SetInt("IsOpenBackgroundAudio", 1);
                }
            }
        }

        /// <summary>
        /// Same 0-means-on encoding as the background flag, under its own key.
        /// </summary>
        public bool IsOpenEffectAudio
        {
            get
            {
                if (PlayerPrefs.HasKey("IsOpenEffectAudio"))
                {
                    if (PlayerPrefs.GetInt("IsOpenEffectAudio") == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return isOpenEffectAudio;
                }
            }
            set
            {
                if (value)
                {
                    PlayerPrefs.SetInt("IsOpenEffectAudio", 0);
                }
                else
                {
                    PlayerPrefs.SetInt("IsOpenEffectAudio", 1);
                }
            }
        }

        /// <summary>
        /// The getter reloads the cached field from PlayerPrefs whenever the key exists, and
        /// otherwise returns the default of 1. The setter saves and caches the value with no range
        /// check.
        /// </summary>
        public float BackgroundAudinVolume
        {
            get
            {
                if (PlayerPrefs.HasKey("BackgroundAudinVolume"))
                {
                    backgroundAudioVolume = PlayerPrefs.GetFloat("BackgroundAudinVolume");
                }

                return backgroundAudioVolume;
            }
            set
            {
                PlayerPrefs.SetFloat("BackgroundAudinVolume", value);
                backgroundAudioVolume = value;
            }
        }

        /// <summary>
        /// Works like the background volume, with its own key and cached field.
        /// </summary>
        public float EffectAudioVolume
        {
            get
            {
                if (PlayerPrefs.HasKey("EffectAudioVolume"))
                {
                    effectAudioVolume = PlayerPrefs.GetFloat("EffectAudioVolume");
                }
                return effectAudioVolume;
            }
            set
            {
                PlayerPrefs.SetFloat("EffectAudioVolume", value);
                effectAudioVolume = value;
            }
        }

     

        #endregion

        #region 公共方法

        /// <summary>
        /// 添加音乐
        /// </summary>
        /// <param name="type">音频类型</param>
        /// <param name="key">对象名</param>
        /// <param name="value">播放组件</param>
        public void Add(AudioType type, string key, AudioSource value)
        {
            // Types other than Background and Effect are ignored, here and in Romove, Close, Open
            // and Volume.
            if (type == AudioType.Background)
            {
                AddBackgroundAudio(key, value);
            }
            else if (type == AudioType.Effect)
            {
                AddEffectAudio(key, value);
            }
        }

        /// <summary>
        /// 移除播放中的音频
        /// </summary>
        /// <param name="key">资源名</param>
        public void Romove(AudioType type, string key)
        {
            // Only drops the registry entry; the AudioSource keeps playing with its current mute
            // and volume.
            if (type == AudioType.Background)
            {
                RemoveBackgroundAudio(key);
            }
            else if (type == AudioType.Effect)
            {
                RemoveEffectAudio(key);
            }
        }

        /// <summary>
        /// 关闭音频
        /// </summary> 
        public void Close(AudioType type)
        {
            // Closing persists the off state, so sources registered later are also muted when they
            // are added.
            if (type == AudioType.Background)
            {
                CloseBackgroundAudio();
            }
            else if (type == AudioType.Effect)
            {
                CloseEffectAudio();
            }
        }

        /// <summary>
        /// 开启音频
        /// </summary>
        public void Open(AudioType type)
        {
            // Opening unmutes every registered source of that type, including any that were muted
            // by other code.
            if (type == AudioType.Background)
            {
                OpenBackgroundAudio();
            }
            else if (type == AudioType.Effect)
            {
                OpenEffectAudio();
            }
        }

        /// <summary>
        /// 设置音量
        /// </summary>
        /// <param name="value">音量</param>
        public void Volume(AudioType type, float value)
        {
            // The value is saved first, so sources registered later pick it up through the volume
            // property.
            if (type == AudioType.Background)
            {
                SettingBackgroundAudioVolume(value);
            }
            else if (type == AudioType.Effect)
            {
                SettingEffectAudioVolume(value);
            }
        }

        /// <summary>
        /// 加载音频
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public AudioClip Load(string path)
        {
            // Repeated loads of the same path return the cached clip instead of calling Resources
            // again.
            return LoadAudioClip(path);
        }

        /// <summary>
        /// 清楚资源
        /// </summary>
        public void Clear()
        {
            // Cached clips are only dropped from the table, not unloaded, and registered sources
            // are not stopped or destroyed.
            if (isQuit) return;

            backgroundAudio.Clear();
            effectAudio.Clear();

            //释放sound
            sounds.Clear();
        }

        void OnDestroy()
        {
            Clear();
        }

        void OnApplicationQuit()
        {
            // Unity sends this before destroying objects at quit, so the OnDestroy that follows
            // skips Clear.
            isQuit = true;
        }

        void Awake()
        {
            // A later Awake replaces the reference, so the most recently awakened component is the
            // one Instance returns.
            instance = this;
        }

        void Start()
        {
            // Logs the effective settings once, read through the properties so that persisted
            // values are shown.
            print("SoundState! --- isOpenBackgroundAudio:" + IsOpenBackgroundAudio + " --- isOpenEffectAudio:" + IsOpenEffectAudio + " --- backgroundAudioVolume:" + BackgroundAudinVolume + " --- effectAudioVolume:" + EffectAudioVolume);
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// 添加背景音乐播放组件
        /// </summary>
        /// <param name="key">对象名</param>
        /// <param name="value">播放组件</param>
        private void AddBackgroundAudio(string key, AudioSource value)
        {
            // A repeated key or a null source is ignored, and the first registration is kept. Only
            // muting is applied here: a source that arrives muted stays muted even when background
            // audio is on.
            if (backgroundAudio.ContainsKey(key) || value == null)
            {
                return;
            }

            if (!IsOpenBackgroundAudio)
            {
                value.mute = true;
            }

            // The volume is always overwritten with the stored background volume, which defaults
            // to 1.
            value.volume = BackgroundAudinVolume;

            backgroundAudio.Add(key, value);
        }

        /// <summary>
        /// 添加音效播放组件
        /// </summary>
        /// <param name="key">对象名</param>
        /// <param name="value">播放组件</param>
        private void AddEffectAudio(string key, AudioSource value)
        {
            // Same rules as AddBackgroundAudio, checked against the effect settings.
            if (effectAudio.ContainsKey(key) || value == null)
            {
                return;
            }

            if (!IsOpenEffectAudio)
            {
                value.mute = true;
            }

            value.volume = EffectAudioVolume;

            effectAudio.Add(key, value);
        }

        /// <summary>
        /// 移除播放中的背景音频
        /// </summary>
        /// <param name="key">资源名</param>
        private void RemoveBackgroundAudio(string key)
        {
            // A missing key is a no-op.
            if (!backgroundAudio.ContainsKey(key))
            {
                return;
            }

            backgroundAudio.Remove(key);
        }
    
        /// <summary>
        /// 移除播放中的音效
        /// </summary>
        /// <param name="key">资源名</param>
        private void RemoveEffectAudio(string key)
        {
            if (!effectAudio.ContainsKey(key))
            {
                return;
            }
            effectAudio.Remove(key);
        }

        /// <summary>
        /// 关闭背景音乐
        /// </summary> 
        private void CloseBackgroundAudio()
        {
            // The flag is saved before the loop, so it holds even when no sources are registered.
            IsOpenBackgroundAudio = false;

            // The keys are copied into a list because removing from the dictionary while
            // enumerating its live key collection would throw.
            foreach (string key in new List<string>(backgroundAudio.Keys))
            {
                if (backgroundAudio[key] != null)
                {
                    backgroundAudio[key].mute = true;
                }
                else
                {
                    //键存在值为空的情况,可能Destory的情况导致
                    backgroundAudio.Remove(key);
                }
            }
        }

        /// <summary>
        /// 关闭音效
        /// </summary>
        private void CloseEffectAudio()
        {
            // Mirrors CloseBackgroundAudio for the effect registry.
            IsOpenEffectAudio = false;

            foreach (string key in new List<string>(effectAudio.Keys))
            {
                if (effectAudio[key] != null)
                {
                    effectAudio[key].mute = true;
                }
                else
                {
                    //键存在值为空的情况,可能Destory的情况导致
                    effectAudio.Remove(key);
                }
            }
        }

        /// <summary>
        /// 开启背景音乐
        /// </summary>
        private void OpenBackgroundAudio()
        {
            // Mirrors the close path: it sets mute to false and prunes destroyed sources in the
            // same way.
            IsOpenBackgroundAudio = true;

            foreach (string key in new List<string>(backgroundAudio.Keys))
            {
                if (backgroundAudio[key] != null)
                {
                    backgroundAudio[key].mute = false;
                }
                else
                {
                    //键存在值为空的情况,可能Destory的情况导致
                    backgroundAudio.Remove(key);
                }
            }

        }

        /// <summary>
        /// 开启音效
        /// </summary>
        private void OpenEffectAudio()
        {
            IsOpenEffectAudio = true;

            foreach (string key in new List<string>(effectAudio.Keys))
            {
                if (effectAudio[key] != null)
                {
                    effectAudio[key].mute = false;
                }
                else
                {
                    //键存在值为空的情况,可能Destory的情况导致
                    effectAudio.Remove(key);
                }
            }
        }

        /// <summary>
        /// 设置背景音乐的音量
        /// </summary>
        /// <param name="value">要设置的音量值</param>
        private void SettingBackgroundAudioVolume(float value)
        {
            // Example: Volume(Background, 0.5f) saves 0.5, sets every live background source to
            // 0.5, and gives 0.5 to later background registrations as well.
            BackgroundAudinVolume = value;

            foreach (string key in new List<string>(backgroundAudio.Keys))
            {
                if (backgroundAudio[key] != null)
                {
                    backgroundAudio[key].volume = value;
                }
                else
                {
                    //键存在值为空的情况,可能Destory的情况导致
                    backgroundAudio.Remove(key);
                }
            }
        }

        /// <summary>
        /// 设置音效的音量
        /// </summary>
        /// <param name="value">要设置的音量值</param>
        private void SettingEffectAudioVolume(float value)
        {
            EffectAudioVolume = value;

            foreach (string key in new List<string>(effectAudio.Keys))
            {
                if (effectAudio[key] != null)
                {
                    effectAudio[key].volume = value;
                }
                else
                {
                    //键存在值为空的情况,可能Destory的情况导致
                    effectAudio.Remove(key);
                }
            }
        }

        /// <summary>
        /// 加入资源--缓存
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void Add(string key, AudioClip value)
        {
            // Hashtable returns null for a missing key, so this check keeps Add from throwing on a
            // duplicate. Null clips are not cached, so a failed load is retried on the next
            // request.
            if (sounds[key] != null || value == null)
                return;

            sounds.Add(key, value);
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private AudioClip Get(string key)
        {
            // Null for an uncached key; the cast also yields null if the entry is not an
            // AudioClip.
            if (sounds[key] == null)
                return null;

            return sounds[key] as AudioClip;
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private AudioClip LoadAudioClip(string path)
        {
            // The cache is checked first. On a miss the clip is loaded from a Resources folder by
            // path and cached if found, so a missing clip yields null on every request.
            AudioClip sound = Get(path);
            if (sound == null)
            {
                sound = Resources.Load<AudioClip>(path);
                Add(path, sound);
            }

            return sound;
        }
        #endregion
    }
}
