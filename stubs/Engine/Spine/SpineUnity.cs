// Stand-in for the Spine Unity runtime (Spine.Unity, Spine.Unity.Playables): skeleton components and the timeline behaviours.
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        private AnimationState state;

        public AnimationState AnimationState
        {
            // Made on first read with no skeleton data, so SetAnimation takes any name; the real
            // component builds its state from its skeleton data asset.
            get { return state ?? (state = new AnimationState()); }
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        private AnimationState state;
        private Skeleton skeleton;

        public AnimationState AnimationState
        {
            get { return state ?? (state = new AnimationState(Skeleton.Data)); }
        }

        public Skeleton Skeleton
        {
            get { return skeleton ?? (skeleton = new Skeleton(new SkeletonData())); }
        }
    }
}

namespace Spine.Unity.Playables
{
    public delegate void SpineEventDelegate(Spine.Event e);

    [Serializable]
    public class SpineAnimationStateBehaviour : PlayableBehaviour
    {
        public string animationName;
        public bool loop;
    }

    public class SpineAnimationStateMixerBehaviour : PlayableBehaviour
    {
    }

    public class SpineSkeletonFlipMixerBehaviour : PlayableBehaviour
    {
    }
}
