// Stand-in for Unity's AnimationClip (a name, a length, a wrap mode and events; no curves).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public AnimationEvent[] events = new AnimationEvent[0];
    }
}
