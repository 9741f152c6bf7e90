/*
 * Adds a Timeline track for skeleton flipping. Each clip stores serialized flipX and flipY values
 * in a behaviour template, and the clip asset creates a playable from that template. The track
 * binds to a SpinePlayableHandleBase and creates a mixer with one input per clip.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class SpineSkeletonFlipBehaviour : PlayableBehaviour
{
    /// <summary>
    /// The behaviour has no callbacks, so these flags are plain data for the mixer to read.
    /// </summary>
    public bool flipX = false;
    public bool flipY = false;
}

[Serializable]
public class SpineSkeletonFlipClip : PlayableAsset, ITimelineClipAsset
{
    public SpineSkeletonFlipBehaviour template = new SpineSkeletonFlipBehaviour();

    public ClipCaps clipCaps
    {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<SpineSkeletonFlipBehaviour>.Create(graph, template);
        return playable;
    }
}

namespace Spine.Unity.Playables
{
    [TrackColor(0.855f, 0.8623f, 0.87f)]
    [TrackClipType(typeof(SpineSkeletonFlipClip))]
    [TrackBindingType(typeof(SpinePlayableHandleBase))]
    public class SpineSkeletonFlipTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return ScriptPlayable<SpineSkeletonFlipMixerBehaviour>.Create(graph, inputCount);
        }

        /// <summary>
        /// Only calls the base method, so no extra properties are registered for Timeline to
        /// restore after previewing.
        /// </summary>
        public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
            base.GatherProperties(director, driver);
        }
    }
}
