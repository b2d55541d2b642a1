// Stand-in for Unity UI's CanvasScaler (holds its match setting).
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}
