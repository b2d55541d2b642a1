// Stand-in for DOTween's getter delegate (reads the value a tween starts from).
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
}
