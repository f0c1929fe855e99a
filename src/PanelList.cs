/*
 * Sliding list panel in the UI framework's panel layer. OnStart subscribes to UserModel updates,
 * parks the panel 1000 units to the right and slides it in. BtnClose or Escape slides it out and
 * then closes it. Each update shows a return-to-top button once the scroll view is below 0.98
 * normalized. That button starts an eased scroll toward the top, which stops when it nears the top
 * or at the next mouse press.
 */
using DG.Tweening;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.UI;

public class PanelList : BaseUI
{
    private UserModel mUserModel;

    private ScrollRect srect;
    private bool isResetScrollRect;
    private bool isSliding;
    private float smooting = 5f;

    private GameObject panel;
    private GameObject btnReturnTop;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.panel;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PanelList;
    }


    protected override void OnStart()
    {
        base.OnStart();
        Init();
    }
    protected override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClosePanelAnimation();
        }

        // 判断用户是否在滑动
        if (isSliding && Input.GetMouseButtonDown(0))
        {
            isResetScrollRect = false;
            isSliding = false;
        }
        if (isResetScrollRect)
        {
            // 判读ScrollRect是否回到顶部
            if (Mathf.Abs(srect.verticalNormalizedPosition - 1) < 0.01f)
            {
                isResetScrollRect = false;
                isSliding = false;
            }
            // 使用插值算法使ScrollRect移动到顶部
            srect.verticalNormalizedPosition = Mathf.Lerp(srect.verticalNormalizedPosition, 1.1f, Time.deltaTime * smooting);
            // isSliding marks an active auto-scroll so the press check above can cancel it.
            isSliding = true;
        }
        // 判断返回顶部按钮的状态
        if (srect.verticalNormalizedPosition < 0.98f)
        {
            btnReturnTop.SetActive(true);
        }
        else
        {
            btnReturnTop.SetActive(false);
        }
    }

    protected override void OnClick(GameObject _listener, object _args, params object[] _params)
    {
        base.OnClick(_listener, _args, _params);
        ClickButton(_listener);
    }
    protected override void OnRelease()
    {
        base.OnRelease();
        // Removes the subscription made in Init.
        mUserModel.valueUpdateEvent -= OnValueUpdateEvenArgs;
    }

    private void Init()
    {
        mUserModel = ModelMgr.Instance.GetModel<UserModel>();
        mUserModel.valueUpdateEvent += OnValueUpdateEvenArgs;
        panel = transform.Find("Panel").gameObject;
        // The panel starts off-screen at x 1000 so OpenPanelAnimation can slide it to anchored (0,
        // 0).
        panel.transform.localPosition = new Vector3(1000, 0, 0);
        srect = transform.Find("Panel/ScrollRect").GetComponent<ScrollRect>();
        btnReturnTop = transform.Find("Panel/BtnReturnTop").gameObject;
        btnReturnTop.SetActive(false);
        OpenPanelAnimation();
    }

    private void ClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnClose":
                ClosePanelAnimation();
                break;
            case "BtnReturnTop":
                ResetScrollRect();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 打开界面动画
    /// </summary>
    private void OpenPanelAnimation()
    {
        panel.GetComponent<RectTransform>().DOAnchorPos(Vector3.zero, 0.2f);
    }
    /// <summary>
    /// 关闭界面动画
    /// </summary>
    private void ClosePanelAnimation()
    {
        panel.GetComponent<RectTransform>().DOAnchorPos(new Vector3(1000,0,0), 0.2f).OnComplete(()=> {
            // Close runs only after the slide-out tween completes, so the panel is not removed
            // mid-animation.
            Close();
        });
    }
    /// <summary>
    /// 重置ScrollRect，使其滚动到顶部
    /// </summary>
    private void ResetScrollRect()
    {
        isResetScrollRect = true;
        btnReturnTop.SetActive(false);
    }

    /// <summary>
    /// 属性发生改变
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="value"></param>
    private void OnValueUpdateEvenArgs(object obj, ValueUpdateEvenArgs value)
    {

    }
}
