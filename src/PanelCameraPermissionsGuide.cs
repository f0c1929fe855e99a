/*
 * A modal guide panel that animates in on start and animates out when its mask is clicked. It
 * closes itself through BaseUI only after the exit tween ends.
 */
using DG.Tweening;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PanelCameraPermissionsGuide : BaseUI
{
    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.panel;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PanelCameraPermissionsGuide;
    }

    private Image maskImage;
    private GameObject contentGo;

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
            case "BtnMask":
                ClosePanelAnimation();
                break;
        }
    }

    private void OpenPanelAnimation()
    {
        // The mask fades to 0.6 alpha while the content waits 0.2 s and then grows to full scale,
        // about half a second in total.
        maskImage.DOFade(0.6f, 0.3f);
        contentGo.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.2f);
    }

    private void ClosePanelAnimation()
    {
        // Runs in reverse order: the content shrinks first, then the mask fades. Close runs in the
        // fade's completion callback, so the panel is not removed mid-animation.
        contentGo.transform.DOScale(Vector3.zero, 0.3f);
        maskImage.DOFade(0.0f, 0.3f).SetDelay(0.2f).OnComplete(() =>
        {
            Close();
        });
    }
}
