// Stand-in for Spine's animation state: named animations play on tracks for their duration, moved on by Update.
// Complete fires at the end of every pass of a looping animation (which keeps playing) and once for a
// non-looping one (which stays on its last frame). An animation's events fire, before Complete, as play passes
// their time (each pass of a looping animation).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry _trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry _trackEntry, Event _event);

        private readonly SkeletonData data;
        private readonly List<TrackEntry> trackList = new List<TrackEntry>();

        public AnimationState(SkeletonData _data)
        {
            data = _data;
        }

        public TrackEntry SetAnimation(int _trackIndex, string _animationName, bool _loop)
        {
            Animation animation = data.FindAnimation(_animationName);
            if (animation == null)
                throw new ArgumentException("Animation not found: " + _animationName, nameof(_animationName));

            while (trackList.Count <= _trackIndex)
                trackList.Add(null);
            TrackEntry entry = new TrackEntry(_trackIndex, animation, _loop);
            trackList[_trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int _trackIndex)
        {
            return _trackIndex < trackList.Count ? trackList[_trackIndex] : null;
        }

        public void ClearTrack(int _trackIndex)
        {
            if (_trackIndex < trackList.Count)
                trackList[_trackIndex] = null;
        }

        public void Update(float _deltaTime)
        {
            foreach (TrackEntry entry in trackList.ToArray())
            {
                if (entry == null)
                    continue;

                float duration = entry.Animation.Duration;
                float lastTime = entry.TrackTime;
                entry.TrackTime += _deltaTime * entry.TimeScale;

                // A listener may set another animation on the track; the replaced entry sends no more events and
                // completes no more.
                foreach (Event evt in entry.Animation.Events)
                {
                    int passCount = PassCount_Func(entry, evt.Time, entry.TrackTime) - PassCount_Func(entry, evt.Time, lastTime);
                    for (int i = 0; i < passCount && trackList[entry.TrackIndex] == entry; i++)
                        entry.OnEvent(evt);
                }

                int completeCount;
                if (entry.Loop)
                    completeCount = duration > 0f ? (int)(entry.TrackTime / duration) - (int)(lastTime / duration) : 1;
                else
                    completeCount = entry.TrackTime >= duration && entry.isCompleteSent == false ? 1 : 0;
                if (completeCount > 0)
                    entry.isCompleteSent = true;

                for (int i = 0; i < completeCount && trackList[entry.TrackIndex] == entry; i++)
                    entry.OnComplete();
            }
        }

        // How often play has reached _time by _trackTime: once, or once per pass of a looping animation.
        private static int PassCount_Func(TrackEntry _entry, float _time, float _trackTime)
        {
            if (_trackTime < _time)
                return 0;
            return _entry.Loop && _entry.Animation.Duration > 0f ? (int)((_trackTime - _time) / _entry.Animation.Duration) + 1 : 1;
        }
    }
}
