// Stand-in for Unity's Space (world or local coordinates for Translate/Rotate).
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }
}
