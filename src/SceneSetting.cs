/*
 * Settings scene-layer UI that routes clicks by GameObject name. BtnHelp opens PanelHelp with
 * "Setting" as its first argument, and BtnQuitApp opens the quit confirmation tips over this
 * scene. BtnHome closes this scene and then opens SceneHome, mirroring SceneHome's BtnSetting.
 */
using UnityEngine;
using FenraTo.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SceneSetting : BaseUI
{
    private Transform buttonsTransform;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.scene;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.SceneSetting;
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
        // Cached from the Panel/Buttons path at start.
        buttonsTransform = transform.Find("Panel/Buttons");
    }

    private void ClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnHelp":
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.PanelHelp, "Setting");
                break;
            case "BtnQuitApp":
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.TipsQuitApp);
                break;
            case "BtnHome":
                Close();
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.SceneHome);
                break;
            default:
                break;
        }
    }
}
