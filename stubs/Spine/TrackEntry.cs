// Stand-in for Spine's track entry: one animation playing on a track, its time, speed, loop flag, whether one pass is complete, and its Complete and Event events.
namespace Spine
{
    public class TrackEntry
    {
        public int TrackIndex { get; }

        public Animation Animation { get; }

        public bool Loop { get; set; }

        public float TimeScale { get; set; } = 1f;

        public float TrackTime { get; set; }

        public bool IsComplete => TrackTime >= Animation.Duration;

        public event AnimationState.TrackEntryDelegate Complete;

        public event AnimationState.TrackEntryEventDelegate Event;

        internal bool isCompleteSent;

        internal TrackEntry(int _trackIndex, Animation _animation, bool _loop)
        {
            TrackIndex = _trackIndex;
            Animation = _animation;
            Loop = _loop;
        }

        internal void OnComplete() => Complete?.Invoke(this);

        internal void OnEvent(Event _event) => Event?.Invoke(this, _event);
    }
}
