// Stand-in for DOTween (DG.Tweening.DOTween, DOVirtual, Ease, RotateMode): tweens run on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        OutBack
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public class DOTweenSettings
    {
        public DOTweenSettings SetCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            // Both capacities are ignored and nothing is preallocated, unlike DOTween, which sizes
            // its tween pools from them.
            return this;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static DOTweenSettings Init()
        {
            return new DOTweenSettings();
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(null, duration, () => from = getter(), e => setter(from + (endValue - from) * e));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 from = default;
            return new Tweener(null, duration, () => from = getter(), e => setter(from + (endValue - from) * e));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(null, duration, () => from = getter(), e => setter(from + (endValue - from) * e));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color from = default;
            return new Tweener(null, duration, () => from = getter(), e => setter(from + (endValue - from) * e));
        }

        /// <summary>
        /// Returns nothing, whereas DOTween's KillAll returns the number of tweens it killed.
        /// </summary>
        public static void KillAll()
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
            }
            tweens.Clear();
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static List<Tween> Running()
        {
            return tweens;
        }

        // Tweens created during this frame start advancing with the next one, so a 1.5 s delay
        // that starts in frame N fires in frame N + 90.
        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            int frame = Time.frameCount;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.inSequence || t.frame == frame)
                {
                    continue;
                }
                if (t.TargetDestroyed())
                {
                    t.active = false;
                    continue;
                }
                t.Step(t.unscaled ? unscaledDeltaTime : deltaTime);
            }
            tweens.RemoveAll(t => !t.active || t.inSequence);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = false)
        {
            Sequence s = DOTween.Sequence().AppendInterval(delay);
            s.onComplete = callback;
            s.unscaled = ignoreTimeScale;
            return s;
        }
    }
}
