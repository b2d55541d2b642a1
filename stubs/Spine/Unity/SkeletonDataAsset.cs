// Stand-in for Spine-Unity's skeleton data asset. No Spine export is read: the host or a test fills `animations`
// (name, duration in seconds and the events keyed on it: name, time and string), `slots` (slot names) and `bones` (name and x, y in the skeleton); GetSkeletonData builds the SkeletonData from them.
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
            public List<EventInfo> events = new List<EventInfo>();
        }

        [Serializable]
        public class EventInfo
        {
            public string name;
            public float time;
            public string stringValue = string.Empty;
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
                {
                    Animation animation = new Animation(info.name, info.duration);
                    foreach (EventInfo eventInfo in info.events)
                        animation.Events.Add(new Event(eventInfo.time, new EventData(eventInfo.name), eventInfo.stringValue));
                    skeletonData.Animations.Add(animation);
                }
                foreach (string slotName in slots)
                    skeletonData.Slots.Add(new SlotData(slotName));
                foreach (BoneInfo info in bones)
                    skeletonData.Bones.Add(new BoneData(info.name, info.x, info.y));
            }
            return skeletonData;
        }
    }
}
