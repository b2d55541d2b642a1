// Stand-in for Unity's AnimationState (one clip of a legacy Animation and how far it has played).
namespace UnityEngine
{
    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float time;
        public float speed = 1f;
        public float weight;
        public bool enabled;

        public float length => clip != null ? clip.length : 0f;

        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }
    }
}
