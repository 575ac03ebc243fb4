// Stand-in for DOTween (DG.Tweening): tweens and sequences moved by the engine stand-in's frame
// loop. A tween starts on the next frame, takes its start values then, eases its value over its
// duration and fires onComplete once on reaching the end (a zero duration on the next update);
// autokilled tweens are then dropped, others stay for PlayForward / PlayBackwards / Restart.
// A tween whose target was destroyed is killed without touching it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only the power eases from quad to quint are here, while DOTween's Ease also has sine, expo,
    /// circ, elastic, back, bounce and flash eases; DOTween puts the sine eases right after Linear,
    /// so every value from InQuad on differs from DOTween's, and Eased's arithmetic on the enum
    /// value depends on this order.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            Engine.Updating += Update;
        }

        internal static void Add(Tween t)
        {
            active.Add(t);
        }

        static void Update(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.parent != null || !t.Update(deltaTime))
                {
                    active.Remove(t);
                }
            }
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal Sequence parent;
        internal Ease ease = Ease.OutQuad;
        internal float duration;
        internal float delay;
        internal float delayLeft;
        internal float elapsed;
        internal bool autoKill = true;
        internal bool playing = true;
        internal bool backwards;
        internal bool completed;
        internal bool killed;
        internal bool started;
        internal UnityEngine.Object target;

        protected Tween()
        {
            DOTween.Add(this);
        }

        internal abstract void Apply(float position);

        /// <summary>Moves the playhead; false once the tween is killed.</summary>
        internal bool Update(float deltaTime)
        {
            if (killed)
            {
                return false;
            }
            if (!ReferenceEquals(target, null) && !target)
            {
                killed = true;
                return false;
            }
            if (!playing)
            {
                return true;
            }
            if (delayLeft > 0)
            {
                delayLeft -= deltaTime;
                if (delayLeft > 0)
                {
                    return true;
                }
                deltaTime = -delayLeft;
            }
            Goto(Math.Min(Math.Max(backwards ? elapsed - deltaTime : elapsed + deltaTime, 0), duration));
            if (backwards && elapsed <= 0)
            {
                playing = false;
            }
            else if (!backwards && elapsed >= duration)
            {
                playing = false;
                if (!completed)
                {
                    Complete();
                }
                if (autoKill)
                {
                    killed = true;
                    return false;
                }
            }
            return true;
        }

        /// <summary>Fires onComplete; like DOTween, an exception in it is logged, not thrown.</summary>
        void Complete()
        {
            completed = true;
            try
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }

        internal void Goto(float position)
        {
            started = true;
            elapsed = position;
            if (position < duration)
            {
                completed = false;
            }
            Apply(position);
        }

        internal float Eased(float position)
        {
            float t = duration <= 0 ? 1 : position / duration;
            if (ease == Ease.Linear || ease == Ease.Unset)
            {
                return t;
            }
            int p = ((int)ease - 2) / 3 + 2;
            switch (((int)ease - 2) % 3)
            {
                case 0:
                    return (float)Math.Pow(t, p);
                case 1:
                    return 1 - (float)Math.Pow(1 - t, p);
                default:
                    return t < 0.5f ? (float)(Math.Pow(2, p - 1) * Math.Pow(t, p)) : 1 - (float)Math.Pow(2 - 2 * t, p) / 2;
            }
        }

        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete && !completed)
            {
                Goto(duration);
                Complete();
            }
            killed = true;
        }

        public void PlayForward()
        {
            backwards = false;
            playing = !killed;
        }

        public void PlayBackwards()
        {
            backwards = true;
            playing = !killed;
        }

        /// <summary>
        /// DOTween's Restart also takes includeDelay and changeDelayTo; this one takes neither and
        /// always waits the full delay again, which is what DOTween does by default.
        /// </summary>
        public void Restart()
        {
            if (killed)
            {
                return;
            }
            if (started)
            {
                Goto(0);
            }
            delayLeft = delay;
            backwards = false;
            playing = true;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Action<float>> init;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> init)
        {
            this.target = target;
            this.duration = duration;
            this.init = init;
        }

        internal override void Apply(float position)
        {
            if (!ReferenceEquals(target, null) && !target)
            {
                return;
            }
            if (apply == null)
            {
                apply = init();
            }
            apply(Eased(position));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.parent = this;
            children.Add(new KeyValuePair<float, Tween>(atPosition + t.delay, t));
            duration = Math.Max(duration, atPosition + t.delay + t.duration);
            return this;
        }

        internal override void Apply(float position)
        {
            foreach (KeyValuePair<float, Tween> child in children)
            {
                Tween t = child.Value;
                if (position >= child.Key || t.started)
                {
                    t.Goto(Math.Min(Math.Max(position - child.Key, 0), t.duration));
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            t.delayLeft = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Float(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return new Tweener(target, duration, () =>
            {
                float from = get();
                return e => set(from + (end - from) * e);
            });
        }

        static Tweener Vector(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = get();
                return e => set(Vector3.LerpUnclamped(from, end, e));
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        /// <summary>
        /// DOTween's DORotate also takes a RotateMode, whose default Fast takes the shortest way;
        /// this one has no mode and lerps the Euler angles read back from the transform straight to
        /// the end values, so it can turn the long way: a y of 350 tweened to 10 goes back down
        /// through 180.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, duration, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue);
        }

        /// <summary>Adds its change to the current position each step, so other moves blend with it.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 applied = Vector3.zero;
                return e =>
                {
                    Vector3 want = byValue * e;
                    target.localPosition = target.localPosition + (want - applied);
                    applied = want;
                };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Float(target, duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, duration, () => target.alpha, a => target.alpha = a, endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return Float(target, duration, () => target.volume, v => target.volume = v, endValue);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Float(target, duration, () => target.fillAmount, f => target.fillAmount = f, endValue);
        }
    }
}
