/*
 * Help panel that slides in from x = 1000 over 0.3 s, then reveals three steps one after another,
 * the line, and the start button. It closes by sliding back out and only then calling Close.
 * Escape, BtnClose, or a UserModel update whose key is DragClosePanelName and whose value equals
 * this object's name all trigger the close. BtnStart checks camera authorization: with it, all UI
 * is closed and SceneAR opens; without it, the permission guide opens. The handler is subscribed
 * in Init and removed in OnRelease.
 */
using UnityEngine;
using FenraTo.UI;
using UnityEngine.UI;
using DG.Tweening;

public class PanelHelp : BaseUI
{
   private UserModel mUserModel;
    private string openUiName;
    private GameObject panel;
    private GameObject stepImage01;
    private GameObject stepText01;
    private GameObject stepImage02;
    private GameObject stepText02;
    private GameObject stepImage03;
    private GameObject stepText03;
    private GameObject line;
    private GameObject btnStart;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.panel;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PanelHelp;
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
    }

    protected override void OnRelease()
    {
        base.OnRelease();

        // Pairs with the subscription in Init, so the model stops calling into a released panel.
        mUserModel.valueUpdateEvent -= OnValueUpdateEvenArgs;
    }

    private void Init()
    {
        mUserModel = ModelMgr.Instance.GetModel<UserModel>();
        mUserModel.valueUpdateEvent += OnValueUpdateEvenArgs;

        panel = transform.Find("Panel").gameObject;
        // Moves the panel off to the right; OpenPanelAnimation tweens its anchor back to zero, and
        // ClosePanelAnimation returns it to this same offset.
        panel.transform.localPosition = new Vector3(1000, 0, 0);

        // This runs before the step fields below are assigned. That still works because they are
        // only read in the OnComplete callback, 0.3 s later.
        OpenPanelAnimation();

        // The first open argument names the caller, for example "Home" from SceneHome or "Setting"
        // from SceneSetting, so at least one argument must be passed.
        openUiName = SceneArgs[0].ToString();

        stepImage01 = transform.Find("Panel/StepImage01").gameObject;
        stepText01= transform.Find("Panel/StepText01").gameObject;
        stepImage02= transform.Find("Panel/StepImage02").gameObject;
        stepText02 = transform.Find("Panel/StepText02").gameObject;
        stepImage03= transform.Find("Panel/StepImage03").gameObject;
        stepText03 = transform.Find("Panel/StepText03").gameObject;
        line = transform.Find("Panel/line").gameObject;
        btnStart = transform.Find("Panel/BtnStart").gameObject;

        // The images and button start at zero scale so the DOScale calls to one in
        // OpenPanelAnimation grow them in.
        stepImage01.transform.localScale = Vector3.zero;
        stepImage02.transform.localScale = Vector3.zero;
        stepImage03.transform.localScale = Vector3.zero;
        btnStart.transform.localScale = Vector3.zero;
    }

    private void ClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnClose":


                // The component is looked up twice; the null check keeps the second lookup from
                // being dereferenced when no DragClosePanel is attached.
                if (transform.GetComponent<DragClosePanel>() != null)
                {
                    transform.GetComponent<DragClosePanel>().enabled = false;
                }

                ClosePanelAnimation();

                break;
            case "BtnStart":
                {
                    if (GetDeviceInformation.GetUserAuthorization(UserAuthorization.WebCam))
                    {
                        // Every open UI is closed before SceneAR opens. OpenARDiscern is then
                        // published with this object's name as its value.
                        Singleton<UIManager>.Instance.CloseUIAll();
                        Singleton<UIManager>.Instance.OpenUI(EnumUIType.SceneAR);
                        mUserModel.UpdateValue(Names.OpenARDiscern, transform.name);
                    }
                    else
                    {
                        Singleton<UIManager>.Instance.OpenUI(EnumUIType.PanelCameraPermissionsGuide);
                    }
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// 开启动画
    /// </summary>
    private void OpenPanelAnimation()
    {
        // Timing after the 0.3 s slide: step 1 starts at once, step 2 after 0.2 s, step 3 after
        // 0.4 s, the line after 0.5 s, and the button after 0.6 s. Each tween lasts 0.2 s, so the
        // button settles 0.8 s after the slide ends.
        panel.GetComponent<RectTransform>().DOAnchorPos(Vector3.zero, 0.3f).OnComplete(()=>
        {
            stepImage01.transform.DOScale(Vector3.one, 0.2f);
            stepImage02.transform.DOScale(Vector3.one, 0.2f).SetDelay(0.2f);
            stepImage03.transform.DOScale(Vector3.one, 0.2f).SetDelay(0.4f);

            stepText01.GetComponent<Text>().DOFade(1, 0.2f);
            stepText01.transform.Find("Text").GetComponent<Text>().DOFade(1, 0.2f);
            // Each step's icon image fades only to 0.2 alpha, while its texts fade to full
            // opacity.
            stepText01.transform.Find("Image").GetComponent<Image>().DOFade(0.2f, 0.2f);

            stepText02.GetComponent<Text>().DOFade(1, 0.2f).SetDelay(0.2f);
            stepText02.transform.Find("Text").GetComponent<Text>().DOFade(1, 0.2f).SetDelay(0.2f);
            stepText02.transform.Find("Image").GetComponent<Image>().DOFade(0.2f, 0.2f).SetDelay(0.2f);

            stepText03.GetComponent<Text>().DOFade(1, 0.2f).SetDelay(0.4f);
            stepText03.transform.Find("Text").GetComponent<Text>().DOFade(1, 0.2f).SetDelay(0.4f);
            stepText03.transform.Find("Image").GetComponent<Image>().DOFade(0.2f, 0.2f).SetDelay(0.4f);

            line.GetComponent<Image>().DOFade(1, 0.2f).SetDelay(0.5f);

            btnStart.transform.DOScale(Vector3.one, 0.2f).SetDelay(0.6f);
        });

    }

    /// <summary>
    /// 关闭面板动画
    /// </summary>
    private void ClosePanelAnimation()
    {
        // Close is deferred to the end of the slide-out so the panel stays visible while it moves
        // back to x = 1000.
        panel.GetComponent<RectTransform>().DOAnchorPos(new Vector3(1000, 0, 0), 0.3f).OnComplete(() =>
        {
            Close();
        });
    }

    private void OnValueUpdateEvenArgs(object obj, ValueUpdateEvenArgs value)
    {
        // Only updates with this key are considered, and only when newValue names this same
        // object, so other panels listening for the same key ignore it.
        if (value.key == Names.DragClosePanelName)
        {

            string name = value.newValue.ToString();
            if (name.Equals(transform.name))
            {
                ClosePanelAnimation();
            }
        }
    }
}
