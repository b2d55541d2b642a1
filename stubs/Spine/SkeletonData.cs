// Stand-in for Spine's skeleton data: the animations, slots and bones a SkeletonDataAsset lists.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        internal List<Animation> Animations { get; } = new List<Animation>();

        internal List<SlotData> Slots { get; } = new List<SlotData>();

        internal List<BoneData> Bones { get; } = new List<BoneData>();

        public Animation FindAnimation(string _animationName)
        {
            return Animations.Find(_animation => _animation.Name == _animationName);
        }
    }
}
