// Stand-in for the Spine runtime (spine-csharp, namespace Spine): skeleton data with named animations, their
// durations and events, and an AnimationState whose tracks advance with time and raise the events they pass.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        public string name;
        public EventData(string name) { this.name = name; }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class Animation
    {
        public string name;
        public float duration;
        public readonly List<Event> events = new List<Event>();
        public Animation(string name, float duration, params Event[] events)
        {
            this.name = name;
            this.duration = duration;
            this.events.AddRange(events);
        }
    }

    public class Skin
    {
        public string Name { get; private set; }
        public Skin(string name) { Name = name; }
    }

    public class SlotData
    {
        public string name;
        public SlotData(string name) { this.name = name; }
    }

    /// <summary>A slot of a skeleton: what a part shows, tinted by its colour.</summary>
    public class Slot
    {
        public SlotData Data { get; private set; }
        public float r = 1f, g = 1f, b = 1f, a = 1f;
        public Slot(SlotData data) { Data = data; }
    }

    public class SkeletonData
    {
        public readonly List<SlotData> slots = new List<SlotData>();
        public readonly List<Animation> animations = new List<Animation>();
        public readonly List<Skin> skins = new List<Skin>();
        public Animation FindAnimation(string animationName) { return animations.Find(a => a.name == animationName); }
    }

    public class Skeleton
    {
        public SkeletonData data { get; private set; }
        public Skin skin { get; private set; }
        public bool flipX { get; set; }
        public List<Slot> Slots { get; private set; }
        public Skeleton(SkeletonData data)
        {
            this.data = data;
            Slots = data.slots.ConvertAll(s => new Slot(s));
        }
        public void SetSkin(string skinName)
        {
            Skin found = data.skins.Find(s => s.Name == skinName);
            if (found == null) throw new ArgumentException("Skin not found: " + skinName);
            skin = found;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float Time { get; internal set; }
    }

    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public event EventDelegate Event;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry { Animation = animation, Loop = loop };
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        public void ClearTracks() { tracks.Clear(); }

        /// <summary>Advances every track, raising the events each one passes (a looping track wraps round).</summary>
        public void Update(float delta)
        {
            // Events are raised here as the tracks advance. In the Spine runtime, Update only
            // moves the tracks' times on, and events are raised later, when the state is applied
            // to a skeleton.
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float duration = entry.Animation.duration, from = entry.Time, to = from + delta;
                entry.Time = to;
                foreach (var e in entry.Animation.events)
                    for (float t = e.Time; t < to && (entry.Loop || t <= duration) && duration > 0f; t += duration)
                    {
                        if (t >= from && Event != null && tracks[i] == entry) Event(this, i, e);
                        if (!entry.Loop) break;
                    }
            }
        }
    }
}
