// Stand-in for DOTween's shortcuts (DG.Tweening.ShortcutExtensions, DOTweenModuleUI, DOTweenModuleSprite).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.position, e =>
            {
                Vector3 v = from + (endValue - from) * e;
                target.position = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.position.y, e =>
            {
                Vector3 v = target.position;
                v.y = from + (endValue - from) * e;
                target.position = v;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localScale, e => target.localScale = from + (endValue - from) * e);
        }

        // Fast takes the short way round on each axis; FastBeyond360 turns the full difference.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default;
            Vector3 by = default;
            return new Tweener(target, duration, () =>
            {
                from = target.eulerAngles;
                by = endValue - from;
                if (mode == RotateMode.Fast)
                {
                    by = new Vector3(Shortest(by.x), Shortest(by.y), Shortest(by.z));
                }
            }, e => target.eulerAngles = from + by * e);
        }

        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotateBy(target, byValue, duration, Space.World);
        }

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotateBy(target, byValue, duration, Space.Self);
        }

        // Kills the running tweens whose target is this component.
        public static int DOKill(this Component target)
        {
            // Killed tweens are just stopped here, while DOTween's DOKill also takes a complete
            // flag that first runs each tween to its end.
            int killed = 0;
            foreach (Tween t in DOTween.Running())
            {
                if (ReferenceEquals(t.target, target) && t.active)
                {
                    t.Kill();
                    killed++;
                }
            }
            return killed;
        }

        // Turns by the part of the delta reached since the last frame, so other rotations add up.
        private static Tweener RotateBy(Transform target, Vector3 byValue, float duration, Space space)
        {
            Vector3 done = default;
            return new Tweener(target, duration, () => done = Vector3.zero, e =>
            {
                Vector3 now = byValue * e;
                target.Rotate(now - done, space);
                done = now;
            });
        }

        private static float Shortest(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a, e =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * e;
                target.color = c;
            });
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = default;
            return new Tweener(target, duration, () => from = target.color, e => target.color = from + (endValue - from) * e);
        }
    }
}
