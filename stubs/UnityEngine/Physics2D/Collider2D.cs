// Stand-in for Unity's Collider2D (world bounds of its shape answer the queries; no real shape tests).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        public LayerMask excludeLayers;
        public LayerMask contactCaptureLayers = -1;
        public LayerMask forceSendLayers = -1;
        public LayerMask forceReceiveLayers = -1;

        public Collider2D()
        {
            Physics2D.Hook_Func();
        }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        public Bounds bounds
        {
            get
            {
                GetWorldMinMax(out Vector2 _min, out Vector2 _max);
                return new Bounds((Vector3)((_min + _max) * 0.5f), (Vector3)(_max - _min));
            }
        }

        /// <summary>The shape's box in local space: centre and size, before the transform.</summary>
        internal virtual void GetLocalBox(out Vector2 _center, out Vector2 _size)
        {
            // A collider type with no override of this counts as a single point at offset, where
            // Unity uses the collider's real outline.
            _center = offset;
            _size = Vector2.zero;
        }

        internal virtual float LocalEdgeRadius => 0f;

        internal void GetWorldMinMax(out Vector2 _min, out Vector2 _max)
        {
            GetLocalBox(out Vector2 _c, out Vector2 _s);
            Vector2 _h = _s * 0.5f;
            Transform _trf = transform;
            _min = new Vector2(float.MaxValue, float.MaxValue);
            _max = new Vector2(float.MinValue, float.MinValue);
            // The four corners are carried through the rotation, so a rotated CircleCollider2D
            // gets a wider box (about 1.41 times as wide at 45 degrees), while Unity's bounds of a
            // circle do not grow with rotation.
            for (int i = 0; i < 4; i++)
            {
                Vector2 _local = new Vector2(i % 2 == 0 ? _c.x - _h.x : _c.x + _h.x, i < 2 ? _c.y - _h.y : _c.y + _h.y);
                Vector2 _world = _trf.TransformPoint((Vector3)_local);
                _min = Vector2.Min(_min, _world);
                _max = Vector2.Max(_max, _world);
            }
            Vector3 _scale = _trf.lossyScale;
            float _edge = LocalEdgeRadius * Mathf.Max(Mathf.Abs(_scale.x), Mathf.Abs(_scale.y));
            _min -= new Vector2(_edge, _edge);
            _max += new Vector2(_edge, _edge);
        }

        /// <summary>Takes part in physics: enabled, on an active object, its body simulated.</summary>
        internal bool IsActive_Func()
        {
            if (this == null || !enabled || !gameObject.activeInHierarchy) return false;
            Rigidbody2D _rigid = attachedRigidbody;
            return _rigid == null || _rigid.simulated;
        }

        public Vector2 ClosestPoint(Vector2 _position)
        {
            GetWorldMinMax(out Vector2 _min, out Vector2 _max);
            // For a point beyond a circle's rim near a box corner, the clamp gives that box corner
            // rather than a point on the circle, as Unity would.
            return Vector2.Max(_min, Vector2.Min(_max, _position));
        }

        public int Overlap(ContactFilter2D _contactFilter, Collider2D[] _results)
        {
            int _count = 0;
            foreach (Collider2D _other in Physics2D.GetOverlapping_Func(this))
            {
                if (_count >= _results.Length) break;
                if (!_contactFilter.IsPassing(_other)) continue;
                _results[_count++] = _other;
            }
            return _count;
        }

        public int GetContacts(ContactFilter2D _contactFilter, List<Collider2D> _results)
        {
            _results.Clear();
            foreach (Collider2D _other in Physics2D.GetContacts_Func(this))
            {
                if (_contactFilter.IsPassing(_other)) _results.Add(_other);
            }
            return _results.Count;
        }

        /// <summary>Sweeps these bounds along the direction; hits sorted by distance, 0 when already overlapping.</summary>
        public int Cast(Vector2 _direction, ContactFilter2D _contactFilter, RaycastHit2D[] _results, float _distance = float.PositiveInfinity)
        {
            GetWorldMinMax(out Vector2 _min, out Vector2 _max);
            Vector2 _half = (_max - _min) * 0.5f;
            Vector2 _origin = (_min + _max) * 0.5f;
            Vector2 _dir = _direction.normalized;
            Rigidbody2D _selfRigid = attachedRigidbody;
            List<RaycastHit2D> _hitList = new List<RaycastHit2D>();
            foreach (Collider2D _other in Physics2D.GetActiveColliders_Func())
            {
                if (_other == this) continue;
                if (_selfRigid != null && _other.attachedRigidbody == _selfRigid) continue;
                if (!_contactFilter.IsPassing(_other)) continue;
                _other.GetWorldMinMax(out Vector2 _oMin, out Vector2 _oMax);
                if (!Physics2D.RayBox_Func(_origin, _dir, _distance, _oMin - _half, _oMax + _half, out float _hitDist, out Vector2 _normal)) continue;
                _hitList.Add(new RaycastHit2D { collider = _other, normal = _normal, distance = _hitDist });
            }
            _hitList.Sort((a, b) => a.distance.CompareTo(b.distance));
            int _count = Mathf.Min(_hitList.Count, _results.Length);
            for (int i = 0; i < _count; i++) _results[i] = _hitList[i];
            return _count;
        }

        /// <summary>Gap between the two bounds; negative (the shallowest way out) when they overlap. The normal points from this collider to the other.</summary>
        public ColliderDistance2D Distance(Collider2D _collider)
        {
            GetWorldMinMax(out Vector2 _aMin, out Vector2 _aMax);
            _collider.GetWorldMinMax(out Vector2 _bMin, out Vector2 _bMax);
            ColliderDistance2D _result = new ColliderDistance2D();
            Vector2 _aCenter = (_aMin + _aMax) * 0.5f;
            Vector2 _bCenter = (_bMin + _bMax) * 0.5f;
            float _penX = Mathf.Min(_aMax.x, _bMax.x) - Mathf.Max(_aMin.x, _bMin.x);
            float _penY = Mathf.Min(_aMax.y, _bMax.y) - Mathf.Max(_aMin.y, _bMin.y);
            if (_penX > 0f && _penY > 0f)
            {
                if (_penX < _penY)
                {
                    _result.normal = new Vector2(_bCenter.x >= _aCenter.x ? 1f : -1f, 0f);
                    _result.distance = -_penX;
                }
                else
                {
                    _result.normal = new Vector2(0f, _bCenter.y >= _aCenter.y ? 1f : -1f);
                    _result.distance = -_penY;
                }
                _result.pointA = _aCenter + Vector2.Scale(_result.normal, (_aMax - _aMin) * 0.5f);
                _result.pointB = _result.pointA + _result.normal * _result.distance;
                return _result;
            }
            _result.pointB = Vector2.Max(_bMin, Vector2.Min(_bMax, _aCenter));
            _result.pointA = Vector2.Max(_aMin, Vector2.Min(_aMax, _result.pointB));
            _result.pointB = Vector2.Max(_bMin, Vector2.Min(_bMax, _result.pointA));
            Vector2 _gap = _result.pointB - _result.pointA;
            _result.distance = _gap.magnitude;
            // Touching or apart along one axis only: the normal is that axis.
            if (_penX > 0f || _penY > 0f || _result.distance <= 0f)
            {
                _result.normal = -_penX >= -_penY
                    ? new Vector2(_bCenter.x >= _aCenter.x ? 1f : -1f, 0f)
                    : new Vector2(0f, _bCenter.y >= _aCenter.y ? 1f : -1f);
            }
            else
            {
                _result.normal = _gap / _result.distance;
            }
            return _result;
        }
    }
}
