// Stand-in for Unity UI's GraphicRaycaster (an enabled flag: while it is off, no pointer event reaches objects under
// its canvas; the host names the pointer targets).
namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour { }
}
