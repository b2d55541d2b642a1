// Stand-in for Unity UI's GraphicRaycaster (an enabled flag; the host names the pointer targets).
namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour { }
}
