// Stand-in for Spine's event: one keyed event of an animation, with its time and string value.
namespace Spine
{
    public class Event
    {
        public EventData Data { get; }

        public float Time { get; }

        public string String { get; }

        public Event(float _time, EventData _data, string _string)
        {
            Time = _time;
            Data = _data;
            String = _string;
        }
    }
}
