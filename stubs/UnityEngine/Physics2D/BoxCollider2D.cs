// Stand-in for Unity's BoxCollider2D (a box of size around offset, grown by edgeRadius).
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;

        internal override void GetLocalBox(out Vector2 _center, out Vector2 _size)
        {
            _center = offset;
            _size = size;
        }

        internal override float LocalEdgeRadius => edgeRadius;
    }
}
