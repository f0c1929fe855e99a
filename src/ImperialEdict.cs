/*
 * Shows a full-screen effect, chosen by button name, over a fading mask. Start indexes the
 * children of "Effect" by name, hides the mask template and routes every child button through
 * ClickButton via EventTriggerListener. A click on a button whose name matches an effect hides the
 * button panel, fades in a copy of the mask, then instantiates the matching effect and shows
 * CloseEffect. CloseEffect reverses this: it hides the effect, fades the mask out, destroys both
 * copies and shows the panel again.
 */
using System.Collections.Generic;
using DG.Tweening;
using FenraTo.UI;
using UnityEngine;
using UnityEngine.UI;

public class ImperialEdict : MonoBehaviour {
    private ImperialEdictEffect imperialEdictEffect;
    private Button closeEffect;
    // 特效字典
    private Dictionary<string, GameObject> effetDic;
    // 遮罩图片
    private Image maskPrefab;
    private Image mask;
    // 遮罩UI面板
    private GameObject panelEffect;
    /// <summary>
    /// The dictionary is created in the constructor so it exists before Start fills it.
    /// </summary>
    private ImperialEdict()
    {
        effetDic = new Dictionary<string, GameObject>();
    }

    void Start () {
        panelEffect = transform.Find("PanelEffect").gameObject;
        maskPrefab = transform.Find("Background/Image").GetComponent<Image>();
        maskPrefab.gameObject.SetActive(false);
        closeEffect = transform.Find("CloseEffect").GetComponent<Button>();
        closeEffect.onClick.AddListener(() =>
        {
            if (imperialEdictEffect != null)
            {
                imperialEdictEffect.HidEffect();
            }
            // The mask fade-out starts after a 0.5 s delay. When it completes, the mask copy and
            // effect copy are destroyed and the button panel returns.
            mask.DOFade(0f, 0.5f).SetDelay(0.5f).OnComplete(() => {
                Destroy(mask.gameObject);
                if (imperialEdictEffect != null)
                {
                    Destroy(imperialEdictEffect.gameObject);
                }
                closeEffect.gameObject.SetActive(false);
                panelEffect.SetActive(true);
            });
        });
        // 保存特效
        foreach (Transform effect in transform.Find("Effect"))
        {
            // Names already seen are skipped, so among children with the same name the first one
            // wins.
            if (!effetDic.ContainsKey(effect.name))
            {
                effetDic.Add(effect.name, effect.gameObject);
            }
        }
        // 获取UI按钮
        var buttons = GetComponentsInChildren<Button>(true);
        for (int i = 0, length = buttons.Length; i < length; i++)
        {
            EventTriggerListener el = FenraTo.UI.EventTriggerListener.Get(buttons[i].gameObject);
            el.SetEventHandle(EnumTouchEventType.OnClick, ClickButton);
        }
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    /// <param name="_listener"></param>
    /// <param name="_args"></param>
    /// <param name="_params"></param>
    private void ClickButton(GameObject _listener, object _args, params object[] _params)
    {
        // Only a button named like an effect hides the button panel; CloseEffect shows it again.
        if (effetDic.ContainsKey(_listener.name))
        {
            panelEffect.SetActive(false);
            // Each click makes a new mask copy as a sibling of the template. The mask field then
            // refers to this latest copy, which is the one CloseEffect destroys.
            mask = Instantiate(maskPrefab, maskPrefab.transform.parent);
            mask.gameObject.SetActive(true);
            mask.DOFade(0.9f, 0.5f).OnComplete(() => {
                GameObject effect = effetDic[_listener.name];
                // The effect template is copied under the same parent and the copy is activated;
                // the template itself is left untouched.
                GameObject ins = Instantiate(effect, effect.transform.parent);
                ins.SetActive(true);
                imperialEdictEffect = ins.GetComponent<ImperialEdictEffect>();
                if (imperialEdictEffect != null)
                {
                    imperialEdictEffect.ShowEffect();
                }
                closeEffect.gameObject.SetActive(true);
            });
        }
    }
}
