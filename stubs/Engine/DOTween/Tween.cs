// Stand-in for DOTween (DG.Tweening.Tween, Tweener, Sequence and the chained settings).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        // Absorbs float drift in the summed frame times.
        internal const double Eps = 1e-5;

        internal object target;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool unscaled;
        internal bool inSequence;
        internal readonly int frame = Time.frameCount;
        private bool complete;
        private double elapsed;

        internal Tween()
        {
            DOTween.Add(this);
        }

        public bool active { get; internal set; } = true;

        public bool playedOnce { get; private set; }

        public float position { get; private set; }

        internal abstract float Duration { get; }

        public void Kill()
        {
            // There is no complete flag here: DOTween's Kill(true) first runs a tween to its end
            // and calls its OnComplete, but this one only stops it.
            active = false;
        }

        public bool IsComplete()
        {
            return complete;
        }

        public int CompletedLoops()
        {
            // This is at most 1 here because no loops can be set, while DOTween's count keeps
            // rising for a looping tween.
            return complete ? 1 : 0;
        }

        internal bool TargetDestroyed()
        {
            return target is UnityEngine.Object o && o == null;
        }

        internal void Step(double dt)
        {
            elapsed += dt;
            if (Goto(elapsed))
            {
                Complete();
            }
        }

        // Moves to time p (delay included); true once the end is reached.
        internal bool Goto(double p)
        {
            if (p + Eps < delay)
            {
                return false;
            }
            playedOnce = true;
            position = (float)Math.Min(p - delay, Duration);
            return Play(p - delay);
        }

        internal void Complete()
        {
            if (!active || complete)
            {
                return;
            }
            complete = true;
            try
            {
                onComplete?.Invoke();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
            active = false;
        }

        protected abstract bool Play(double p);
    }

    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly Action startup;
        private readonly Action<float> apply;
        private bool started;

        // A zero-length tween sets its end value at once; a delay set afterwards puts the start back.
        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            if (duration <= 0)
            {
                startup();
                apply(1);
                started = true;
            }
        }

        internal override float Duration => duration;

        internal void Delayed()
        {
            if (duration <= 0 && started && !playedOnce)
            {
                apply(0);
                started = false;
            }
        }

        protected override bool Play(double p)
        {
            if (!started)
            {
                started = true;
                startup();
            }
            if (p + Eps >= duration)
            {
                apply(1);
                return true;
            }
            apply(Evaluate(ease, (float)(p / duration)));
            return false;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default: return -t * (t - 2);
            }
        }
    }

    // Children play one after another; an appended tween is driven by the sequence only.
    public class Sequence : Tween
    {
        private readonly List<(Tween tween, float interval)> items = new List<(Tween, float)>();
        private int index;
        private double start;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override float Duration
        {
            get
            {
                float d = 0;
                foreach (var item in items)
                {
                    d += Length(item);
                }
                return d;
            }
        }

        public Sequence Append(Tween t)
        {
            t.inSequence = true;
            items.Add((t, 0));
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            items.Add((null, interval));
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            items.Insert(0, (null, interval));
            return this;
        }

        private static float Length((Tween tween, float interval) item)
        {
            return item.tween == null ? item.interval : item.tween.delay + item.tween.Duration;
        }

        /// <summary>
        /// The sequence's own ease is never read, so SetEase has no effect on a Sequence here,
        /// whereas DOTween eases a sequence's whole timeline.
        /// </summary>
        protected override bool Play(double p)
        {
            while (index < items.Count)
            {
                var item = items[index];
                if (item.tween == null)
                {
                    if (p - start + Eps < item.interval)
                    {
                        return false;
                    }
                }
                else
                {
                    if (item.tween.TargetDestroyed())
                    {
                        Kill();
                        return false;
                    }
                    if (!item.tween.Goto(p - start))
                    {
                        return false;
                    }
                    item.tween.Complete();
                    if (!active)
                    {
                        return false;
                    }
                }
                start += Length(item);
                index++;
            }
            return true;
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
            if (delay > 0 && t is Tweener tweener)
            {
                tweener.Delayed();
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
