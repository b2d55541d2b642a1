// Stand-in for DOTween's setter delegate (writes the tweened value).
namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T _value);
}
