/*
 * Shows a scrolling panel that slides in from the right, offers a button that glides back to the
 * top, and slides out before it closes. Init subscribes to the UserModel value event and OnRelease
 * unsubscribes, so the two must stay paired. Every frame, OnUpdate handles Escape, moves an active
 * return-to-top toward the top, and sets the button's visibility from the scroll position. Model
 * updates can also trigger the scroll reset or the close.
 */
using DG.Tweening;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelAboutUs : BaseUI
{

    private UserModel mUserModel;
    private ScrollRect srect;

    private DragClosePanel dragClosePanel;

    float smooting = 5;
    bool isResetScrollRect = false;
    bool isSliding = false;

    private GameObject panel;
    private GameObject btnReturnTop;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.panel;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PanelAboutUs;
    }

    protected override void OnStart()
    {
        base.OnStart();
        Init();
    }

    protected override void OnClick(GameObject _listener, object _args, params object[] _params)
    {
        base.OnClick(_listener, _args, _params);
        ClickButton(_listener);
    }

    protected override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);

        

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClosePanelAnimation();
        }

        // A mouse press while a return-to-top slide is running cancels it, so the user's own
        // scrolling is not pulled back up.
        if (isSliding && Input.GetMouseButtonDown(0))
        {
            isResetScrollRect = false;
            isSliding = false;
        }

        if (isResetScrollRect)
        {
            // In a vertical ScrollRect, 1 is the top; the slide stops once it is within 0.01 of
            // that.
            if (Mathf.Abs(srect.verticalNormalizedPosition - 1) < 0.01f)
            {
                isResetScrollRect = false;
                isSliding = false;
            }


            // Each frame moves deltaTime×5 of the remaining distance, about 8% at 60 fps. Starting
            // from 0, the view is near 0.5 after 8 frames.
            srect.verticalNormalizedPosition = Mathf.Lerp(srect.verticalNormalizedPosition, 1, Time.deltaTime * smooting);

            isSliding = true;
        }

        // This is recomputed every frame, so the button shows only while the view is more than 5%
        // away from the top.
        if (srect.verticalNormalizedPosition < 0.95f)
        {
            btnReturnTop.SetActive(true);
        }
        else
        {
            btnReturnTop.SetActive(false);
        }

    }

    protected override void OnRelease()
    {
        base.OnRelease();

        // Removes the handler added in Init so the model no longer calls into a released panel.
        mUserModel.valueUpdateEvent -= OnValueUpdateEvenArgs;
    }

    private void Init()
    {
        mUserModel = ModelMgr.Instance.GetModel<UserModel>();
        mUserModel.valueUpdateEvent += OnValueUpdateEvenArgs;
        dragClosePanel = GetComponent<DragClosePanel>();

        
        panel = transform.Find("Panel").gameObject;
        // Starts the panel 1000 units to the right. OpenPanelAnimation then tweens its anchored
        // position to zero over 0.2 s.
        panel.transform.localPosition = new Vector3(1000, 0, 0);

        OpenPanelAnimation();


        srect = transform.Find("Panel/Grid").GetComponent<ScrollRect>();

        
        btnReturnTop = transform.Find("Panel/BtnReturnTop").gameObject;
        btnReturnTop.SetActive(false);
    }

    #region 按钮点击事件

    void ClickButton(GameObject click)
    {
        switch (click.name)
        {
            //关闭按钮
            case "BtnClose":
                if (dragClosePanel != null)
                {
                    // Disables the DragClosePanel component, if there is one, before the slide-out
                    // starts.
                    dragClosePanel.enabled = false;
                }
                ClosePanelAnimation();
                break;

            //返回顶部
            case "BtnReturnTop":
                ResetScrollRect();
                break;

            default:
                break;
        }
    }

    #endregion


    #region 面板开关动画
    void OpenPanelAnimation()
    {
        panel.GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.2f);
    }

    void ClosePanelAnimation()
    {
        // Close runs only after the 0.2 s slide-out finishes.
        panel.GetComponent<RectTransform>().DOAnchorPos(new Vector3(1000, 0, 0), 0.2f).OnComplete(() =>
        {
            Close();
        });
    }
    #endregion


    private void ResetScrollRect()
    {
        //重置位置
        isResetScrollRect = true;
        btnReturnTop.SetActive(false);
    }


    #region 监听数量更新
    private void OnValueUpdateEvenArgs(object obj, ValueUpdateEvenArgs value)
    {
        // Reacts to two model keys. A double-click scrolls back to the top; a drag-close message
        // closes this panel only when its new value equals this object's name.
        if (value.key == Names.DoubleClick)
        {
            ResetScrollRect();
        }
        else if (value.key == Names.DragClosePanelName)
        {
            string close = value.newValue.ToString();
            if (close.Equals(transform.name))
            {
                ClosePanelAnimation();
            }
        }
    }
    #endregion
}
