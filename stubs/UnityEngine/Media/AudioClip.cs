// Stand-in for Unity's AudioClip (a silent placeholder with a name and a length).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }
}
