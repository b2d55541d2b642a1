// Stand-in for Unity's Canvas (holds its render settings; nothing is drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public bool overrideSorting;
        public int sortingOrder;
    }
}
