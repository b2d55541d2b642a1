// Stand-in for Spine's animation: a name, a duration and its keyed events; no other timelines are kept.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }

        public float Duration { get; }

        internal List<Event> Events { get; } = new List<Event>();

        public Animation(string _name, float _duration)
        {
            Name = _name;
            Duration = _duration;
        }
    }
}
