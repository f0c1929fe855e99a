/*
 * Rotates this object in one of two modes, chosen by looping. When looping is false and From
 * differs from To, Start snaps the world Euler angles to From. It then tweens them to To with the
 * configured delay, loop style and ease. When looping is true, Start does nothing and Update turns
 * the object by To degrees every frame instead.
 */
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using DG.Tweening;


namespace DG.Tweening
{  
    public class TweenRotation : MonoBehaviour
    {
        public bool looping;
        public PlayStyle playStyle ;
        public float Duration;
        public float StartDelay = 0;
        public Ease AnimationCurve = Ease.Linear;
        /// <summary>
        /// Both defaults are equal, so the tween mode does nothing until one of them is changed.
        /// </summary>
        public Vector3 From = Vector3.one;
        public Vector3 To = Vector3.one;

        void Start()
        {
            //调用插件
            if (!looping && From != To)
            {
                transform.eulerAngles = From;

                Tweener t = transform.DORotate(To, Duration);
                // A negative StartDelay is ignored.
                if (StartDelay >= 0)
                {
                    t.SetDelay(StartDelay);
                }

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

        void Update()
        {
            if (looping)
            {
                // Rotate adds To on every frame, around the object's local axes, so speed depends
                // on frame rate: at 60 fps a To of (0, 1, 0) turns 60 degrees per second.
                transform.Rotate(To);
            }
        }


       
    }

}
