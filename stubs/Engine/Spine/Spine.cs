// Stand-in for the Spine runtime (namespace Spine): events, skeleton data and an animation state that keeps its tracks.
using System.Collections.Generic;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items;
        public int Count;

        public ExposedList(int capacity = 4)
        {
            Items = new T[capacity];
        }

        public void Add(T item)
        {
            if (Count == Items.Length)
            {
                System.Array.Resize(ref Items, System.Math.Max(4, Count * 2));
            }
            Items[Count++] = item;
        }

        public void Clear()
        {
            System.Array.Clear(Items, 0, Count);
            Count = 0;
        }
    }

    public class EventData
    {
        public string Name { get; private set; }

        public EventData(string name)
        {
            Name = name;
        }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        public float Time { get; private set; }

        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }
    }

    public class Animation
    {
        public string Name { get; private set; }

        public Animation(string name)
        {
            Name = name;
        }
    }

    public class SkeletonData
    {
        public string Name { get; set; }
        public ExposedList<Animation> Animations = new ExposedList<Animation>();

        public Animation FindAnimation(string animationName)
        {
            for (int i = 0; i < Animations.Count; i++)
            {
                if (Animations.Items[i].Name == animationName)
                {
                    return Animations.Items[i];
                }
            }
            return null;
        }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; private set; }

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public int TrackIndex { get; internal set; }
    }

    public class AnimationState
    {
        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data = null)
        {
            this.data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // A name that is not in the skeleton data, or any name when there is no data, still
            // plays under a new Animation of that name; the Spine runtime throws an
            // ArgumentException for an unknown animation name.
            Animation animation = (data == null ? null : data.FindAnimation(animationName)) ?? new Animation(animationName);
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry entry = new TrackEntry { Animation = animation, Loop = loop, TrackIndex = trackIndex };
            tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }
    }
}
