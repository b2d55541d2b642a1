// Stand-in for Spine's event setup data: the event's name.
namespace Spine
{
    public class EventData
    {
        public string Name { get; }

        public EventData(string _name)
        {
            Name = _name;
        }
    }
}
