// Stand-in for Unity's EventTriggerType (only the pointer events the EventTrigger stand-in passes on).
namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
    }
}
