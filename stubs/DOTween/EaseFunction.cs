// Stand-in for DOTween's easing equations: maps a tween's linear progress 0..1 to its eased progress.
namespace DG.Tweening
{
    internal static class EaseFunction
    {
        public static float Evaluate(Ease _ease, float _t)
        {
            switch (_ease)
            {
                case Ease.Linear:
                    return _t;
                case Ease.InQuad:
                    return _t * _t;
                default:
                    return _t * (2f - _t);
            }
        }
    }
}
