/*
 * Drives a details panel for a recognized target. Start looks up its child UI, slides PanelMain in
 * from x = 1000, and loads an optional audio clip from Resources. Buttons play or stop the clip,
 * open the share panel, or close the details. While audio plays, Update mirrors the playback
 * position into the slider and restores the play button when the clip ends. Closing publishes to
 * UserModel and, after the slide-out, either destroys the object or publishes that the target
 * closed, depending on isDestroy.
 */
using DG.Tweening;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Particulars : MonoBehaviour
{

    public string AudionPath
    {
        get { return audionPath; }
        set { audionPath = value; }
    }

    /// <summary>
    /// "Audion/Null" marks no audio. AudionPath must be set before Start runs, because the clip is
    /// loaded only there.
    /// </summary>
    private string audionPath = "Audion/Null";

    public bool isDestroy { get; set; }

    private Button btnClose;
    private Button btnShare;
    private Button btnAudion;
    private Button btnCloseAudion;
    private bool isPlay = false;

    private static UnityAction am;

    private UserModel mUserModel;

    private GameObject audionButton;
    private AudioClip clip;
    private AudioSource audioSource;
    private GameObject panel;
    private Slider progressbar;
    private Text songMaxTime;
    private GameObject playPanel;

    void Start()
    {
        mUserModel = ModelMgr.Instance.GetModel<UserModel>();

        panel = transform.Find("PanelMain").gameObject;
        panel.transform.localPosition = new Vector3(1000f, 0f, 0f);
        audionButton = transform.Find("PanelMain/Panel/AudionButton").gameObject;
        progressbar = transform.Find("PanelMain/PlayPanel/Slider").GetComponent<Slider>();
        songMaxTime = transform.Find("PanelMain/PlayPanel/MaxTime").GetComponent<Text>();
        songMaxTime.text = "00:00";
        progressbar.value = 0f;
        audioSource = gameObject.GetComponent<AudioSource>();
        // Reuses an existing AudioSource or adds one, so there is always a source to play on.
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.playOnAwake = false;
        playPanel = transform.Find("PanelMain/PlayPanel").gameObject;
        playPanel.SetActive(false);

        btnClose = transform.Find("PanelMain/Panel/CloseButton/BtnClose").GetComponent<Button>();
        btnClose.onClick.AddListener(() =>
        {
            // The object's name identifies which target's details closed, both here and in the
            // slide-out callback.
            mUserModel.UpdateValue(Names.CloseImagesDiscernTargetDetails, transform.name);
            CloseUiPanelAnimation();
        });

        btnShare = transform.Find("PanelMain/Panel/ShareButton/BtnShare").GetComponent<Button>();
        btnShare.onClick.AddListener(() =>
        {
            UIManager.Instance.OpenUI(EnumUIType.PanelShare);
        });

        btnAudion = transform.Find("PanelMain/Panel/AudionButton/BtnAudion").GetComponent<Button>();
        btnAudion.onClick.AddListener(PlayAudion);

        btnCloseAudion = transform.Find("PanelMain/PlayPanel/CloseAudion").GetComponent<Button>();
        btnCloseAudion.onClick.AddListener(CloseAudion);

        // With the marker, the play button is hidden. With a path that Resources cannot resolve,
        // the clip stays null and PlayAudion returns early.
        if (AudionPath.Equals("Audion/Null"))
        {
            audionButton.SetActive(false);
            print("AudionPath:" + AudionPath);
        }
        else
        {
            clip = (AudioClip)Resources.Load(AudionPath, typeof(AudioClip));
        }
        OpenUiPanelAnimation();
    }

    private void Update()
    {
        if (isPlay && clip != null && audioSource != null)
        {
            progressbar.maxValue = clip.length;
            progressbar.value = audioSource.time;
            // A source that has stopped on its own means the clip finished, so the player UI is
            // reset.
            if (audioSource.isPlaying == false)
            {
                CloseAudion();
            }
        }
    }

    private void PlayAudion()
    {
        if (clip == null)
        {
            return;
        }
        playPanel.SetActive(true);
        audionButton.SetActive(false);
        audioSource.clip = clip;
        audioSource.Play();
        // Shows the length as mm:ss; for example, 125.4 s gives 02:05.
        songMaxTime.text = ((int)(clip.length / 60)).ToString("00") + ":" + ((int)(clip.length % 60)).ToString("00");
        isPlay = true;
    }

    private void CloseAudion()
    {
        isPlay = false;
        playPanel.SetActive(false);
        audionButton.SetActive(true);
        audioSource.Stop();
        songMaxTime.text = "00:00";
    }

    public void OpenUiPanelAnimation()
    {
        panel.GetComponent<RectTransform>().DOAnchorPos(Vector3.zero, 0.2f);
    }

    public void CloseUiPanelAnimation()
    {
        panel.GetComponent<RectTransform>().DOAnchorPos(new Vector3(1000f, 0f, 0f), 0.2f).OnComplete(() =>
        {
            CloseAudion();
            // isDestroy chooses between removing the object outright and telling listeners the
            // target closed.
            if (isDestroy)
            {
                Destroy(this.gameObject);
            }
            else
            {
                mUserModel.UpdateValue(Names.CloseImagesDiscernTarget, transform.name);
            }
        });
    }
}
