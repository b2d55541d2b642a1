// Stand-in for Unity's BaseEventData (the base of the event data the event system hands to handlers).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
