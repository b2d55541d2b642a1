// Stand-in for DOTween's callback delegate.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
