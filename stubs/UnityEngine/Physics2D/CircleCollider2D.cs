// Stand-in for Unity's CircleCollider2D (the box around the circle).
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void GetLocalBox(out Vector2 _center, out Vector2 _size)
        {
            _center = offset;
            _size = new Vector2(radius * 2f, radius * 2f);
        }
    }
}
