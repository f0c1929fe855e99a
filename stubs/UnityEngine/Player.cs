// Stand-in for Unity's player (the host side): runs frames at a fixed step and plays typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public const string Commands = "click NAME | key KEY | drag X1 Y1 X2 Y2 [SECONDS] | touch X Y | pinch X Y D1 D2 [SECONDS] | "
            + "scroll VALUE | wait SECONDS | pause | resume | net none|wifi|mobile | battery LEVEL | camera allow|deny | "
            + "see TARGET | link URL | tree | quit";

        /// <summary>
        /// Registers a scene by name, in build order, as code that makes its objects.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// Loads a scene at once.
        /// </summary>
        public static void LoadScene(string name)
        {
            SceneManagement.SceneManager.LoadSceneAsync(name);
            Engine.EndOfFrame();
        }

        /// <summary>
        /// Destroys every object and forgets the scenes, the phone's state and the log.
        /// </summary>
        public static void Reset()
        {
            foreach (Transform root in Engine.roots.ToList())
            {
                Engine.DestroyNow(root.gameObject);
            }
            Engine.destroyQueue.Clear();
            Engine.invokes.Clear();
            Engine.coroutines.Clear();
            Engine.scenes.Clear();
            Engine.pendingScene = -1;
            Time.frameCount = 0;
            Time.time = 0;
            Input.Clear();
            Application.isQuitting = false;
            Application.reachabilityOverride = null;
            Application.cameraAllowed = true;
            SystemInfo.batteryOverride = null;
            Debug.lines.Clear();
        }

        public static void Frame()
        {
            Engine.Frame();
            Input.Clear();
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f && !Application.isQuitting; t += Engine.Step)
            {
                Frame();
            }
        }

        /// <summary>
        /// Plays commands until the input ends or the app quits, then quits.
        /// </summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!Application.isQuitting && (line = input.ReadLine()) != null)
            {
                Execute(line);
            }
            Application.Quit();
        }

        public static void Execute(string line)
        {
            string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#"))
            {
                return;
            }
            try
            {
                Execute(a);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Debug.LogWarning("Bad command '" + line.Trim() + "': " + Commands);
            }
        }

        private static float F(string[] a, int i, float otherwise = float.NaN)
        {
            return a.Length > i ? float.Parse(a[i], CultureInfo.InvariantCulture) : float.IsNaN(otherwise) ? throw new FormatException() : otherwise;
        }

        private static void Execute(string[] a)
        {
            switch (a[0])
            {
                case "click":
                    Click(a[1]);
                    break;
                case "key":
                    Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                    break;
                case "drag":
                    Gesture(new Vector2(F(a, 1), F(a, 2)), new Vector2(F(a, 3), F(a, 4)), 0, 0, F(a, 5, 0.5f));
                    return;
                case "touch":
                    Input.touchList = new[] { new Touch { position = new Vector2(F(a, 1), F(a, 2)), phase = TouchPhase.Began } };
                    break;
                case "pinch":
                    Vector2 c = new Vector2(F(a, 1), F(a, 2));
                    Gesture(c, c, F(a, 3), F(a, 4), F(a, 5, 0.5f));
                    return;
                case "scroll":
                    ScrollRect rect = Object.FindObjectOfType<ScrollRect>();
                    if (rect == null)
                    {
                        Debug.LogWarning("Nothing to scroll");
                        return;
                    }
                    rect.verticalNormalizedPosition = F(a, 1);
                    break;
                case "wait":
                    Wait(F(a, 1));
                    return;
                case "pause":
                    Engine.Broadcast("OnApplicationFocus", false);
                    Engine.Broadcast("OnApplicationPause", true);
                    break;
                case "resume":
                    Engine.Broadcast("OnApplicationPause", false);
                    Engine.Broadcast("OnApplicationFocus", true);
                    break;
                case "net":
                    Application.reachabilityOverride = a[1] == "none" ? NetworkReachability.NotReachable
                        : a[1] == "wifi" ? NetworkReachability.ReachableViaLocalAreaNetwork
                        : a[1] == "mobile" ? NetworkReachability.ReachableViaCarrierDataNetwork : throw new FormatException();
                    break;
                case "battery":
                    SystemInfo.batteryOverride = F(a, 1);
                    break;
                case "camera":
                    Application.cameraAllowed = a[1] == "allow" || (a[1] == "deny" ? false : throw new FormatException());
                    break;
                case "see":
                    if (!Vuforia.TrackableBehaviour.See(a[1]))
                    {
                        Debug.Log("Nothing seen: " + a[1]);
                    }
                    break;
                case "link":
                    UniWebView view = Object.FindObjectOfType<UniWebView>();
                    if (view == null)
                    {
                        Debug.LogWarning("No web view is open");
                        return;
                    }
                    view.Load(a[1]);
                    break;
                case "tree":
                    Console.Write(Tree());
                    break;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    Debug.LogWarning("Unknown command '" + a[0] + "': " + Commands);
                    return;
            }
            Frame();
        }

        private static string PathOf(GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
        }

        /// <summary>
        /// The topmost active object whose path ends with the name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy && !g.hidden)
                .LastOrDefault(g => PathOf(g) == name || PathOf(g).EndsWith("/" + name));
        }

        /// <summary>
        /// A tap reaches every click handler of the object, or of its nearest parent that has one.
        /// </summary>
        private static void Click(string name)
        {
            // The tap goes straight to the named object without a raycast, so something drawn over
            // it, or a Graphic or CanvasGroup that blocks raycasts, doesn't stop it, unlike
            // Unity's event system, which only sends a click to the object its raycast hits first.
            GameObject target = Find(name);
            if (target == null)
            {
                Debug.LogWarning("Nothing to click: " + name);
                return;
            }
            Vector3 p = target.transform.position;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                List<IPointerClickHandler> handlers = t.gameObject.components.OfType<IPointerClickHandler>()
                    .Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
                handlers.ForEach(h => h.OnPointerClick(new PointerEventData { position = new Vector2(p.x, p.y) }));
                if (handlers.Count > 0)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// A drag (distances 0) or a pinch: press, move over the seconds, release; touch 0 is also
        /// mouse button 0.
        /// </summary>
        private static void Gesture(Vector2 from, Vector2 to, float d1, float d2, float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Engine.Step));
            Vector2 last = from;
            float lastD = d1;
            for (int k = 0; k <= frames + 1; k++)
            {
                float t = Math.Min(k, frames) / (float)frames;
                Vector2 p = from + (to - from) * t;
                float d = d1 + (d2 - d1) * t;
                TouchPhase phase = k == 0 ? TouchPhase.Began : k > frames ? TouchPhase.Ended : TouchPhase.Moved;
                var first = new Touch { position = p - new Vector2(d / 2, 0), deltaPosition = p - last - new Vector2((d - lastD) / 2, 0), phase = phase };
                var second = new Touch { fingerId = 1, position = p + new Vector2(d / 2, 0), deltaPosition = p - last + new Vector2((d - lastD) / 2, 0), phase = phase };
                Input.touchList = d1 > 0 || d2 > 0 ? new[] { first, second } : new[] { first };
                Input.mousePosition = first.position;
                Input.mouseDown = k == 0;
                Input.mouseHeld = k <= frames;
                Input.mouseUp = k > frames;
                last = p;
                lastD = d;
                Frame();
            }
        }

        /// <summary>
        /// The active objects, one a line indented by depth, with what a user would see of them.
        /// </summary>
        public static string Tree()
        {
            var sb = new StringBuilder();
            foreach (Transform root in Engine.roots.Where(r => r.gameObject.activeInHierarchy && !r.gameObject.hidden))
            {
                Write(sb, root, 0);
            }
            return sb.ToString();
        }

        private static void Write(StringBuilder sb, Transform t, int depth)
        {
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            if (t.localPosition != Vector3.zero)
            {
                sb.Append(" pos=").Append(t is RectTransform r ? r.anchoredPosition.ToString() : t.localPosition.ToString());
            }
            if (t.localScale != Vector3.one)
            {
                sb.Append(" scale=").Append(t.localScale);
            }
            if (t.localEulerAngles != Vector3.zero)
            {
                sb.Append(" rot=").Append(t.localEulerAngles);
            }
            foreach (Component c in t.gameObject.components.Where(c => !c.destroyed))
            {
                if (c is Text text)
                {
                    sb.Append(" \"").Append(text.text).Append('"');
                }
                if (c is Graphic g && g.color.a != 1)
                {
                    sb.Append(" alpha=").Append(Mathf.Format(g.color.a));
                }
                if (c is Slider s)
                {
                    sb.Append(" value=").Append(Mathf.Format(s.value));
                }
                if (c is ScrollRect sr && sr.verticalNormalizedPosition != 1)
                {
                    sb.Append(" scroll=").Append(Mathf.Format(sr.verticalNormalizedPosition));
                }
                if (c is AudioSource a && a.isPlaying)
                {
                    sb.Append(" playing=").Append(a.clip.name).Append(" at ").Append(Mathf.Format(a.time));
                }
                if (c is UniWebView w && w.visible)
                {
                    sb.Append(" showing=").Append(w.url);
                }
            }
            sb.AppendLine();
            foreach (Transform child in t.children.Where(c => c.gameObject.activeInHierarchy))
            {
                Write(sb, child, depth + 1);
            }
        }
    }
}
