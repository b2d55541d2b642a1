// Stand-in for DOTween's loop types: Restart from the start, Yoyo back and forth, Incremental adding the change each loop.
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }
}
