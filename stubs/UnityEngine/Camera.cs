// Stand-in for Unity's Camera: an orthographic 2D camera at its transform's position; converts between screen, viewport and world points.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic = true;
        [SerializeField] float m_OrthographicSize = 5f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in EngineLoop.AllComponents)
                    if (c is Camera cam && cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        /// <summary>
        /// Read-only and taken from the whole screen, while Unity's aspect can also be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        float HalfHeight => m_OrthographicSize;
        float HalfWidth => m_OrthographicSize * aspect;

        /// <summary>
        /// Always orthographic math with no rotation; Unity projects in perspective when
        /// orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float x = c.x + (position.x / Screen.width * 2f - 1f) * HalfWidth;
            float y = c.y + (position.y / Screen.height * 2f - 1f) * HalfHeight;
            return new Vector3(x, y, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float x = ((position.x - c.x) / HalfWidth + 1f) * 0.5f * Screen.width;
            float y = ((position.y - c.y) / HalfHeight + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, position.z - c.z);
        }
    }
}
