// Stand-in for Unity (UnityEngine): time, screen, input, application, device, player prefs and log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.Step;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280, where Unity reports the real screen size in pixels.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// The state of one frame, set by the player before the frame runs.
    /// </summary>
    public static class Input
    {
        internal static KeyCode keyDown;
        internal static bool mouseDown;
        internal static bool mouseHeld;
        internal static bool mouseUp;
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount
        {
            get { return touchList.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key && key != KeyCode.None;
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 ever answers here; Unity also reports buttons 1 and 2.
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        internal static void Clear()
        {
            keyDown = KeyCode.None;
            mouseDown = mouseHeld = mouseUp = false;
            touchList = new Touch[0];
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum UserAuthorization
    {
        WebCam = 1
    }

    public static class Application
    {
        /// <summary>
        /// The host's settings: null keeps this machine's state.
        /// </summary>
        public static NetworkReachability? reachabilityOverride;
        public static bool cameraAllowed = true;
        private static string persistentPath;

        public static bool isQuitting { get; internal set; }
        /// <summary>
        /// Fixed, where Unity gives the version from the player settings.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
        /// <summary>
        /// Android and not the editor wherever this runs, unlike Unity, which reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath
        {
            get { return persistentPath ?? dataPath + "/PersistentData"; }
            set { persistentPath = value; }
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                if (reachabilityOverride.HasValue)
                {
                    return reachabilityOverride.Value;
                }
                // Any working non-loopback interface counts as local area network, so a carrier
                // link is never reported, unlike Unity on a phone.
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            return mode != UserAuthorization.WebCam || cameraAllowed;
        }

        /// <summary>
        /// Ends the player after this frame.
        /// </summary>
        public static void Quit()
        {
            if (!isQuitting)
            {
                isQuitting = true;
                Debug.Log("Application.Quit");
                Engine.Broadcast("OnApplicationQuit");
            }
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadSceneAsync(index);
        }
    }

    public static class SystemInfo
    {
        public static float? batteryOverride;

        /// <summary>
        /// 0 to 1, or -1 where the machine has no battery.
        /// </summary>
        public static float batteryLevel
        {
            get
            {
                if (batteryOverride.HasValue)
                {
                    return batteryOverride.Value;
                }
                string dir = "/sys/class/power_supply";
                string bat = Directory.Exists(dir) ? Directory.GetDirectories(dir, "BAT*").FirstOrDefault() : null;
                return bat != null && File.Exists(bat + "/capacity") ? int.Parse(File.ReadAllText(bat + "/capacity").Trim()) / 100f : -1f;
            }
        }
    }

    /// <summary>
    /// Kept in a file under persistentDataPath, so they last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each set rewrites the file at once, where Unity writes prefs on PlayerPrefs.Save or
            // at quit.
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Writes to the console, warnings and errors marked; the host keeps the lines too.
    /// </summary>
    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();

        private static void Write(string mark, object message)
        {
            string line = mark + (message == null ? "Null" : message.ToString());
            lines.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("[warning] ", message);
        }

        public static void LogError(object message)
        {
            Write("[error] ", message);
        }
    }
}
