/*
 * Animates an edict reveal with DOTween using glow images, sliding ribbon lines, an original-text
 * image and a typewriter translation. Awake stores the translation text, blanks it and puts every
 * part in its hidden state. ShowEffect tweens the parts in, and HidEffect tweens them back out,
 * deactivating the object when the ribbons finish.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ImperialEdictEffect : MonoBehaviour {
    public Image[] shineArr;
    public RectTransform[] lineArr;
    public Image originalText;
    public Text translateText;
    private string translateString;
    private Tweener translateTextTweener;

    private void Awake()
    {
        // The prefab's text is saved before it is cleared, because ShowEffect types it back in.
        translateString = translateText.text;
        for (int i = 0; i < shineArr.Length; i++)
        {
            shineArr[i].DOFade(0f, 0f);
        }
        for (int i = 0; i < lineArr.Length; i++)
        {
            // Ribbons start at local Y 598. ShowEffect slides their anchored Y to 0, and HidEffect
            // slides it back to 598.
            lineArr[i].transform.localPosition = new Vector3(lineArr[i].transform.localPosition.x, 598, 0);
        }
        originalText.DOFade(0f, 0f);
        translateText.text = null;
    }

    /// <summary>
    /// 显示特效
    /// </summary>
    public void ShowEffect()
    {
        //背光
        for (int i = 0; i < shineArr.Length; i++)
        {
            shineArr[i].DOFade(0.2f, 0.2f);
        }
        // 飘带
        for (int i = 0; i < lineArr.Length; i++)
        {
            RectTransform line = lineArr[i];
            // Each ribbon starts 0.2 s after the previous one; with three ribbons, the last starts
            // at 0.4 s and ends at 0.9 s.
            line.DOAnchorPosY(0, 0.5f).SetDelay(i * 0.2f);
        }
        // 原文
        originalText.DOFade(1.0f, 0.3f);
        // 翻译
        translateTextTweener = translateText.DOText(translateString, translateString.Length * 0.1f,true).SetDelay(0.5f);
    }

    /// <summary>
    /// 关闭特效
    /// </summary>
    public void HidEffect()
    {
        // 背光
        for (int i = 0; i < shineArr.Length; i++)
        {
            shineArr[i].DOFade(0f, 0.2f);
        }
        // 飘带
        for (int i = 0; i < lineArr.Length; i++)
        {
            RectTransform line = lineArr[i];
            // Every ribbon's completion runs this callback. The first one to finish already
            // completes the typing tween and deactivates the object.
            line.DOAnchorPosY(598, 0.5f).SetDelay(i * 0.2f).OnComplete(() => {
                translateTextTweener.Kill(true);
                this.gameObject.SetActive(false);
            });
        }
        // 原文
        originalText.DOFade(0f, 0.3f);
        // 翻译
        translateText.DOFade(0f, 0.3f);
    }
}
