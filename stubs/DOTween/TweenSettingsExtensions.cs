// Stand-in for DOTween's chained settings (ease, loops, auto-kill, completion callback) and sequence building.
namespace DG.Tweening
{
    /// <summary>
    /// Each setting writes straight onto the tween and returns it for chaining; SetLoops turns 0
    /// into 1, and any negative count loops forever.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T _tween, Ease _ease) where T : Tween
        {
            _tween.easeType = _ease;
            return _tween;
        }

        public static T SetLoops<T>(this T _tween, int _loops, LoopType _loopType) where T : Tween
        {
            _tween.loops = _loops == 0 ? 1 : _loops;
            _tween.loopType = _loopType;
            return _tween;
        }

        public static T SetAutoKill<T>(this T _tween, bool _autoKillOnCompletion) where T : Tween
        {
            _tween.autoKill = _autoKillOnCompletion;
            return _tween;
        }

        public static T OnComplete<T>(this T _tween, TweenCallback _action) where T : Tween
        {
            _tween.onComplete = _action;
            return _tween;
        }

        public static Sequence Append(this Sequence _sequence, Tween _tween)
        {
            _sequence.AppendInternal(_tween);
            return _sequence;
        }

        public static Sequence AppendInterval(this Sequence _sequence, float _interval)
        {
            _sequence.AppendIntervalInternal(_interval);
            return _sequence;
        }
    }
}
