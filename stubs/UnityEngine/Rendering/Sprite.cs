// Stand-in for Unity's Sprite (a blank placeholder with a name and a size).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect = new Rect(0f, 0f, 100f, 100f);
        public float pixelsPerUnit = 100f;
    }
}
