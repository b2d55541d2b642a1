// Stand-in for Unity's PointerEventData (filled by the event system's host calls).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerEnter;
        public GameObject pointerPress;
        public GameObject pointerClick;
        public GameObject pointerDrag;
        public bool dragging;
        public bool eligibleForClick;
    }
}
