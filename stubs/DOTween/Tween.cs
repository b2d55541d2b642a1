// Stand-in for DOTween's Tween: plays on the engine frame loop (DOTween.Update on EngineLoop.FrameUpdate),
// through its loops and its ease, then completes, calls OnComplete and is killed unless SetAutoKill(false);
// a tween whose target Object was destroyed is killed.
namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType;
        internal bool autoKill = true;
        internal TweenCallback onComplete;

        internal bool isActive = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool isSequenced;
        internal bool isStarted;
        internal float position;
        internal float sequencedStart;

        // Every loop; infinite loops never end.
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        // Takes the values the tween starts from, the first time it starts playing.
        internal abstract void Startup();

        // Shows the tween at the eased progress of the given loop.
        internal abstract void Apply(int _loopIndex, float _easedT);

        // Moves the tween to a time, applies it, and calls OnComplete when it reaches its end.
        internal void Goto(float _position)
        {
            // Frame times add up with float error; a hair before the end counts as the end.
            position = _position >= FullDuration - 0.0001f ? FullDuration : System.Math.Max(0f, _position);
            if (isStarted == false)
            {
                isStarted = true;
                Startup();
            }

            int loopIndex = 0;
            float loopT = 1f;
            if (duration > 0f)
            {
                loopIndex = (int)(position / duration);
                loopT = (position - loopIndex * duration) / duration;
            }
            if (loops >= 0 && loopIndex >= loops)
            {
                loopIndex = loops - 1;
                loopT = 1f;
            }
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
                loopT = 1f - loopT;
            Apply(loopIndex, EaseFunction.Evaluate(easeType, loopT));

            bool isEnd = position >= FullDuration;
            if (isEnd && isComplete == false)
            {
                isComplete = true;
                onComplete?.Invoke();
            }
            else if (isEnd == false)
            {
                isComplete = false;
            }
        }

        // Back to the start values without completing.
        internal virtual void RewindInternal()
        {
            position = 0f;
            isComplete = false;
            if (isStarted)
                Apply(0, 0f);
        }

        internal virtual void KillInternal()
        {
            isActive = false;
        }

        // One frame of a tween that is not inside a sequence.
        internal void Update(float _deltaTime)
        {
            if (isActive == false || isPlaying == false || isSequenced)
                return;

            if (target is UnityEngine.Object targetObj && targetObj == null)
            {
                KillInternal();
                return;
            }

            Goto(position + _deltaTime);
            if (isComplete && isActive)
            {
                isPlaying = false;
                if (autoKill)
                    KillInternal();
            }
        }
    }
}
