// Stand-in for DOTween's ease types (the ones the game uses); Unset means the default ease, OutQuad.
namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
    }
}
