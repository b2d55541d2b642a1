// Stand-in for Unity UI's ScrollRect (holds the viewport, velocity and normalized scroll position; nothing scrolls).
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform viewport;
        public Vector2 velocity;
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;

        public void StopMovement() => velocity = Vector2.zero;
    }
}
