/*
 * A share sheet. On start it takes the image URL from UserModel and slides its button bar up over
 * a dimming mask. Each platform button hands that URL to ShareManager and then runs the same exit
 * animation that BtnClose uses, which ends by closing the panel.
 */
using cn.sharesdk.unity3d;
using DG.Tweening;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class PanelShare : BaseUI
{
    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.panel;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PanelShare;
    }

    private UserModel mUserModel;
    private Image maskImage;
    private Image buttonImage;

    private string shareImageUrl;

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
        mUserModel = ModelMgr.Instance.GetModel<UserModel>();

        // The URL is read once here and never re-read while the panel is open.
        shareImageUrl = mUserModel.ShareImageUrl;

        // The close button's Image doubles as the dimming mask that gets faded.
        maskImage = transform.Find("Panel/BtnClose").GetComponent<Image>();
        buttonImage = transform.Find("Panel/Button").GetComponent<Image>();
        OpenPanelAnimation();
    }

    private void ClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnClose":
                ClosePanelAnimation();
                break;
            case "BtnWechatMoments":
                ShareImageUrl(PlatformType.WeChatMoments);
                break;
            case "BtnWechat":
                ShareImageUrl(PlatformType.WeChat);
                break;
            case "BtnWeibo":
                ShareImageUrl(PlatformType.SinaWeibo);
                break;
            case "BtnQQ":
                ShareImageUrl(PlatformType.QQ);
                break;
            case "BtnQzone":
                ShareImageUrl(PlatformType.QZone);
                break;
        }
    }

    private void OpenPanelAnimation()
    {
        maskImage.DOFade(0.6f, 0.3f);
        // The bar moves to anchored y 200 after a 0.2 s delay. Closing drops it to -350 before the
        // mask fades.
        buttonImage.GetComponent<RectTransform>().DOAnchorPosY(200f, 0.3f).SetDelay(0.2f);
    }

    private void ClosePanelAnimation()
    {
        buttonImage.GetComponent<RectTransform>().DOAnchorPosY(-350f, 0.3f);
        maskImage.DOFade(0.0f, 0.3f).SetDelay(0.2f).OnComplete(() =>
        {
            Close();
        });
    }

    public void ShareImageUrl(PlatformType palPlatformType)
    {
        // The sheet starts closing right after the share call returns; no result is checked.
        ShareManager.Instance.ShareImageUrl(shareImageUrl, palPlatformType);
        ClosePanelAnimation();
    }
}
