/*
 * The AR scanning scene UI. On start it clears the first-time AR flag, loops a scan-line tween and
 * schedules periodic tips. Its buttons either leave AR or open the target list.
 */
using DG.Tweening;
using FenraTo.UI;
using UnityEngine;

public class SceneAR : BaseUI
{
    private GameObject scan;
    private UserModel mUserModel;
    private GameObject titleGo;
    private GameObject tipsGo;
    private float showTipsTime = 30.0f;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.scene;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.SceneAR;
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
        mUserModel = ModelMgr.Instance.GetModel<UserModel>();
        //隐藏识别帮助提示特效
        mUserModel.IsFirstTimeOpenARScene = false;

        scan = transform.Find("Panel/Scan/lin").gameObject;
        // Yoyo with -1 loops plays the 3 s move back and forth without end.
        scan.GetComponent<RectTransform>().DOAnchorPos(new Vector3(1.3750f, -208f), 3).SetLoops(-1, LoopType.Yoyo);

        tipsGo = transform.Find("Panel/Tips").gameObject;
        titleGo = transform.Find("Panel/Title").gameObject;
        // The first call comes after 30 s, then every 30 s. Each call swaps the title for the tips
        // for 10 s.
        InvokeRepeating("ShowTips", showTipsTime, showTipsTime);
    }

    private void ClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnClose":
                // Listeners are told AR is closing before every UI is closed. The home scene and
                // equipment info open after CloseUIAll, so they are not closed with the rest.
                mUserModel.UpdateValue(Names.CloseARDiscern, transform);
                UIManager.Instance.CloseUIAll();
                UIManager.Instance.OpenUI(EnumUIType.SceneHome);
                UIManager.Instance.OpenUI(EnumUIType.TipseQuipmentInfo);
                break;
            case "BtnList":
                UIManager.Instance.OpenUI(EnumUIType.PanelList);
                break;
        }
    }

    private void ShowTips()
    {
        tipsGo.SetActive(true);
        titleGo.SetActive(false);
        Invoke("HidTips", 10.0f);
    }

    private void HidTips()
    {
        tipsGo.SetActive(false);
        titleGo.SetActive(true);
    }
}
