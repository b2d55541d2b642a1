// Stand-in for DOTween's Transform shortcuts: move, local move, punch scale and rewinding a target's tweens.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform _target, Vector3 _endValue, float _duration)
        {
            return new Tweener(_target, _duration, () =>
            {
                Vector3 startValue = _target.position;
                return _f => _target.position = startValue + (_endValue - startValue) * _f;
            });
        }

        public static Tweener DOLocalMove(this Transform _target, Vector3 _endValue, float _duration)
        {
            return new Tweener(_target, _duration, () =>
            {
                Vector3 startValue = _target.localPosition;
                return _f => _target.localPosition = startValue + (_endValue - startValue) * _f;
            });
        }

        // Shakes the scale around where it starts: _vibrato swings that fade out to the start scale;
        // _elasticity (0..1) is how far a swing goes back past the start.
        public static Tweener DOPunchScale(this Transform _target, Vector3 _punch, float _duration, int _vibrato = 10, float _elasticity = 1f)
        {
            return new Tweener(_target, _duration, () =>
            {
                Vector3 startValue = _target.localScale;
                return _f =>
                {
                    float swing = Mathf.Sin(_f * _vibrato * Mathf.PI);
                    if (swing < 0f)
                        swing *= _elasticity;
                    _target.localScale = startValue + _punch * (swing * (1f - _f));
                };
            }).SetEase(Ease.Linear);
        }

        public static int DORewind(this Component _target)
        {
            int count = 0;
            foreach (Tween tween in DOTween.GetActiveTweens(_target))
            {
                tween.RewindInternal();
                tween.isPlaying = false;
                count++;
            }
            return count;
        }
    }
}
