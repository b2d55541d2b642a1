// Stand-in for Unity UI's Mask (holds its flag; nothing is clipped).
namespace UnityEngine.UI
{
    public class Mask : MonoBehaviour
    {
        public bool showMaskGraphic = true;
    }
}
