/*
 * Plays one of five audio clips, each bound to a button under the scroll view's Buttons container.
 * Start reuses or adds an AudioSource, then wires each button to PlayAudion with a fixed clip
 * name. PlayAudion loads that clip from Resources under the "Audion/GuangzhouEnglish/" folder and
 * plays it, replacing whatever was playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuangzhouEnglish : MonoBehaviour {
    private AudioSource audioSource;
    private AudioClip audioClip;

    private string path = "Audion/GuangzhouEnglish/";
    private Button btnAudion01;
    private Button btnAudion02;
    private Button btnAudion03;
    private Button btnAudion04;
    private Button btnAudion05;

    void Start () {
        // An AudioSource already on the object is reused so its settings are kept; one is added
        // only if none exists.
        audioSource = gameObject.GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        // These hierarchy paths must match the prefab exactly. Button N is wired to the clip named
        // GuangzhouEnglishN.
        btnAudion01 = transform.Find("PanelMain/Panel/ScrollRect/Content/Buttons/BtnAudion01").GetComponent<Button>();
        btnAudion02 = transform.Find("PanelMain/Panel/ScrollRect/Content/Buttons/BtnAudion02").GetComponent<Button>();
        btnAudion03 = transform.Find("PanelMain/Panel/ScrollRect/Content/Buttons/BtnAudion03").GetComponent<Button>();
        btnAudion04 = transform.Find("PanelMain/Panel/ScrollRect/Content/Buttons/BtnAudion04").GetComponent<Button>();
        btnAudion05 = transform.Find("PanelMain/Panel/ScrollRect/Content/Buttons/BtnAudion05").GetComponent<Button>();
        btnAudion01.onClick.AddListener(() => {
            PlayAudion("GuangzhouEnglish1");
        });
        btnAudion02.onClick.AddListener(() => {
            PlayAudion("GuangzhouEnglish2");
        });
        btnAudion03.onClick.AddListener(() => {
            PlayAudion("GuangzhouEnglish3");
        });
        btnAudion04.onClick.AddListener(() => {
            PlayAudion("GuangzhouEnglish4");
        });
        btnAudion05.onClick.AddListener(() => {
            PlayAudion("GuangzhouEnglish5");
        });
    }

    /// <summary>
    /// 播放音频
    /// </summary>
    /// <param name="audionName"></param>
    private void PlayAudion(string audionName)
    {
        // Example: "GuangzhouEnglish3" loads the Resources path
        // "Audion/GuangzhouEnglish/GuangzhouEnglish3". The clip is loaded again on each click
        // instead of being cached, and assigning it and calling Play restarts playback from the
        // beginning.
        audioClip = (AudioClip)Resources.Load(path + audionName, typeof(AudioClip));
        audioSource.clip = audioClip;
        audioSource.Play();
    }
}
