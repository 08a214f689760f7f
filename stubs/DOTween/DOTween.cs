// Stand-in for the DOTween tween library (not the library itself): the shortcuts the scripts call.
// Tweens interpolate over game time from the value at their start (after any delay); a behaviour
// of its own advances them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float clock;
        internal bool complete;
        internal Action onComplete;

        internal abstract float Length { get; }

        /// <summary>Sets the state at this time since creation; true once it has run to its end.</summary>
        internal abstract bool Goto(float time);

        internal bool Apply(float time)
        {
            if (!complete && Goto(time))
            {
                complete = true;
                onComplete?.Invoke();
            }
            return complete;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 end;
        readonly float duration;
        Vector3 start;
        bool started;
        internal int loops = 1;
        internal LoopType loopType;

        internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
        }

        internal override float Length
        {
            get { return delay + duration * loops; }
        }

        internal override bool Goto(float time)
        {
            if (time < delay)
            {
                return false;
            }
            if (!started)
            {
                start = getter();
                started = true;
            }
            float played = time - delay;
            bool done = loops >= 0 && played >= duration * loops;
            int loop = done ? loops - 1 : (int)(played / duration);
            float part = done ? 1f : (played - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                part = 1f - part;
            }
            // Interpolates linearly with no easing, unlike DOTween, whose tweens ease with OutQuad
            // unless told otherwise.
            setter(Vector3.LerpUnclamped(start, end, part));
            return done;
        }
    }

    /// <summary>Appended tweens play one after another, joined ones with the last appended.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float length;
        float lastStart;

        internal override float Length
        {
            get { return delay + length; }
        }

        public Sequence Append(Tween tween)
        {
            lastStart = length;
            return Join(tween);
        }

        public Sequence Join(Tween tween)
        {
            DOTween.running.Remove(tween);
            items.Add(new KeyValuePair<float, Tween>(lastStart, tween));
            length = Math.Max(length, lastStart + tween.Length);
            return this;
        }

        internal override bool Goto(float time)
        {
            bool done = true;
            foreach (KeyValuePair<float, Tween> item in items)
            {
                done &= time - delay >= item.Key && item.Value.Apply(time - delay - item.Key);
            }
            return done;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static DOTweenDriver driver;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (driver == null || driver.destroyed)
            {
                running.Clear();
                driver = new GameObject("[DOTween]").AddComponent<DOTweenDriver>();
            }
            running.Add(tween);
            return tween;
        }

        internal static Tweener To(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            return Add(new Tweener(target, getter, setter, end, duration));
        }

        // A single value, carried in x.
        internal static Tweener To(object target, Func<float> getter, Action<float> setter, float end, float duration)
        {
            return To(target, () => new Vector3(getter(), 0f), value => setter(value.x), new Vector3(end, 0f), duration);
        }

        internal static void Advance(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                tween.clock += deltaTime;
                if (tween.Apply(tween.clock))
                {
                    running.Remove(tween);
                }
            }
        }
    }

    public class DOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            DOTween.Advance(Time.deltaTime);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform transform, float endValue, float duration)
        {
            return transform.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            return DOTween.To(transform, () => transform.localScale, value => transform.localScale = value, endValue, duration);
        }

        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            return DOTween.To(transform, () => transform.position, value => transform.position = value, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform transform, float endValue, float duration)
        {
            return DOTween.To(transform, () => transform.position.y, value => transform.position = new Vector3(transform.position.x, value, transform.position.z), endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform transform, float endValue, float duration)
        {
            return DOTween.To(transform, () => transform.anchoredPosition.y, value => transform.anchoredPosition = new Vector2(transform.anchoredPosition.x, value), endValue, duration);
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            return DOTween.To(image, () => image.color.a, value => image.color = new Color(image.color.r, image.color.g, image.color.b, value), endValue, duration);
        }

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            return DOTween.To(image, () => image.fillAmount, value => image.fillAmount = value, endValue, duration);
        }

        /// <summary>Stops the tweens of this target where they are; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            // The complete argument is ignored: tweens stop where they are even when it is true,
            // whereas DOTween's DOKill(true) first sends them to their end.
            return DOTween.running.RemoveAll(tween => tween.target == target);
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>-1 loops forever; Yoyo plays every other loop backwards.</summary>
        public static Tweener SetLoops(this Tweener tween, int loops, LoopType loopType)
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }
    }
}
