/*
 * Moves this object from From to To with a DOTween tween when the component starts, unless the two
 * are equal. Plain objects tween localPosition. Objects with a RectTransform tween
 * anchoredPosition instead, using only the x and y of both vectors. Delay, infinite looping and
 * easing are then applied to the single Tweener.
 */
using UnityEngine;

namespace DG.Tweening
{
    public class TweenPosition : MonoBehaviour
    {
        public PlayStyle playStyle;
        public float Duration;
        public float StartDelay = 0;
        public Ease AnimationCurve = Ease.Linear;
        public Vector3 From = Vector3.zero;
        public Vector3 To = Vector3.zero;

        void Start()
        {
            if (From != To)
            {
                // Snaps to From and moves to To in local space; for UI, From's and To's x and y are
                // the anchored position.
                transform.localPosition = From;

                Tweener t = null;

                // The RectTransform check decides the branch, so both branches assign t and no
                // null check is needed below.
                if (transform.GetComponent<RectTransform>() == null)
                {
                    //3D
                    t = transform.DOLocalMove(To, Duration);
                }
                else
                {
                    //UI
                    transform.GetComponent<RectTransform>().anchoredPosition = From;
                    t = transform.GetComponent<RectTransform>().DOAnchorPos(To, Duration);
                }

                // A negative StartDelay is ignored, so the tween starts with no delay.
                if (StartDelay >= 0)
                {
                    t.SetDelay(StartDelay);
                }




                // Each listed style loops forever; any other value leaves the loop settings
                // untouched.
                if (playStyle == PlayStyle.Restart)
                {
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
