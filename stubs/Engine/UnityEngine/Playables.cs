// Stand-in for the Unity engine (UnityEngine.Playables, UnityEngine.Timeline): the clip, track and playable types the Spine timeline code builds on.
using System;

namespace UnityEngine.Playables
{
    public interface IPlayableBehaviour
    {
    }

    public interface IPropertyCollector
    {
    }

    public abstract class PlayableBehaviour : IPlayableBehaviour, ICloneable
    {
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    public struct PlayableGraph
    {
        /// <summary>
        /// Create returns an empty value with nothing behind it in this stub, while Unity allocates
        /// a graph that must later be destroyed.
        /// </summary>
        public static PlayableGraph Create()
        {
            return new PlayableGraph();
        }
    }

    public struct Playable
    {
        internal IPlayableBehaviour behaviour;
        internal int inputCount;

        public static Playable Null
        {
            get { return new Playable(); }
        }

        public static Playable Create(PlayableGraph graph, int inputCount = 0)
        {
            return new Playable { inputCount = inputCount };
        }

        public int GetInputCount()
        {
            return inputCount;
        }
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        private T behaviour;
        private int inputCount;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return new ScriptPlayable<T> { behaviour = new T(), inputCount = inputCount };
        }

        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            T clone = template == null ? new T() : (T)((ICloneable)template).Clone();
            return new ScriptPlayable<T> { behaviour = clone, inputCount = inputCount };
        }

        public T GetBehaviour()
        {
            return behaviour;
        }

        public int GetInputCount()
        {
            return inputCount;
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable { behaviour = playable.behaviour, inputCount = playable.inputCount };
        }

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            return new ScriptPlayable<T> { behaviour = (T)playable.behaviour, inputCount = playable.inputCount };
        }
    }

    public abstract class PlayableAsset : Object
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public class PlayableDirector : Behaviour
    {
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    [Flags]
    public enum ClipCaps
    {
        None = 0,
        Looping = 1 << 0,
        Extrapolation = 1 << 1,
        ClipIn = 1 << 2,
        SpeedMultiplier = 1 << 3,
        Blending = 1 << 4,
        All = ~None
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            return Playable.Null;
        }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return Playable.Create(graph, inputCount);
        }

        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public Color color;

        public TrackColorAttribute(float r, float g, float b)
        {
            color = new Color(r, g, b);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public readonly Type inspectedType;

        public TrackClipTypeAttribute(Type clipClass)
        {
            inspectedType = clipClass;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public readonly Type type;

        public TrackBindingTypeAttribute(Type type)
        {
            this.type = type;
        }
    }
}
