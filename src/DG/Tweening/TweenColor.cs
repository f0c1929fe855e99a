/*
 * Starts a DOTween color tween on this object's graphic when the component starts, as long as From
 * and To differ. Objects without a RectTransform tween their Renderer's material. UI objects tween
 * the first of Text, Image or RawImage that is found. The tween runs from the graphic's current
 * color to To: From is only compared with To and is never applied. Delay, looping and easing are
 * then set on that one Tweener from the inspector fields.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class TweenColor : MonoBehaviour
    {
        /// <summary>
        /// Restart, Yoyo and Incremental each give infinite looping of the matching LoopType; any
        /// other value leaves the loop settings untouched.
        /// </summary>
        public PlayStyle playStyle;
        public Ease AnimationCurve = Ease.Linear;
        public Color From; 
        public Color To;
        public float Duration;
        public float StartDelay = 0;


        void Start()
        {
            if (From != To)
            {
                Tweener t = null;

                // Without a RectTransform the object is treated as 3D and needs a Renderer; with
                // one it is treated as UI.
                if (transform.GetComponent<RectTransform>() == null)
                {
                    //3D
                    Material mat = transform.GetComponent<Renderer>().material;
                    if (mat != null)
                    {
                        t = mat.DOColor(To, Duration);
                    }
                }
                else
                {
                    //UI
                    if (transform.GetComponent<Text>() != null)
                    {
                        t = transform.GetComponent<Text>().DOColor(To,Duration);
                    }
                    else if (transform.GetComponent<Image>() != null)
                    {
                        t = transform.GetComponent<Image>().DOColor(To, Duration);
                    }
                    else if (transform.GetComponent<RawImage>() != null)
                    {
                        t = transform.GetComponent<RawImage>().DOColor(To,Duration);
                    }
                }

                // t stays null when a UI object has none of the three graphics, and then the
                // component does nothing.
                if (t != null)
                {
                    // A negative StartDelay skips SetDelay entirely instead of being passed on.
                    if (StartDelay >= 0)
                    {
                        t.SetDelay(StartDelay);
                    }

                    if (playStyle == PlayStyle.Restart)
                    {
                        // -1 loops repeat forever; Restart jumps back to the starting color at
                        // each cycle.
                        t.SetLoops(-1, LoopType.Restart);
                    }
                    else if (playStyle == PlayStyle.Yoyo)
                    {
                        t.SetLoops(-1, LoopType.Yoyo);
                    }
                    else if (playStyle == PlayStyle.Incremental)
                    {
                        t.SetLoops(-1, LoopType.Incremental);
                    }

                    t.SetEase(AnimationCurve);
                }

            }
        }
    }
}
