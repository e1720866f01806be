// Stand-in for the Spine runtime (namespace Spine), not the real plug-in: skeleton data the
// host fills in plain code (animations with their length and named events), a Skeleton holding
// its flip, and an AnimationState that plays one animation per track and raises
// Start, Event and Complete as the animation time passes. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>Name of an event keyed in an animation.</summary>
    public class EventData
    {
        public EventData(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>An event keyed at a time (seconds) in an animation; handed to AnimationState.Event handlers.</summary>
    public class Event
    {
        public Event(float time, EventData data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            Time = time;
            Data = data;
        }

        public EventData Data { get; }
        public float Time { get; }
    }

    /// <summary>An animation: its name, its length in seconds and its events.</summary>
    public class Animation
    {
        public string name;
        public float duration;
        public List<Event> events = new List<Event>();

        public Animation(string name, float duration)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            this.name = name;
            this.duration = Math.Max(0f, duration);
        }

        /// <summary>Keys an event named <paramref name="eventName"/> at <paramref name="time"/> seconds; returns this animation.</summary>
        public Animation AddEvent(string eventName, float time)
        {
            events.Add(new Event(time, new EventData(eventName)));
            events.Sort((a, b) => a.Time.CompareTo(b.Time));
            return this;
        }
    }

    /// <summary>
    /// What a skeleton asset holds, as far as playing goes: its animations and skins. The host
    /// builds one per placeholder skeleton and hands it to SkeletonAnimation.skeletonDataAsset
    /// (Spine.Unity.SkeletonDataAsset.Create(data)).
    /// </summary>
    public class SkeletonData
    {
        public string name;
        public List<Animation> animations = new List<Animation>();
        public List<string> skins = new List<string> { "default" };

        public SkeletonData(string name = null)
        {
            this.name = name;
        }

        /// <summary>Adds (or replaces) an animation and returns it, so events can be chained on.</summary>
        public Animation AddAnimation(string animationName, float duration)
        {
            animations.RemoveAll(a => a.name == animationName);
            var animation = new Animation(animationName, duration);
            animations.Add(animation);
            return animation;
        }

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            return animations.Find(a => a.name == animationName);
        }

        public bool HasSkin(string skinName) => skins.Contains(skinName);
    }

    /// <summary>The skeleton: its data and flip.</summary>
    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            Data = data;
        }

        public SkeletonData Data { get; }
        public bool FlipX { get; set; }

        /// <summary>Throws when the skeleton has no skin of that name (nothing is drawn, so no skin is kept).</summary>
        public void SetSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException(nameof(skinName));
            if (!Data.HasSkin(skinName))
                throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
        }

        public void SetToSetupPose()
        {
        }
    }

    /// <summary>An animation playing on a track.</summary>
    public class TrackEntry
    {
        public Animation animation;
        public int trackIndex;
        public bool loop;
        public float timeScale = 1f;

        /// <summary>Seconds played since the entry began (all loops).</summary>
        public float trackTime;
        /// <summary>Position in the current loop, 0 to the animation's duration.</summary>
        public float animationTime;
        /// <summary>Times the end of the animation was reached.</summary>
        public int completedCount;
    }

    /// <summary>
    /// Plays one animation per track. SetAnimation raises Start at once; Update(delta) moves each
    /// track on, raising Event for each keyed event whose time is passed, and Complete each time
    /// the end is reached. A looping entry then starts over; a non-looping one stays at its end.
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        internal const string EmptyAnimationName = "<empty>";

        private readonly SkeletonData data;
        private readonly Skeleton skeleton;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data, Skeleton skeleton = null)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            this.data = data;
            this.skeleton = skeleton;
        }

        /// <summary>Plays the named animation on the track from its start, replacing what was there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            Animation animation = data.FindAnimation(animationName);
            if (animation == null)
                throw new ArgumentException("Animation not found: " + animationName + (data.name != null ? " (skeleton " + data.name + ")" : ""), nameof(animationName));
            return SetAnimation(trackIndex, animation, loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException(nameof(animation));
            if (trackIndex < 0) throw new ArgumentOutOfRangeException(nameof(trackIndex));
            while (tracks.Count <= trackIndex) tracks.Add(null);
            var entry = new TrackEntry { animation = animation, trackIndex = trackIndex, loop = loop };
            tracks[trackIndex] = entry;
            Start?.Invoke(entry);
            return entry;
        }

        /// <summary>Fades the track out over mixDuration seconds, after which the track is empty.</summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            return SetAnimation(trackIndex, new Animation(EmptyAnimationName, mixDuration), false);
        }

        /// <summary>Moves every track on by delta seconds (times the entry's timeScale).</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry != null)
                    Advance(entry, delta * entry.timeScale);
            }
        }

        private bool IsCurrent(TrackEntry entry)
        {
            return entry.trackIndex < tracks.Count && tracks[entry.trackIndex] == entry;
        }

        private void Advance(TrackEntry entry, float delta)
        {
            if (delta <= 0f) return;
            float duration = entry.animation.duration;
            bool isEmpty = entry.animation.name == EmptyAnimationName && entry.animation.events.Count == 0;
            while (delta > 0f && IsCurrent(entry))
            {
                // A non-looping entry that has reached its end holds there.
                if (!entry.loop && entry.completedCount > 0)
                {
                    entry.trackTime += delta;
                    return;
                }
                float from = entry.animationTime;
                float to = from + delta;
                if (to < duration)
                {
                    entry.animationTime = to;
                    entry.trackTime += delta;
                    FireEvents(entry, from, to, false);
                    return;
                }
                // The end of the animation is reached in this step.
                float step = duration - from;
                entry.animationTime = duration;
                entry.trackTime += step;
                delta -= step;
                if (!FireEvents(entry, from, duration, true)) return;
                entry.completedCount++;
                Complete?.Invoke(entry);
                if (!IsCurrent(entry)) return;
                if (isEmpty)
                {
                    tracks[entry.trackIndex] = null;
                    return;
                }
                if (entry.loop)
                {
                    entry.animationTime = 0f;
                    // A zero-length loop completes once per update, not endlessly.
                    if (duration <= 0f) return;
                }
            }
        }

        /// <summary>Raises, in list order, the entry's events keyed in [from, to) (or [from, to] at the end); false if a handler replaced the entry.</summary>
        private bool FireEvents(TrackEntry entry, float from, float to, bool includeEnd)
        {
            List<Spine.Event> events = entry.animation.events;
            for (int i = 0; i < events.Count; i++)
            {
                float t = events[i].Time;
                if (t < from) continue;
                if (t > to || (t == to && !includeEnd)) continue;
                Event?.Invoke(entry, events[i]);
                if (!IsCurrent(entry)) return false;
            }
            return true;
        }
    }
}
