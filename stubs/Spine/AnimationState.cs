// Stand-in for the Spine runtime's animation state (namespace Spine): tracks of TrackEntry objects
// with Start/End/Complete/Event callbacks. There is no skeleton data here, so every animation lasts
// one fixed duration (AnimationState.EntryDuration); an entry's Complete fires on the frame loop when
// that time has passed (every duration for a looping entry), and the state's event listeners fire
// with it, once for each name in EventNames. AddAnimation queues after the current entry.
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class Animation
    {
        public string Name { get; private set; }
        public float Duration { get; private set; }

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public class EventData
    {
        public string Name { get; private set; }
        public int Int;
        public float Float;
        public string String;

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

    public class TrackEntry
    {
        public Animation animation;
        public Animation Animation { get { return animation; } }
        public int TrackIndex { get; internal set; }
        public bool Loop;
        public float TimeScale = 1f;
        // Before it starts: seconds of the previous entry's time after which this one starts.
        public float Delay;
        public float TrackTime;
        public TrackEntry Next { get { return next; } }
        public bool IsComplete { get { return TrackTime >= animation.Duration; } }

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        internal TrackEntry next;
        internal float delayLeft;
        internal float nextComplete;
        internal bool finished;

        internal void OnStart() { if (Start != null) Start(this); }
        internal void OnEnd() { if (End != null) End(this); }
        internal void OnComplete() { if (Complete != null) Complete(this); }
        internal void OnEvent(Spine.Event e) { if (Event != null) Event(this, e); }

        public override string ToString() { return animation == null ? "<none>" : animation.Name; }
    }

    public class AnimationState
    {
        // How long every animation lasts: there is no skeleton data to say.
        public const float EntryDuration = 1f;
        public const string EmptyAnimationName = "<empty>";

        public float TimeScale = 1f;
        // The events that the skeleton's animations hold; each fires when an entry completes.
        public string[] EventNames;

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetEntry(trackIndex, NewEntry(trackIndex, animationName, loop, EntryDuration));
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddEntry(trackIndex, NewEntry(trackIndex, animationName, loop, EntryDuration), delay);
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            // mixDuration is ignored: the empty entry replaces the current one at once and has
            // zero duration, whereas Spine fades the current animation out over mixDuration.
            return SetEntry(trackIndex, NewEntry(trackIndex, EmptyAnimationName, false, 0f));
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            return AddEntry(trackIndex, NewEntry(trackIndex, EmptyAnimationName, false, 0f), delay);
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            tracks[trackIndex] = null;
            // Queued entries are dropped without any event; Spine fires Dispose for them, and this
            // stub has no such event.
            current.next = null;
            FireEnd(current);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
                ClearTrack(i);
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float step = delta * entry.TimeScale;
                if (entry.delayLeft > 0f)
                {
                    entry.delayLeft -= step;
                    if (entry.delayLeft > 0f) continue;
                    step = -entry.delayLeft;
                    entry.delayLeft = 0f;
                }
                entry.TrackTime += step;

                while (!entry.finished && entry.TrackTime >= entry.nextComplete)
                {
                    if (entry.Loop && entry.animation.Duration > 0f)
                        entry.nextComplete += entry.animation.Duration;
                    else
                        entry.finished = true;
                    FireComplete(entry);
                    // A listener may have set another animation on this track.
                    if (GetCurrent(i) != entry) break;
                }
                if (GetCurrent(i) != entry) continue;

                TrackEntry next = entry.next;
                if (next != null && entry.TrackTime >= next.Delay)
                {
                    entry.next = null;
                    tracks[i] = next;
                    FireEnd(entry);
                    if (GetCurrent(i) == next) next.OnStart();
                    if (GetCurrent(i) == next && Start != null) Start(next);
                }
            }
        }

        private TrackEntry NewEntry(int trackIndex, string animationName, bool loop, float duration)
        {
            TrackEntry entry = new TrackEntry();
            entry.animation = new Animation(animationName, duration);
            entry.TrackIndex = trackIndex;
            entry.Loop = loop;
            entry.nextComplete = duration;
            return entry;
        }

        private TrackEntry SetEntry(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry current = tracks[trackIndex];
            tracks[trackIndex] = entry;
            if (current != null)
            {
                current.next = null;
                // The replaced entry gets End at once; Spine first fires Interrupt, which this
                // stub lacks, and fires End only when any mix out of that entry has finished.
                FireEnd(current);
            }
            if (GetCurrent(trackIndex) == entry)
            {
                entry.OnStart();
                if (Start != null) Start(entry);
            }
            return entry;
        }

        private TrackEntry AddEntry(int trackIndex, TrackEntry entry, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.Delay = delay;
                entry.delayLeft = delay;
                return SetEntry(trackIndex, entry);
            }
            while (last.next != null) last = last.next;
            // A delay of zero or less counts from the end of the previous entry's animation.
            entry.Delay = delay <= 0f ? System.Math.Max(0f, last.animation.Duration + delay) : delay;
            last.next = entry;
            return entry;
        }

        private void FireEnd(TrackEntry entry)
        {
            entry.OnEnd();
            if (End != null) End(entry);
        }

        private void FireComplete(TrackEntry entry)
        {
            if (entry.animation.Name != EmptyAnimationName && EventNames != null)
            {
                for (int i = 0; i < EventNames.Length; i++)
                {
                    Spine.Event e = new Spine.Event(entry.animation.Duration, new EventData(EventNames[i]));
                    entry.OnEvent(e);
                    if (Event != null) Event(entry, e);
                }
            }
            entry.OnComplete();
            if (Complete != null) Complete(entry);
        }
    }
}
