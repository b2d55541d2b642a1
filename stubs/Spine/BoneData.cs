// Stand-in for Spine's bone setup data: the bone's name and its position in the skeleton.
namespace Spine
{
    public class BoneData
    {
        public string Name { get; }

        public float X { get; }

        public float Y { get; }

        public BoneData(string _name, float _x, float _y)
        {
            Name = _name;
            X = _x;
            Y = _y;
        }
    }
}
