// Stand-in for Unity (UnityEngine): the stand-in's own plain .prefab form, and Instantiate's copy.
//
// One line per object, parents before children:  [-]PATH: Component(field=value; ...) Component ...
// PATH is "." for the root (named after the file), else the path below it; "-" starts it inactive.
// Values: numbers, text, booleans, enum names, vectors and colours as "1 2 3", references as
// "@PATH" to an object of the same file (its component of the field's type), arrays split by ",".
// An object has a RectTransform when its line names one or a UI component.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Prefab
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        private static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
                types[name] = type ?? throw new FormatException("Unknown component " + name);
            }
            return type;
        }

        internal static GameObject Parse(string file)
        {
            var objects = new Dictionary<string, GameObject>();
            var values = new List<Tuple<Component, string, string>>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int colon = line.IndexOf(':');
                string path = line.Substring(0, colon).Trim();
                bool inactive = path.StartsWith("-");
                path = path.TrimStart('-');
                List<Tuple<string, string[]>> comps = ParseComponents(line.Substring(colon + 1));
                bool rect = comps.Any(c => c.Item1 == "RectTransform" || FindType(c.Item1).Namespace == "UnityEngine.UI");
                int slash = path.LastIndexOf('/');
                var go = new GameObject(path == "." ? Path.GetFileNameWithoutExtension(file) : path.Substring(slash + 1), rect, true);
                go.activeSelfField = !inactive;
                if (path != ".")
                {
                    Transform parent = objects[slash < 0 ? "." : path.Substring(0, slash)].transform;
                    go.transform.parentField = parent;
                    parent.children.Add(go.transform);
                }
                objects[path] = go;
                foreach (Tuple<string, string[]> comp in comps)
                {
                    Type type = FindType(comp.Item1);
                    Component c = typeof(Transform).IsAssignableFrom(type) ? go.transform : (Component)Activator.CreateInstance(type, true);
                    if (c != go.transform)
                    {
                        go.Attach(c);
                    }
                    foreach (string pair in comp.Item2)
                    {
                        int eq = pair.IndexOf('=');
                        values.Add(Tuple.Create(c, pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim()));
                    }
                }
            }
            GameObject root = objects["."];
            foreach (Tuple<Component, string, string> v in values)
            {
                SetMember(v.Item1, v.Item2, v.Item3, root);
            }
            return root;
        }

        private static List<Tuple<string, string[]>> ParseComponents(string text)
        {
            var comps = new List<Tuple<string, string[]>>();
            int i = 0;
            while (i < text.Length)
            {
                if (char.IsWhiteSpace(text[i]))
                {
                    i++;
                    continue;
                }
                int start = i;
                while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '(')
                {
                    i++;
                }
                string name = text.Substring(start, i - start);
                string[] pairs = new string[0];
                if (i < text.Length && text[i] == '(')
                {
                    int close = text.IndexOf(')', i);
                    pairs = text.Substring(i + 1, close - i - 1).Split(';').Where(p => p.Trim().Length > 0).ToArray();
                    i = close + 1;
                }
                comps.Add(Tuple.Create(name, pairs));
            }
            return comps;
        }

        private static void SetMember(Component c, string member, string raw, GameObject root)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(c, Convert(raw, f.FieldType, root));
                    return;
                }
            }
            PropertyInfo p = c.GetType().GetProperty(member);
            if (p == null)
            {
                throw new FormatException(c.GetType().Name + " has no member " + member);
            }
            p.SetValue(c, Convert(raw, p.PropertyType, root));
        }

        private static object Convert(string raw, Type type, GameObject root)
        {
            if (type.IsArray)
            {
                string[] parts = raw.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    array.SetValue(Convert(parts[i].Trim(), type.GetElementType(), root), i);
                }
                return array;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, raw);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string path = raw.TrimStart('@');
                Transform target = path == "." ? root.transform : root.transform.Find(path);
                if (target == null)
                {
                    throw new FormatException("No object at " + path + " in " + root.name);
                }
                return type == typeof(GameObject) ? target.gameObject : (object)target.gameObject.components.FirstOrDefault(type.IsInstanceOfType);
            }
            float[] n = type == typeof(string) ? null : raw.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s == "true" || s == "false" ? 0 : float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Vector2))
            {
                return new Vector2(n[0], n[1]);
            }
            if (type == typeof(Vector3))
            {
                return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            }
            if (type == typeof(Color))
            {
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            }
            return type == typeof(string) ? raw : System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies the tree and each component's public and [SerializeField] fields, references into
        /// the tree pointed at the copies; then Awake and OnEnable run on the active copies.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component sc && !(sc is Transform))
                {
                    CopyFields(sc, (Component)pair.Value, map);
                }
            }
            if (parent != null)
            {
                copy.transform.parentField = parent;
                parent.children.Add(copy.transform);
            }
            else
            {
                Engine.roots.Add(copy.transform);
            }
            foreach (GameObject g in Engine.Subtree(copy).Where(g => g.activeInHierarchy).ToList())
            {
                g.components.ForEach(Engine.Awaken);
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            Transform st = source.transform;
            var go = new GameObject(source.name, st is RectTransform, false);
            go.activeSelfField = source.activeSelfField;
            Transform dt = go.transform;
            dt.localPosition = st.localPosition;
            dt.localScale = st.localScale;
            dt.localEulerAngles = st.localEulerAngles;
            if (st is RectTransform sr)
            {
                ((RectTransform)dt).sizeDelta = sr.sizeDelta;
            }
            map[source] = go;
            map[st] = dt;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                {
                    ((Behaviour)nc).enabledField = b.enabledField;
                }
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children.Where(c => !c.destroyed))
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentField = dt;
                dt.children.Add(cc.transform);
            }
            return go;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    // A public readonly field is still copied here, while Unity's serializer skips
                    // readonly fields.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            // Any other reference value, such as a List or an instance of a [Serializable] class,
            // stays shared between original and copy, while Unity's Instantiate gives the copy its
            // own; a UnityEvent comes back empty, losing listeners Unity would copy.
            return value is UnityEvent ? new UnityEvent() : value;
        }
    }
}
