// Stand-in for Unity's Physics2D (plain: bodies move by velocity and gravity each fixed step, a falling body rests on
// the solid below it, collider bounds answer the queries, trigger and collision messages go out when bounds begin,
// stay and stop touching).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);
        /// <summary>Bounds closer than this count as touching for collision messages.</summary>
        const float ContactOffset = 0.01f;

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        /// <summary>Pairs touching after the last step; the value says whether it is a trigger pair.</summary>
        static Dictionary<(Collider2D, Collider2D), bool> contactDic = new Dictionary<(Collider2D, Collider2D), bool>();

        static Physics2D()
        {
            EngineLoop.PhysicsStep += Simulate_Func;
            EngineLoop.Resetting += () => contactDic.Clear();
        }

        /// <summary>Bodies and colliders call this when made, so the step is hooked before the first one moves.</summary>
        internal static void Hook_Func() { }

        /// <summary>
        /// Gives all layers whatever the layer, whereas Unity returns that layer's row of the layer
        /// collision matrix.
        /// </summary>
        public static int GetLayerCollisionMask(int _layer) => AllLayers;

        #region queries
        internal static List<Collider2D> GetActiveColliders_Func()
        {
            List<Collider2D> _list = new List<Collider2D>();
            foreach (Component _comp in EngineLoop.AllComponents)
            {
                if (_comp is Collider2D _col && _col.IsActive_Func()) _list.Add(_col);
            }
            return _list;
        }

        static bool IsInMask_Func(Collider2D _col, int _layerMask) => (_layerMask & (1 << _col.gameObject.layer)) != 0;

        static bool IsInside_Func(Vector2 _point, Vector2 _min, Vector2 _max)
        {
            return _point.x >= _min.x && _point.x <= _max.x && _point.y >= _min.y && _point.y <= _max.y;
        }

        /// <summary>
        /// Unity's optional minDepth and maxDepth arguments are absent here, so z position plays no
        /// part.
        /// </summary>
        public static Collider2D[] OverlapPointAll(Vector2 _point, int _layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> _list = new List<Collider2D>();
            foreach (Collider2D _col in GetActiveColliders_Func())
            {
                if (!IsInMask_Func(_col, _layerMask)) continue;
                _col.GetWorldMinMax(out Vector2 _min, out Vector2 _max);
                if (IsInside_Func(_point, _min, _max)) _list.Add(_col);
            }
            return _list.ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 _point, float _radius, int _layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> _list = new List<Collider2D>();
            foreach (Collider2D _col in GetActiveColliders_Func())
            {
                if (!IsInMask_Func(_col, _layerMask)) continue;
                if ((_col.ClosestPoint(_point) - _point).sqrMagnitude <= _radius * _radius) _list.Add(_col);
            }
            return _list.ToArray();
        }

        public static int OverlapCircleNonAlloc(Vector2 _point, float _radius, Collider2D[] _results, int _layerMask = DefaultRaycastLayers)
        {
            Collider2D[] _arr = OverlapCircleAll(_point, _radius, _layerMask);
            int _count = Mathf.Min(_arr.Length, _results.Length);
            for (int i = 0; i < _count; i++) _results[i] = _arr[i];
            return _count;
        }

        public static RaycastHit2D Raycast(Vector2 _origin, Vector2 _direction, float _distance = float.PositiveInfinity, int _layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D _nearest = default;
            Vector2 _dir = _direction.normalized;
            foreach (Collider2D _col in GetActiveColliders_Func())
            {
                if (!IsInMask_Func(_col, _layerMask)) continue;
                _col.GetWorldMinMax(out Vector2 _min, out Vector2 _max);
                if (!RayBox_Func(_origin, _dir, _distance, _min, _max, out float _hitDist, out Vector2 _normal)) continue;
                if (_nearest.collider != null && _nearest.distance <= _hitDist) continue;
                _nearest = new RaycastHit2D { collider = _col, normal = _normal, distance = _hitDist };
            }
            return _nearest;
        }

        /// <summary>Ray against a box (slab test). A ray starting inside hits at distance 0 with a zero normal.</summary>
        internal static bool RayBox_Func(Vector2 _origin, Vector2 _dir, float _maxDist, Vector2 _min, Vector2 _max, out float _hitDist, out Vector2 _normal)
        {
            _hitDist = 0f;
            _normal = Vector2.zero;
            if (_origin.x > _min.x && _origin.x < _max.x && _origin.y > _min.y && _origin.y < _max.y) return true;
            float _tMin = 0f;
            float _tMax = _maxDist;
            for (int _axis = 0; _axis < 2; _axis++)
            {
                float _o = _axis == 0 ? _origin.x : _origin.y;
                float _d = _axis == 0 ? _dir.x : _dir.y;
                float _lo = _axis == 0 ? _min.x : _min.y;
                float _hi = _axis == 0 ? _max.x : _max.y;
                if (Mathf.Abs(_d) < 1e-8f)
                {
                    if (_o < _lo || _o > _hi) return false;
                    continue;
                }
                float _t1 = (_lo - _o) / _d;
                float _t2 = (_hi - _o) / _d;
                float _sign = -1f;
                if (_t1 > _t2)
                {
                    float _tmp = _t1; _t1 = _t2; _t2 = _tmp;
                    _sign = 1f;
                }
                if (_t1 > _tMin)
                {
                    _tMin = _t1;
                    _normal = _axis == 0 ? new Vector2(_sign, 0f) : new Vector2(0f, _sign);
                }
                _tMax = Mathf.Min(_tMax, _t2);
                if (_tMin > _tMax) return false;
            }
            _hitDist = _tMin;
            return true;
        }

        internal static List<Collider2D> GetOverlapping_Func(Collider2D _self)
        {
            List<Collider2D> _list = new List<Collider2D>();
            if (!_self.IsActive_Func()) return _list;
            _self.GetWorldMinMax(out Vector2 _aMin, out Vector2 _aMax);
            Rigidbody2D _selfRigid = _self.attachedRigidbody;
            foreach (Collider2D _other in GetActiveColliders_Func())
            {
                if (_other == _self) continue;
                if (_selfRigid != null && _other.attachedRigidbody == _selfRigid) continue;
                _other.GetWorldMinMax(out Vector2 _bMin, out Vector2 _bMax);
                if (Gap_Func(_aMin, _aMax, _bMin, _bMax) < 0f) _list.Add(_other);
            }
            return _list;
        }

        internal static List<Collider2D> GetContacts_Func(Collider2D _self)
        {
            List<Collider2D> _list = new List<Collider2D>();
            foreach (var _pair in contactDic.Keys)
            {
                if (_pair.Item1 == _self && _pair.Item2 != null) _list.Add(_pair.Item2);
                else if (_pair.Item2 == _self && _pair.Item1 != null) _list.Add(_pair.Item1);
            }
            return _list;
        }

        /// <summary>The larger of the two axis gaps: negative when the boxes overlap.</summary>
        static float Gap_Func(Vector2 _aMin, Vector2 _aMax, Vector2 _bMin, Vector2 _bMax)
        {
            float _gapX = Mathf.Max(_aMin.x, _bMin.x) - Mathf.Min(_aMax.x, _bMax.x);
            float _gapY = Mathf.Max(_aMin.y, _bMin.y) - Mathf.Min(_aMax.y, _bMax.y);
            return Mathf.Max(_gapX, _gapY);
        }
        #endregion queries

        #region step
        static void Simulate_Func()
        {
            float _dt = Time.fixedDeltaTime;
            List<Collider2D> _activeList = GetActiveColliders_Func();
            foreach (Component _comp in EngineLoop.AllComponents)
            {
                if (!(_comp is Rigidbody2D _rigid) || _rigid == null || !_rigid.simulated || !_rigid.gameObject.activeInHierarchy) continue;
                float _prevBottom = GetBottom_Func(_rigid, _activeList);
                _rigid.Step_Func(_dt);
                // Only a dynamic body moving down or at rest is set back; a body moving sideways
                // or up, or meeting another dynamic body, passes through, where Unity's solver
                // pushes solids apart.
                if (_rigid.bodyType == RigidbodyType2D.Dynamic && _rigid.linearVelocity.y <= 0f) Rest_Func(_rigid, _activeList, _prevBottom);
            }
            SendContacts_Func(GetActiveColliders_Func());
        }

        static float GetBottom_Func(Rigidbody2D _rigid, List<Collider2D> _activeList)
        {
            float _bottom = float.MaxValue;
            foreach (Collider2D _col in _activeList)
            {
                if (_col.isTrigger || _col.attachedRigidbody != _rigid) continue;
                _col.GetWorldMinMax(out Vector2 _min, out _);
                _bottom = Mathf.Min(_bottom, _min.y);
            }
            return _bottom;
        }

        /// <summary>A falling body whose bounds sank into a static or kinematic solid below it is set on top of it.</summary>
        static void Rest_Func(Rigidbody2D _rigid, List<Collider2D> _activeList, float _prevBottom)
        {
            if (_prevBottom == float.MaxValue) return;
            float _lift = 0f;
            foreach (Collider2D _self in _activeList)
            {
                if (_self.isTrigger || _self.attachedRigidbody != _rigid) continue;
                _self.GetWorldMinMax(out Vector2 _aMin, out Vector2 _aMax);
                foreach (Collider2D _other in _activeList)
                {
                    if (_other.isTrigger) continue;
                    Rigidbody2D _otherRigid = _other.attachedRigidbody;
                    if (_otherRigid == _rigid || (_otherRigid != null && _otherRigid.bodyType == RigidbodyType2D.Dynamic)) continue;
                    if (!IsColliding_Func(_self, _other)) continue;
                    _other.GetWorldMinMax(out Vector2 _bMin, out Vector2 _bMax);
                    if (_aMax.x <= _bMin.x || _aMin.x >= _bMax.x) continue;
                    if (_bMax.y > _prevBottom + ContactOffset || _bMax.y <= _aMin.y) continue;
                    _lift = Mathf.Max(_lift, _bMax.y - _aMin.y);
                }
            }
            if (_lift <= 0f) return;
            _rigid.position += new Vector2(0f, _lift);
            _rigid.linearVelocity = new Vector2(_rigid.linearVelocity.x, 0f);
        }

        /// <summary>Layers and excludeLayers of both sides let the pair touch.</summary>
        static bool IsColliding_Func(Collider2D _a, Collider2D _b)
        {
            int _layerA = _a.gameObject.layer;
            int _layerB = _b.gameObject.layer;
            if (((int)_a.excludeLayers & (1 << _layerB)) != 0) return false;
            if (((int)_b.excludeLayers & (1 << _layerA)) != 0) return false;
            return true;
        }

        static void SendContacts_Func(List<Collider2D> _activeList)
        {
            Dictionary<(Collider2D, Collider2D), bool> _nowDic = new Dictionary<(Collider2D, Collider2D), bool>();
            int _count = _activeList.Count;
            Rigidbody2D[] _rigidArr = new Rigidbody2D[_count];
            Vector2[] _minArr = new Vector2[_count];
            Vector2[] _maxArr = new Vector2[_count];
            for (int i = 0; i < _count; i++)
            {
                _rigidArr[i] = _activeList[i].attachedRigidbody;
                _activeList[i].GetWorldMinMax(out _minArr[i], out _maxArr[i]);
            }
            for (int i = 0; i < _count; i++)
            {
                Collider2D _a = _activeList[i];
                Rigidbody2D _aRigid = _rigidArr[i];
                for (int j = i + 1; j < _count; j++)
                {
                    Collider2D _b = _activeList[j];
                    Rigidbody2D _bRigid = _rigidArr[j];
                    if (_aRigid == null && _bRigid == null) continue;
                    if (_aRigid == _bRigid) continue;
                    float _gap = Gap_Func(_minArr[i], _maxArr[i], _minArr[j], _maxArr[j]);
                    if (_gap > ContactOffset) continue;
                    if (!IsColliding_Func(_a, _b)) continue;
                    bool _isTrigger = _a.isTrigger || _b.isTrigger;
                    if (!_isTrigger && !IsDynamic_Func(_aRigid) && !IsDynamic_Func(_bRigid)) continue;
                    if (_isTrigger ? _gap >= 0f : _gap > ContactOffset) continue;
                    _nowDic[(_a, _b)] = _isTrigger;
                }
            }

            Dictionary<(Collider2D, Collider2D), bool> _prevDic = contactDic;
            contactDic = _nowDic;
            foreach (var _pair in _prevDic)
            {
                if (_nowDic.TryGetValue(_pair.Key, out bool _isTrigger) && _isTrigger == _pair.Value) continue;
                SendPair_Func(_pair.Key.Item1, _pair.Key.Item2, _pair.Value, "Exit");
            }
            foreach (var _pair in _nowDic)
            {
                bool _isStay = _prevDic.TryGetValue(_pair.Key, out bool _wasTrigger) && _wasTrigger == _pair.Value;
                SendPair_Func(_pair.Key.Item1, _pair.Key.Item2, _pair.Value, _isStay ? "Stay" : "Enter");
            }
        }

        static bool IsDynamic_Func(Rigidbody2D _rigid) => _rigid != null && _rigid.bodyType == RigidbodyType2D.Dynamic;

        static void SendPair_Func(Collider2D _a, Collider2D _b, bool _isTrigger, string _phase)
        {
            if (_isTrigger)
            {
                string _method = "OnTrigger" + _phase + "2D";
                SendToBoth_Func(_a, _method, _b);
                SendToBoth_Func(_b, _method, _a);
            }
            else
            {
                string _method = "OnCollision" + _phase + "2D";
                bool _isExit = _phase == "Exit";
                if (_a != null) SendToBoth_Func(_a, _method, new Collision2D(_a, _b, _isExit));
                if (_b != null) SendToBoth_Func(_b, _method, new Collision2D(_b, _a, _isExit));
            }
        }

        /// <summary>Sends to the collider's object and, when different, to its rigidbody's object.</summary>
        static void SendToBoth_Func(Collider2D _self, string _method, object _arg)
        {
            if (_self == null) return;
            GameObject _go = _self.gameObject;
            MessageSender.Send_Func(_go, _method, _arg);
            Rigidbody2D _rigid = _self.attachedRigidbody;
            if (_rigid != null && _rigid.gameObject != _go) MessageSender.Send_Func(_rigid.gameObject, _method, _arg);
        }

        #endregion step
    }
}
