// Stand-in for Spine's animation state: named animations play on tracks for their duration, moved on by Update.
// Complete fires at the end of every pass of a looping animation (which keeps playing) and once for a
// non-looping one (which stays on its last frame).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry _trackEntry);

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

                int completeCount;
                if (entry.Loop)
                    completeCount = duration > 0f ? (int)(entry.TrackTime / duration) - (int)(lastTime / duration) : 1;
                else
                    completeCount = entry.TrackTime >= duration && entry.isCompleteSent == false ? 1 : 0;
                if (completeCount > 0)
                    entry.isCompleteSent = true;

                // A listener may set another animation on the track; the replaced entry completes no more.
                for (int i = 0; i < completeCount && trackList[entry.TrackIndex] == entry; i++)
                    entry.OnComplete();
            }
        }
    }
}
