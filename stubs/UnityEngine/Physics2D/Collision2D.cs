// Stand-in for Unity's Collision2D (one contact at the middle of the touching bounds).
namespace UnityEngine
{
    public class Collision2D
    {
        /// <summary>The other side's collider.</summary>
        public Collider2D collider { get; }
        /// <summary>This side's own collider.</summary>
        public Collider2D otherCollider { get; }
        public Vector2 relativeVelocity { get; }
        public int contactCount { get; }
        private readonly ContactPoint2D contact;

        internal Collision2D(Collider2D _self, Collider2D _other, bool _isExit)
        {
            collider = _other;
            otherCollider = _self;
            Rigidbody2D _selfRigid = _self.attachedRigidbody;
            Rigidbody2D _otherRigid = _other != null ? _other.attachedRigidbody : null;
            relativeVelocity = (_otherRigid != null ? _otherRigid.stepVelocity : Vector2.zero) - (_selfRigid != null ? _selfRigid.stepVelocity : Vector2.zero);
            if (_isExit || _other == null) return;
            ColliderDistance2D _distance = _other.Distance(_self);
            contactCount = 1;
            contact = new ContactPoint2D { point = (_distance.pointA + _distance.pointB) * 0.5f, normal = _distance.normal };
        }

        /// <summary>The other side's rigidbody transform, or its collider's when it has no body.</summary>
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody2D _rigid = collider.attachedRigidbody;
                return _rigid != null ? _rigid.transform : collider.transform;
            }
        }

        public ContactPoint2D GetContact(int _index)
        {
            if (_index < 0 || _index >= contactCount) throw new System.ArgumentOutOfRangeException(nameof(_index));
            return contact;
        }
    }
}
