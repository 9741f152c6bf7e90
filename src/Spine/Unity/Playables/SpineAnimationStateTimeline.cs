/*
 * Links Spine skeletons to Unity Timeline. A handle component exposes skeleton data and passes
 * buffered Spine events to subscribers. A clip asset builds a behaviour playable from its
 * serialized template. A track bound to SkeletonAnimation creates a mixer that takes that track's
 * clip playables as inputs.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Spine.Unity.Playables {
	
	public abstract class SpinePlayableHandleBase : MonoBehaviour {
		public abstract SkeletonData SkeletonData { get; }
		public abstract Skeleton Skeleton { get; }

		public event SpineEventDelegate AnimationEvents;

		/// <summary>
		/// Returns early when there is no buffer or no subscriber; otherwise raises AnimationEvents
		/// once per event in index order, reading only the first Count slots of the backing array.
		/// </summary>
		public virtual void HandleEvents (ExposedList<Event> eventBuffer) {
			if (eventBuffer == null || AnimationEvents == null)
				return;

			for (int i = 0, n = eventBuffer.Count; i < n; i++) {
				Event e = eventBuffer.Items[i];
				AnimationEvents(e);
			}
		}

	}

	[Serializable]
	public class SpineAnimationStateClip : PlayableAsset, ITimelineClipAsset {
		public SpineAnimationStateBehaviour template = new SpineAnimationStateBehaviour();
		/// <summary>
		/// ClipCaps.None gives these clips no blending, looping, speed or extrapolation options in
		/// the Timeline editor.
		/// </summary>
		public ClipCaps clipCaps { get { return ClipCaps.None; } }

		public override Playable CreatePlayable (PlayableGraph graph, GameObject owner) {
			var playable = ScriptPlayable<SpineAnimationStateBehaviour>.Create(graph, template);
			var clone = playable.GetBehaviour();
			return playable;
		}
	}

	[TrackColor(254 / 255f, 64 / 255f,1 / 255f)]
	[TrackClipType(typeof(SpineAnimationStateClip))]
	[TrackBindingType(typeof(SkeletonAnimation))]
	public class SpineAnimationStateTrack : TrackAsset {
		/// <summary>
		/// inputCount is the number of clips on the track, and the mixer gets one input slot for
		/// each.
		/// </summary>
		public override Playable CreateTrackMixer (PlayableGraph graph, GameObject go, int inputCount) {
			return ScriptPlayable<SpineAnimationStateMixerBehaviour>.Create(graph, inputCount);
		}
	}

}
