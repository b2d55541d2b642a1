// Stand-in for Unity's ContactPoint2D (where two collider bounds meet).
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }
}
