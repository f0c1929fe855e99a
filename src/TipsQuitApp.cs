/*
 * Quit-confirmation tips layer. On start it fades the mask to 0.6 alpha and scales the content in
 * after a 0.2 s delay. BtnConfirm quits the application, BtnClose closes immediately, and tapping
 * the mask plays the reverse animation before closing.
 */
using UnityEngine;
using FenraTo.UI;
using UnityEngine.UI;
using DG.Tweening;

public class TipsQuitApp : BaseUI
{
    private Image maskImage;
    private GameObject contentGo;
    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.Tips;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.TipsQuitApp;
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


    private void Init()
    {
        maskImage = transform.Find("Panel/BtnMask").GetComponent<Image>();
        contentGo = transform.Find("Panel/Content").gameObject;
        OpenPanelAnimation();
    }


    private void ClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnConfirm":
                {
                    // Application.Quit has no effect in the editor, so there the following Close
                    // is what removes the tips.
                    Application.Quit();
                    Close();
                    break;
                }
            case "BtnClose":
                {
                    Close();
                    break;
                }
            case "BtnMask":
                ClosePanelAnimation();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 开启动画
    /// </summary>
    private void OpenPanelAnimation()
    {
        maskImage.DOFade(0.6f, 0.3f);
        contentGo.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.2f);
    }

    /// <summary>
    /// 关闭面板动画
    /// </summary>
    private void ClosePanelAnimation()
    {
        contentGo.transform.DOScale(Vector3.zero, 0.3f);
        // Close waits for the mask fade, which ends at 0.5 s, after the content has finished
        // shrinking at 0.3 s.
        maskImage.DOFade(0f, 0.3f).SetDelay(0.2f).OnComplete(() =>
        {

            Close();

        });

    }
}
