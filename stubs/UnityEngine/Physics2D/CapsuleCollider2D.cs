// Stand-in for Unity's CapsuleCollider2D (its size box around offset).
namespace UnityEngine
{
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void GetLocalBox(out Vector2 _center, out Vector2 _size)
        {
            _center = offset;
            _size = size;
        }
    }
}
