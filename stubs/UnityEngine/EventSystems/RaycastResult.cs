// Stand-in for Unity's RaycastResult (the object a pointer is over).
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
