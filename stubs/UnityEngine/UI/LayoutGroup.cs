// Stand-in for Unity UI's LayoutGroup (holds padding; no layout is computed).
namespace UnityEngine.UI
{
    public class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
    }
}
