// Stand-in for Unity (UnityEngine.UI, .Events, .EventSystems): UI components and click events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        [NonSerialized] private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// Ignores which pointer button clicked, unlike Unity, whose Button reacts only to the left
        /// one.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        [SerializeField] private float m_Value;

        /// <summary>
        /// Kept between minValue and maxValue.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            // Clamps only, without the wholeNumbers rounding or onValueChanged event of Unity's
            // Slider.
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class ScrollRect : Behaviour
    {
        [SerializeField] private float m_Vertical = 1;

        /// <summary>
        /// 1 is the top, 0 the bottom.
        /// </summary>
        public float verticalNormalizedPosition
        {
            get { return m_Vertical; }
            set { m_Vertical = Mathf.Clamp01(value); }
        }
    }
}
