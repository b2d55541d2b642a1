// Stand-in for Unity's EventTrigger: the inspector's list of entries, each calling its event when the pointer enters or
// leaves the object (the other event types are not passed on).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [System.Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [System.Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerEnter;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public virtual void OnPointerEnter(PointerEventData eventData) => Execute_Func(EventTriggerType.PointerEnter, eventData);

        public virtual void OnPointerExit(PointerEventData eventData) => Execute_Func(EventTriggerType.PointerExit, eventData);

        private void Execute_Func(EventTriggerType _id, BaseEventData _eventData)
        {
            foreach (Entry _entry in triggers)
            {
                if (_entry.eventID == _id) _entry.callback.Invoke(_eventData);
            }
        }
    }
}
