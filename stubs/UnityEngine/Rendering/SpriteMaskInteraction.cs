// Stand-in for Unity's SpriteMaskInteraction.
namespace UnityEngine
{
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }
}
