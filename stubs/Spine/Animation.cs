// Stand-in for Spine's animation: a name and a duration; no timelines are kept.
namespace Spine
{
    public class Animation
    {
        public string Name { get; }

        public float Duration { get; }

        public Animation(string _name, float _duration)
        {
            Name = _name;
            Duration = _duration;
        }
    }
}
