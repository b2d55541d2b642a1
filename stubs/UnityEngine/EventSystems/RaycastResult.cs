// Stand-in for Unity's RaycastResult (only held in a list; carries nothing).
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
    }
}
