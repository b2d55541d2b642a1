// Stand-in for Unity's AnimationClip (a name, a length and events; no curves).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }
}
