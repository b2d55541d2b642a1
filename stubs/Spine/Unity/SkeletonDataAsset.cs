// Stand-in for Spine-Unity's skeleton data asset. No Spine export is read: the host or a test fills `animations`
// (name and duration in seconds), `slots` (slot names) and `bones` (name and x, y in the skeleton); GetSkeletonData builds the SkeletonData from them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public class AnimationInfo
        {
            public string name;
            public float duration;
        }

        [Serializable]
        public class BoneInfo
        {
            public string name;
            public float x;
            public float y;
        }

        public List<AnimationInfo> animations = new List<AnimationInfo>();
        public List<string> slots = new List<string>();
        public List<BoneInfo> bones = new List<BoneInfo>();

        private SkeletonData skeletonData;

        public SkeletonData GetSkeletonData()
        {
            if (skeletonData == null)
            {
                skeletonData = new SkeletonData();
                foreach (AnimationInfo info in animations)
                    skeletonData.Animations.Add(new Animation(info.name, info.duration));
                foreach (string slotName in slots)
                    skeletonData.Slots.Add(new SlotData(slotName));
                foreach (BoneInfo info in bones)
                    skeletonData.Bones.Add(new BoneData(info.name, info.x, info.y));
            }
            return skeletonData;
        }
    }
}
