// Stand-in for Unity (UnityEngine): Transform and RectTransform, positions without rotation maths.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            // Adds the parent's position, ignoring the parent rotation and scale that Unity
            // applies.
            get { return parentField == null ? localPosition : parentField.position + localPosition; }
            set { localPosition = parentField == null ? value : value - parentField.position; }
        }

        public Vector3 eulerAngles
        {
            get { return parentField == null ? localEulerAngles : parentField.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentField == null ? value : value - parentField.eulerAngles; }
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value); }
        }

        /// <summary>
        /// Leaves localPosition unchanged, unlike Unity, whose SetParent keeps the world position
        /// by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            if (parentField != null)
            {
                parentField.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(this);
            }
            parentField = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.isAsset)
            {
                Engine.roots.Add(this);
            }
            Engine.ActivationChanged(gameObject, was);
        }

        /// <summary>
        /// Finds a child by name or by an "a/b/c" path, inactive ones too.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        /// <summary>
        /// Ignores relativeTo, unlike Unity, where Space.World turns about world axes.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Vector3 e = localEulerAngles + eulers;
            localEulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
        }

        private static float Wrap(float angle)
        {
            return (angle % 360 + 360) % 360;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; }
    }
}
