/*
 * Gives a GameObject one click listener that holds a single handler plus a stored argument and
 * parameters. When Unity's event system calls OnPointerClick, the handler receives the clicked
 * object and those stored values. Get reuses an existing listener, so each SetEventHandle replaces
 * the handler before it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace FenraTo.UI
{
    /// <summary>
    /// 触摸事件监听：点击对象时调用注册的处理函数
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
    {
        public delegate void OnTouchEventHandle(GameObject _listener, object _args, params object[] _params);

        private OnTouchEventHandle onClick;
        private object args;
        private object[] handleParams;

        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void SetEventHandle(EnumTouchEventType type, OnTouchEventHandle handle, object _args = null, params object[] _params)
        {
            // Other event types are ignored; OnClick is the only member of EnumTouchEventType.
            if (type == EnumTouchEventType.OnClick)
            {
                onClick = handle;
                args = _args;
                handleParams = _params;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick(gameObject, args, handleParams);
            }
        }
    }
}
