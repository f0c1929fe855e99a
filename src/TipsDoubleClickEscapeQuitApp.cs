/*
 * Shows a tip that fades its image and text to 0.8 alpha over 0.3 s, waits three seconds, then
 * fades them out and closes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FenraTo.UI;

public class TipsDoubleClickEscapeQuitApp : BaseUI
{
    private Image image;
    private Text text;

    private float closeTime = 3;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.Tips;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.TipsDoubleClickEscapeQuitApp;
    }


    protected override void OnStart()
    {
        base.OnStart();
        Init();
    }

    protected override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);

        // The countdown uses the deltaTime passed into OnUpdate; the close starts once, in the frame
        // it reaches zero.
        closeTime -= deltaTime;
        // Fires only in the frame that crosses zero. With closeTime 0.01 and deltaTime 0.016, the
        // new value is -0.006, and -0.006 + 0.016 > 0. In the next frame the second test fails.
        if (closeTime <= 0 && closeTime + deltaTime > 0)
        {
            ClosePanelAnimation();
        }

    }

    private void Init()
    {
        image = transform.Find ("Panel/Image").GetComponent<Image>();
        text = transform.Find ("Panel/Text").GetComponent<Text>();
        OpenPanelAnimation();
    }

    #region 屏幕中间提示是否退出应用

    void OpenPanelAnimation()
    {
        image.DOFade(0.8f, 0.3f);
        text.DOFade(0.8f, 0.3f);
    }

    void ClosePanelAnimation()
    {
        image.DOFade(0, 0.3f);
        // Close waits for the text fade, which runs alongside the image's fade.
        text.DOFade(0, 0.3f).OnComplete(() =>
        {
            Close();
        });
    }

    #endregion
}
