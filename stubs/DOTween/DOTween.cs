// Stand-in for DOTween's entry point: creates tweens and sequences and plays every live tween once a frame
// on UnityEngine.EngineLoop.FrameUpdate with Time.deltaTime; EngineLoop.Reset kills them all.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each tween adds itself here when it is built; each frame the list first drops inactive
    /// tweens, then steps a copy of the rest, so callbacks that create or kill tweens mid-frame do
    /// not break the loop.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> tweenList = new List<Tween>();

        static DOTween()
        {
            EngineLoop.FrameUpdate += Update;
            EngineLoop.Resetting += KillAll;
        }

        public static Tweener To(DOGetter<float> _getter, DOSetter<float> _setter, float _endValue, float _duration)
        {
            return new Tweener(null, _duration, () =>
            {
                float startValue = _getter();
                return _f => _setter(startValue + (_endValue - startValue) * _f);
            });
        }

        // Whole numbers are rounded on the way.
        public static Tweener To(DOGetter<int> _getter, DOSetter<int> _setter, int _endValue, float _duration)
        {
            return new Tweener(null, _duration, () =>
            {
                int startValue = _getter();
                return _f => _setter((int)System.Math.Round(startValue + (_endValue - startValue) * _f));
            });
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween _tween)
        {
            tweenList.Add(_tween);
        }

        internal static IEnumerable<Tween> GetActiveTweens(object _target)
        {
            return tweenList.FindAll(_tween => _tween.isActive && _tween.isSequenced == false && _tween.target == _target);
        }

        private static void KillAll()
        {
            foreach (Tween tween in tweenList)
                tween.KillInternal();
            tweenList.Clear();
        }

        private static void Update()
        {
            tweenList.RemoveAll(_tween => _tween.isActive == false);
            foreach (Tween tween in tweenList.ToArray())
                tween.Update(Time.deltaTime);
        }
    }
}
