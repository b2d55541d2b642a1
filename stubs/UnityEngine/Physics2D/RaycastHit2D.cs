// Stand-in for Unity's RaycastHit2D (a hit against collider bounds).
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;
        public float distance;
    }
}
