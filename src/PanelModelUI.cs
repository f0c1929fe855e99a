/*
 * Button bar opened alongside a recognised model, taking a resource id and an audio path from
 * SceneArgs. OnStart subscribes to UserModel updates, finds its buttons, loads the clip unless the
 * path is "Audion/Null" and animates the buttons in. Details, Reset and Close post keyed values to
 * UserModel. Details is handled here by hiding the bar and instantiating the details prefab, and a
 * CloseImagesDiscernTargetDetails value brings the bar back. The audio button toggles playback and
 * swaps its play and stop icons, and OnUpdate resets the icons when a clip ends by itself.
 */
using DG.Tweening;
using FenraTo.UI;
using UnityEngine;

public class PanelModelUI : BaseUI
{
    private UserModel mUserModel;

    private RectTransform buttonAudion;
    private RectTransform buttonDetails;
    private RectTransform buttonReset;
    private RectTransform buttonClose;
    private GameObject audionIcon;
    private GameObject audionStopIcon;

    private bool isInit;
    private GameObject panel;
    private bool isPlay;
    private AudioClip clip;
    private AudioSource audioSource;
    private string detailsModelPath;
    private string resId;
    private string audionPath;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.panel;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PanelModelUI;
    }

    protected override void OnClick(GameObject _listener, object _args, params object[] _params)
    {
        base.OnClick(_listener, _args, _params);
        OnClickButton(_listener);
    }
    protected override void OnRelease()
    {
        base.OnRelease();
        // isInit guards the unsubscribe: if the panel is released before OnStart ran Init, there
        // is no subscription to remove.
        if (isInit)
        {
            mUserModel.valueUpdateEvent -= OnValueUpdateEvenArgs;
        }

    }
    protected override void OnStart()
    {
        base.OnStart();
        Init();
    }
    protected override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);
        // This detects a clip that finished on its own: isPlay is still true but the source has
        // stopped, so the icons flip back to play.
        if (isPlay && clip != null && audioSource != null && !audioSource.isPlaying)
        {
            isPlay = false;
            Audion(false);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        mUserModel = ModelMgr.Instance.GetModel<UserModel>();
        mUserModel.valueUpdateEvent += OnValueUpdateEvenArgs;
        // The flag is raised right after subscribing, which keeps OnRelease's unsubscribe matched
        // to a real subscription.
        isInit = true;
        audionIcon = transform.Find("Panel/ButtonAudion/Audion").gameObject;
        audionStopIcon = transform.Find("Panel/ButtonAudion/AudionStop").gameObject;
        audionStopIcon.SetActive(false);
        buttonAudion = transform.Find("Panel/ButtonAudion").GetComponent<RectTransform>();
        buttonDetails = transform.Find("Panel/ButtonDetails").GetComponent<RectTransform>();
        buttonReset = transform.Find("Panel/ButtonReset").GetComponent<RectTransform>();
        buttonClose = transform.Find("Panel/ButtonClose").GetComponent<RectTransform>();
        panel = transform.Find("Panel").gameObject;
        // Index 0 is the id and index 1 the "Audion/"-prefixed path, the same order LoadRes passes
        // to OpenUIAnew.
        resId = (string)SceneArgs[0];
        audionPath = (string)SceneArgs[1];
        audioSource = gameObject.GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.playOnAwake = false;
        // Example: id "A12" gives the details prefab path "ARPrefabs/ModelParticulars/A12".
        detailsModelPath = "ARPrefabs/ModelParticulars/" + resId;
        // "Audion/Null" results from an AudionPath of "Null". In that case no clip is loaded, the
        // audio button is hidden and the other buttons spread wider.
        if (audionPath.Equals("Audion/Null"))
        {
            OpenPanelUIAnimation(false);
            buttonAudion.gameObject.SetActive(false);
        }
        else
        {
            clip = (AudioClip)Resources.Load(audionPath, typeof(AudioClip));
            OpenPanelUIAnimation(true);
        }
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    /// <param name="click"></param>
    private void OnClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnClose":
                ClosePanelUIAnimation();
                break;
            case "BtnDetails":
                // The details view is opened by this panel's own handler when the posted value
                // comes back. Audio is stopped here while isPlay stays true; OnUpdate sees the
                // stopped source on the next frame and clears it.
                mUserModel.UpdateValue(Names.OpenImagesDiscernTargetDetails, transform.name);
                Audion(false);
                break;
            case "BtnReset":
                // ARManager handles this key by resetting the loaded model's "Model" child.
                mUserModel.UpdateValue(Names.ResetTargetModel, transform.name);
                break;
            case "BtnAudion":
                // Each press flips isPlay and applies the new state.
                isPlay = !isPlay;
                Audion(isPlay);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// 属性改变
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="value"></param>
    private void OnValueUpdateEvenArgs(object obj, ValueUpdateEvenArgs value)
    {
        switch (value.key)
        {
            case Names.OpenImagesDiscernTargetDetails://显示模型目标详情
                panel.SetActive(false);
                GameObject targetObj = Resources.Load(detailsModelPath) as GameObject;
                print(detailsModelPath);
                // The details copy has no parent, so these values place it at the world origin
                // with unit scale and no rotation.
                GameObject targetGameObj = Instantiate(targetObj);
                targetGameObj.transform.localPosition = Vector3.zero;
                targetGameObj.transform.localScale = Vector3.one;
                targetGameObj.transform.localEulerAngles = Vector3.zero;
                Particulars particulars = targetGameObj.GetComponent<Particulars>();
                if (particulars == null)
                {
                    particulars = targetGameObj.AddComponent<Particulars>();
                }
                particulars.AudionPath = audionPath;
                // The copy loaded by LoadRes gets isDestroy false; this details copy gets true.
                particulars.isDestroy = true;
                break;
            case Names.CloseImagesDiscernTargetDetails:
                panel.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 音频控制
    /// </summary>
    private void Audion(bool play)
    {
        if (play)
        {
            if (clip == null)
            {
                return;
            }
            // Assigning the clip and calling Play restarts playback from the beginning.
            audioSource.clip = clip;
            audioSource.Play();
            audionStopIcon.SetActive(true);
            audionIcon.SetActive(false);
        }
        else
        {
            audioSource.Stop();
            audionStopIcon.SetActive(false);
            audionIcon.SetActive(true);
        }

    }
    /// <summary>
    /// 打开面板动画
    /// </summary>
    private void OpenPanelUIAnimation(bool isShowAudionButton)
    {
        // Buttons start hidden, with Close at x -90 and the others at y -85, then tween to x 67
        // and y 50 over 0.2 s. With audio, the three bottom buttons sit at -100, 0 and 100;
        // without audio, Details and Reset move out to -200 and 200.
        buttonClose.anchoredPosition = new Vector3(-90, -54, 0);
        if (isShowAudionButton)
        {
            buttonDetails.anchoredPosition = new Vector3(-100, -85, 0);
            buttonReset.anchoredPosition = new Vector3(100, -85, 0);
            buttonAudion.anchoredPosition = new Vector3(0, -85, 0);
        }
        else
        {
            buttonDetails.anchoredPosition = new Vector3(-200, -85, 0);
            buttonReset.anchoredPosition = new Vector3(200, -85, 0);
        }
        buttonClose.DOAnchorPosX(67, 0.2f);
        buttonDetails.DOAnchorPosY(50, 0.2f);
        buttonReset.DOAnchorPosY(50, 0.2f);
        buttonAudion.DOAnchorPosY(50, 0.2f);

    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    private void ClosePanelUIAnimation()
    {
        buttonClose.DOAnchorPosX(-90, 0.2f);
        buttonDetails.DOAnchorPosY(-85, 0.2f);
        buttonReset.DOAnchorPosY(-85, 0.2f);
        // Only the audio button's tween carries the callback, but all four tweens last 0.2 s and
        // finish together. The panel then closes, and CloseImagesDiscernTarget makes ARManager
        // destroy the model and reopen the AR UI.
        buttonAudion.DOAnchorPosY(-85, 0.2f).OnComplete(()=> {
            Close();
            mUserModel.UpdateValue(Names.CloseImagesDiscernTarget, transform.name);
        });
    }
}
