// Stand-in for Unity (UnityEngine): Resources beside the program, text, sound, WWW and materials.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        private static string Root
        {
            get { return Application.dataPath + "/Resources/"; }
        }

        private static string[] Extensions(Type type)
        {
            if (type == typeof(GameObject))
            {
                return new[] { ".prefab" };
            }
            if (type == typeof(AudioClip))
            {
                return new[] { ".wav" };
            }
            if (type == typeof(TextAsset))
            {
                return new[] { ".txt", ".xml", ".json", ".bytes" };
            }
            return new[] { ".prefab", ".wav", ".txt", ".xml", ".json", ".bytes" };
        }

        private static Object LoadFile(string file)
        {
            if (!cache.TryGetValue(file, out Object asset) || asset == null)
            {
                string ext = Path.GetExtension(file);
                asset = ext == ".prefab" ? Prefab.Parse(file) : ext == ".wav" ? new AudioClip(file) : (Object)new TextAsset(File.ReadAllText(file));
                asset.name = Path.GetFileNameWithoutExtension(file);
                cache[file] = asset;
            }
            return asset;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Extensions(systemTypeInstance).Select(e => Root + path + e).FirstOrDefault(File.Exists);
            return file == null ? null : LoadFile(file);
        }

        /// <summary>
        /// Every asset of the type in the folder and below it; empty when there is none.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Root + path;
            if (!Directory.Exists(dir))
            {
                return new T[0];
            }
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => Extensions(typeof(T)).Contains(Path.GetExtension(f))).Select(LoadFile).OfType<T>().ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList())
            {
                cache.Remove(key);
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Seconds, from the WAV header.
        /// </summary>
        public float length { get; private set; }

        internal AudioClip(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            int channels = BitConverter.ToInt16(data, 22);
            int rate = BitConverter.ToInt32(data, 24);
            int bits = BitConverter.ToInt16(data, 34);
            for (int i = 12; i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
            {
                if (System.Text.Encoding.ASCII.GetString(data, i, 4) == "data")
                {
                    length = BitConverter.ToInt32(data, i + 4) / (float)(rate * channels * bits / 8);
                }
            }
        }
    }

    /// <summary>
    /// Plays on the frame clock: isPlaying and time run until the clip's length is reached.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        /// <summary>
        /// Volume, mute and spatial blend are only stored and no sound is produced, unlike Unity's
        /// AudioSource.
        /// </summary>
        public float volume = 1;
        public float spatialBlend;
        [NonSerialized] private bool playing;
        [NonSerialized] private float startTime;

        public float time
        {
            get
            {
                if (!playing || clip == null)
                {
                    return 0;
                }
                float t = Time.time - startTime;
                return loop ? t % clip.length : Math.Min(t, clip.length);
            }
        }

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            playing = clip != null;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    /// <summary>
    /// Fetches an http(s) or file address at once, for its text or error.
    /// </summary>
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Always true, because the constructor fetches synchronously; Unity's WWW downloads in the
        /// background and becomes done later.
        /// </summary>
        public bool isDone { get { return true; } }
        /// <summary>
        /// Always null in this stub, while Unity's WWW gives the bundle downloaded from the
        /// address.
        /// </summary>
        public AssetBundle assetBundle { get { return null; } }

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file:"))
                {
                    text = File.ReadAllText(new Uri(url).LocalPath);
                    return;
                }
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }

    public class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }

        /// <summary>
        /// Does nothing here, whereas Unity unloads the bundle's data and, when the argument is
        /// true, the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field here; in Unity, reading material makes a per-renderer copy of the shared
        /// material on first use.
        /// </summary>
        public Material material = new Material();
    }
}
