// Stand-in for Unity (UnityEngine): the frame loop, script messages, invokes, coroutines and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    internal static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float repeat;
        }

        /// <summary>
        /// Each frame advances the clock by exactly this step, whereas Unity's Time.time follows
        /// the real duration of frames. Waits are therefore counted in thirtieths of a second: a
        /// 0.1 s WaitForSeconds resumes on the third frame after the yield.
        /// </summary>
        internal const float Step = 1f / 30f;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int pendingScene = -1;
        internal static AsyncOperation pendingOperation;
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Subtree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        /// <summary>
        /// Every object of the scene in hierarchy order.
        /// </summary>
        internal static IEnumerable<GameObject> AllObjects()
        {
            return roots.ToList().SelectMany(r => Subtree(r.gameObject));
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls a message by name; an exception is logged as an error and the frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string name, bool arg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                // The return value is dropped. A message written as an iterator, such as
                // IEnumerator Start, therefore runs none of its body, because calling an iterator
                // only creates it. Unity instead runs such a message as a coroutine.
                m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Broadcast(string name, bool arg = false)
        {
            foreach (MonoBehaviour mb in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                Send(mb, name, arg);
            }
        }

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour mb && !mb.destroyed)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                if (mb.enabled && !mb.onEnableSent && mb.gameObject.activeInHierarchy)
                {
                    mb.onEnableSent = true;
                    Send(mb, "OnEnable");
                }
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnableSent)
            {
                mb.onEnableSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive)
            {
                return;
            }
            foreach (GameObject g in Subtree(go))
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (wasActive)
                    {
                        Disable(mb);
                    }
                    else if (g.activeInHierarchy)
                    {
                        Awaken(mb);
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Resume(co);
            if (!co.done)
            {
                coroutines.Add(co);
            }
            return co;
        }

        private static void Resume(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = top.Current;
                co.yieldFrame = Time.frameCount;
                co.resumeAt = Time.time + (top.Current is WaitForSeconds w ? w.seconds : 0);
                return;
            }
            co.done = true;
        }

        private static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.yieldFrame || Time.time < co.resumeAt - 0.0001f)
            {
                return false;
            }
            switch (co.waitingOn)
            {
                case AsyncOperation op:
                    return op.isDone;
                case WWW www:
                    return www.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    return true;
            }
        }

        private static bool Alive(MonoBehaviour mb)
        {
            return mb != null && mb.gameObject.activeInHierarchy && mb.enabled;
        }

        /// <summary>
        /// One frame: Start for scripts not yet started, Update, invokes, coroutines, then the
        /// destroys and the scene load asked for during the frame.
        /// </summary>
        internal static void Frame()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * Step;
            List<MonoBehaviour> scripts = AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour mb in scripts.Where(s => !s.started))
            {
                if (Alive(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (Alive(mb) && mb.started)
                {
                    Send(mb, "Update");
                }
            }
            foreach (Invocation inv in invokes.ToList())
            {
                if (inv.owner == null)
                {
                    invokes.Remove(inv);
                }
                else if (Time.time >= inv.at - 0.0001f)
                {
                    if (inv.repeat > 0)
                    {
                        inv.at += inv.repeat;
                    }
                    else
                    {
                        invokes.Remove(inv);
                    }
                    Send(inv.owner, inv.method);
                }
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (Ready(co))
                {
                    Resume(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                AsyncOperation op = pendingOperation;
                pendingScene = -1;
                foreach (Transform root in roots.ToList().Where(r => !r.gameObject.keep))
                {
                    DestroyNow(root.gameObject);
                }
                Debug.Log("Scene loaded: " + scenes[index].Key);
                scenes[index].Value();
                op.isDone = true;
            }
        }

        /// <summary>
        /// OnDisable, then OnDestroy for a script that had woken.
        /// </summary>
        private static void Release(MonoBehaviour mb)
        {
            Disable(mb);
            if (mb.awoken)
            {
                Send(mb, "OnDestroy");
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null)
            {
                return;
            }
            if (o is GameObject go)
            {
                List<GameObject> all = Subtree(go).ToList();
                all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList().ForEach(Release);
                if (go.transform.parentField != null)
                {
                    go.transform.parentField.children.Remove(go.transform);
                }
                roots.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Release(mb);
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
        }
    }
}
