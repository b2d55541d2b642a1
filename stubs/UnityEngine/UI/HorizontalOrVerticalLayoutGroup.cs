// Stand-in for Unity UI's HorizontalOrVerticalLayoutGroup (holds spacing).
namespace UnityEngine.UI
{
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }
}
