// Stand-in for Unity's AnimationEvent (a message sent to the animated object when the clip's time passes it).
namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }
}
