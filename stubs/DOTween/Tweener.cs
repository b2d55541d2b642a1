// Stand-in for DOTween's Tweener: tweens one value from where it is when the tween starts to an end value.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        // Called when the tween starts: reads the start value and returns the setter for a progress factor
        // (0 = start value, 1 = end value; Incremental loops go beyond 1).
        private readonly Func<Action<float>> startup;
        private Action<float> apply;

        internal Tweener(object _target, float _duration, Func<Action<float>> _startup)
        {
            target = _target;
            duration = _duration;
            startup = _startup;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            apply = startup();
        }

        internal override void Apply(int _loopIndex, float _easedT)
        {
            apply(loopType == LoopType.Incremental ? _loopIndex + _easedT : _easedT);
        }
    }
}
