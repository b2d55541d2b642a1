// Stand-in for DOTween's Sequence: tweens and intervals laid one after another on one timeline (linear time).
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        private readonly List<Tween> tweenList = new List<Tween>();
        private float lastTime;

        internal Sequence()
        {
            easeType = Ease.Linear;
            DOTween.Add(this);
        }

        internal void AppendInternal(Tween _tween)
        {
            _tween.isSequenced = true;
            _tween.sequencedStart = duration;
            tweenList.Add(_tween);
            duration += _tween.FullDuration;
        }

        internal void AppendIntervalInternal(float _interval)
        {
            duration += _interval;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(int _loopIndex, float _easedT)
        {
            float time = _easedT * duration;
            // Going back in time (a new loop, a rewind) puts the tweens back to their start, last one first.
            if (time < lastTime)
            {
                for (int i = tweenList.Count - 1; i >= 0; i--)
                    tweenList[i].RewindInternal();
            }
            lastTime = time;

            foreach (Tween tween in tweenList)
            {
                if (tween.isActive && time >= tween.sequencedStart)
                    tween.Goto(time - tween.sequencedStart);
            }
        }

        internal override void KillInternal()
        {
            base.KillInternal();
            foreach (Tween tween in tweenList)
                tween.isActive = false;
        }
    }
}
