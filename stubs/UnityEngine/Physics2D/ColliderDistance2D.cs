// Stand-in for Unity's ColliderDistance2D (distance between two collider bounds; negative when overlapped).
namespace UnityEngine
{
    public struct ColliderDistance2D
    {
        public Vector2 pointA;
        public Vector2 pointB;
        public Vector2 normal;
        public float distance;

        public bool isOverlapped => distance < 0f;
    }
}
