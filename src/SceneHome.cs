/*
 * Home scene-layer UI that routes button clicks by GameObject name. Init reads two flags from
 * UserModel once: IsAudit decides whether BtnNotOpened is activated, and IsFirstTimeOpenARScene
 * decides whether BtnAR first shows the help panel or goes straight to the camera check and
 * SceneAR. The other buttons open the audio guide (network permitting), about-us, settings, or the
 * not-opened panel.
 */
using FenraTo.UI;
using UnityEngine;

public class SceneHome : BaseUI
{
    private UserModel mUserModel;
    private bool isFirstTimeOpenARScene;
    private bool isAudit;
    GameObject btnNotOpened;
  
    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.scene;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.SceneHome;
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
        isAudit = mUserModel.IsAudit;
        

        btnNotOpened = transform.Find("Panel/Buttons/BtnNotOpened").gameObject;

        // The button is only ever activated here, so in audit mode its visibility is whatever the
        // prefab sets.
        if (!isAudit)
        {
            btnNotOpened.SetActive(true);
        }

        // The flag is cached once at start, so a later change in the model is not seen until this
        // UI starts again.
        isFirstTimeOpenARScene = mUserModel.IsFirstTimeOpenARScene;
    }

    private void ClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnAudioGuide":
                // Without a network connection, a Notice001 message is shown instead of the audio
                // guide.
                if (GetDeviceInformation.GetNetWoker() == EnumNetworkStatus.No)
                {
                    Singleton<UIManager>.Instance.OpenUIAnew(EnumUIType.Notice001, "当前没有网络，请检测网络是否打开！");
                }
                else
                {
                    Singleton<UIManager>.Instance.OpenUI(EnumUIType.PanelAudioGuide);
                }
                break;


            case "BtnAR":
                {
                    if (isFirstTimeOpenARScene)
                    {
                        // "Home" becomes PanelHelp's first scene argument; that panel's start
                        // button then handles the camera check and SceneAR.
                        Singleton<UIManager>.Instance.OpenUI(EnumUIType.PanelHelp, "Home");
                       
                    }
                    else
                    {
                       if (GetDeviceInformation.GetUserAuthorization(UserAuthorization.WebCam))
                        {
                            // Order: close the equipment-info tips, close this scene, open
                            // SceneAR, then publish OpenARDiscern with this object's name.
                            Singleton<UIManager>.Instance.CloseUI(EnumUIType.TipseQuipmentInfo);
                            Close();
                            Singleton<UIManager>.Instance.OpenUI(EnumUIType.SceneAR);
                            mUserModel.UpdateValue(Names.OpenARDiscern, transform.name);
                        }
                        else
                        {
                            Singleton<UIManager>.Instance.OpenUI(EnumUIType.PanelCameraPermissionsGuide);
                        }
                    }
                    break;
                }

            case "BtnAboutUs":
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.PanelAboutUs);
                break;

            case "BtnSetting":
                // This scene closes before SceneSetting opens, matching SceneSetting's BtnHome, so
                // the two scenes replace each other.
                Close();
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.SceneSetting);
                break;

            case "BtnNotOpened":
                Singleton<UIManager>.Instance.OpenUI(EnumUIType.PanelNotOpened);
                break;

            default:
                break;
        }
    }
}
