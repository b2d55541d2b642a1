// Stand-in for Spine's bone: stays at its setup position (WorldX, WorldY in skeleton space); nothing is posed.
namespace Spine
{
    public class Bone
    {
        public BoneData Data { get; }

        public float WorldX { get; set; }

        public float WorldY { get; set; }

        public Bone(BoneData _data)
        {
            Data = _data;
            WorldX = _data.X;
            WorldY = _data.Y;
        }
    }
}
