/*
 * Custom yield instructions that let a Unity coroutine pause on a DOTween Tween: each holds the
 * tween and Unity polls keepWaiting every frame. Each condition is joined with t.active, so once
 * the tween is killed or no longer active, every instruction stops waiting, whether or not its own
 * goal was reached.
 */
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Methods that extend DOTween's Tweens so you can yield them providing custom yield instructions
    /// </summary>
    public static class DOTweenCYInstruction
    {
        #region Nested YieldInstruction classes

        public class WaitForCompletion : CustomYieldInstruction
        {
            private readonly Tween t;
            public override bool keepWaiting
            {
                get
                { return t.active && !t.IsComplete(); }
            }
            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }
        }

        public class WaitForRewind : CustomYieldInstruction
        {
            private readonly Tween t;
            public override bool keepWaiting
            {
                get
                { return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0); }
            }
            public WaitForRewind(Tween tween)
            {
                t = tween;
            }
        }

        public class WaitForKill : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                get
                { return t.active; }
            }
            private readonly Tween t;
            public WaitForKill(Tween tween)
            {
                t = tween;
            }
        }

        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                get
                { return t.active && t.CompletedLoops() < elapsedLoops; }
            }
            private readonly Tween t;
            private readonly int elapsedLoops;
            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }
        }

        public class WaitForPosition : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                get
                { return t.active && t.position * (t.CompletedLoops() + 1) < position; }
            }
            private readonly Tween t;
            private readonly float position;
            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }
        }

        public class WaitForStart : CustomYieldInstruction
        {
            public override bool keepWaiting
            {
                get
                { return t.active && !t.playedOnce; }
            }
            private readonly Tween t;
            public WaitForStart(Tween tween)
            {
                t = tween;
            }
        }

        #endregion
    }
}
