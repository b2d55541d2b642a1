// Stand-in for DOTween's tween control: kill, pause, restart and state queries.
namespace DG.Tweening
{
    /// <summary>
    /// Only IsActive accepts a null tween, and Restart does nothing once a tween has been killed.
    /// </summary>
    public static class TweenExtensions
    {
        public static void Kill(this Tween _tween)
        {
            _tween.KillInternal();
        }

        public static bool IsActive(this Tween _tween)
        {
            return _tween != null && _tween.isActive;
        }

        public static bool IsPlaying(this Tween _tween)
        {
            return _tween.isActive && _tween.isPlaying;
        }

        public static void Pause(this Tween _tween)
        {
            _tween.isPlaying = false;
        }

        public static void Restart(this Tween _tween)
        {
            if (_tween.isActive == false)
                return;

            _tween.RewindInternal();
            _tween.isPlaying = true;
        }
    }
}
