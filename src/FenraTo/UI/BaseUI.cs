/*
 * Base for the screens UIManager opens. Start routes the click of every child Button, shown or
 * hidden, to OnClick and then calls OnStart; Update hands the frame time to OnUpdate, and
 * OnDestroy calls OnRelease. UIManager reads GetLayerType to choose the parent, and Close hands
 * GetUIType back to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenraTo.UI
{
    /// <summary>
    /// 界面基类：按钮点击统一进入OnClick
    /// </summary>
    public abstract class BaseUI : MonoBehaviour
    {
        private object[] sceneArgs = new object[0];

        /// <summary>
        /// 打开界面时传入的参数，没有时为空数组
        /// </summary>
        public object[] SceneArgs
        {
            get { return sceneArgs; }
            // Null becomes an empty array, so subclasses can take SceneArgs.Length without a null
            // check.
            set { sceneArgs = value ?? new object[0]; }
        }

        public abstract EnumLayerType GetLayerType();

        public abstract EnumUIType GetUIType();

        private void Start()
        {
            // Inactive buttons are routed too, so they work once shown.
            Button[] buttons = GetComponentsInChildren<Button>(true);
            for (int i = 0; i < buttons.Length; i++)
            {
                // This overwrites any click handler set earlier on that button, leaving the stored
                // argument null and the parameters empty.
                EventTriggerListener.Get(buttons[i].gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnClick);
            }
            OnStart();
        }

        private void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        private void OnDestroy()
        {
            OnRelease();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate(float deltaTime)
        {
        }

        protected virtual void OnRelease()
        {
        }

        protected virtual void OnClick(GameObject _listener, object _args, params object[] _params)
        {
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void Close()
        {
            UIManager.Instance.CloseUI(GetUIType());
        }
    }
}
