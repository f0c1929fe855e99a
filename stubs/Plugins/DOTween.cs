// Stand-in for DOTween (DG.Tweening): a small working replacement. The tweens that the app starts
// run on the engine's frames, driven by one hidden object kept across scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct StringOptions
    {
        public bool richTextEnabled;
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Tweens one value from what it is when the tween starts (after its delay) to endValue.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public TPlugOptions plugOptions;
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T2 endValue;
        internal Func<T1, T2, float, T1> lerp;
        private T1 startValue;

        internal override void Begin()
        {
            startValue = getter();
        }

        internal override void Apply(float position)
        {
            setter(lerp(startValue, endValue, position));
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>
    /// Only three eases exist in this stub; DOTween has many more, such as InQuad or OutBounce.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool began;
        internal bool killed;

        internal abstract void Begin();

        internal abstract void Apply(float position);

        /// <summary>
        /// Stops the tween; complete jumps to its end first and calls OnComplete.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                Finish();
            }
            killed = true;
        }

        private void Finish()
        {
            if (!began)
            {
                began = true;
                Begin();
            }
            killed = true;
            ApplyLoop(Math.Max(loops, 1) - 1, 1);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        private void ApplyLoop(int loop, float t)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            float e = Evaluate(back ? 1 - t : t);
            Apply(loopType == LoopType.Incremental ? loop + e : e);
        }

        /// <summary>
        /// Linear, or OutQuad, the default.
        /// </summary>
        private float Evaluate(float t)
        {
            return ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t);
        }

        /// <summary>
        /// False once the tween is over; a destroyed target stops it without completing.
        /// </summary>
        internal bool Step(float deltaTime)
        {
            if (killed || target == null)
            {
                return false;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return true;
            }
            if (!began)
            {
                began = true;
                Begin();
            }
            float run = elapsed - delay;
            int loop = duration <= 0 ? int.MaxValue : (int)(run / duration);
            if (loops >= 0 && loop >= loops)
            {
                Finish();
                return false;
            }
            ApplyLoop(loop, (run - loop * duration) / duration);
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal override void Begin()
        {
        }

        internal override void Apply(float position)
        {
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static Driver driver;

        private class Driver : MonoBehaviour
        {
            private void Update()
            {
                foreach (Tween t in tweens.ToList())
                {
                    if (!t.Step(Time.deltaTime))
                    {
                        tweens.Remove(t);
                    }
                }
            }
        }

        /// <summary>
        /// This takes a target and an interpolation function, unlike DOTween's public To, which
        /// takes a getter, a setter, an end value and a duration. The target is only checked in
        /// Step, which drops the tween once the target is destroyed.
        /// </summary>
        public static TweenerCore<T, T, TOptions> To<T, TOptions>(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter,
            T endValue, float duration, Func<T, T, float, T> lerp) where TOptions : struct
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                go.hidden = true;
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<Driver>();
            }
            var t = new TweenerCore<T, T, TOptions> { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration, lerp = lerp };
            tweens.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// -1 loops for ever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        private static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }
        private static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        /// <summary>
        /// The snapping argument is ignored here and in the other shortcuts below that take it,
        /// while DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.To<Vector2, VectorOptions>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Lerp);
        }

        public static TweenerCore<float, float, FloatOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To<float, FloatOptions>(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, Lerp);
        }

        public static TweenerCore<float, float, FloatOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To<float, FloatOptions>(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, Lerp);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To<Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
        }

        public static TweenerCore<float, float, FloatOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To<float, FloatOptions>(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration, Lerp);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To<Vector3, VectorOptions>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To<Vector3, VectorOptions>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Lerp);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To<float, FloatOptions>(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, Lerp);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To<Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.To<Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }

        /// <summary>
        /// Types the text in over the duration.
        /// </summary>
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            TweenerCore<string, string, StringOptions> t = DOTween.To<string, StringOptions>(target, () => target.text, s => target.text = s, endValue, duration,
                (a, b, p) => b.Substring(0, (int)Math.Round(b.Length * Mathf.Clamp01(p))));
            // The flag is stored, but the typing above ignores it and can cut through a rich-text
            // tag, while DOTween with richTextEnabled keeps tags whole.
            t.plugOptions.richTextEnabled = richTextEnabled;
            return t;
        }
    }
}
