// Stand-in for Spine's skeleton instance: its data and one slot and one bone per slot and bone of the data; nothing is posed or drawn.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public SkeletonData Data { get; }

        private readonly List<Slot> Slots = new List<Slot>();

        private readonly List<Bone> Bones = new List<Bone>();

        public Skeleton(SkeletonData _data)
        {
            Data = _data;
            foreach (SlotData slotData in _data.Slots)
                Slots.Add(new Slot(slotData));
            foreach (BoneData boneData in _data.Bones)
                Bones.Add(new Bone(boneData));
        }

        public Slot FindSlot(string _slotName)
        {
            return Slots.Find(_slot => _slot.Data.Name == _slotName);
        }

        public Bone FindBone(string _boneName)
        {
            return Bones.Find(_bone => _bone.Data.Name == _boneName);
        }
    }
}
