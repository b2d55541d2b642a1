using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using Evmeno.InputSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno
{
    /// <summary>
    /// The framework's shared helpers, called both as static functions and as extensions.
    /// </summary>
    public static class Evmeno_Library
    {
        public enum ScrollRectDir
        {
            Horizontal,
            Vertical,
        }

        #region String
        public static bool IsNullOrWhiteSpace_Func(this string _str) => string.IsNullOrWhiteSpace(_str);

        /// <summary>
        /// Ordinal comparison; two nulls are equal, a null and a string are not.
        /// </summary>
        public static bool IsCompare_Func(this string _str, string _compareStr) => string.Equals(_str, _compareStr, StringComparison.Ordinal);

        /// <summary>
        /// Reads the text as a whole number; text that is not one throws FormatException.
        /// </summary>
        public static int ToInt(this string _str) => int.Parse(_str, CultureInfo.InvariantCulture);

        /// <summary>
        /// Whole number with thousands separators, e.g. 12345 gives "12,345".
        /// </summary>
        public static string ToString_Func(this int value) => value.ToString("N0", CultureInfo.InvariantCulture);

        /// <summary>
        /// Fixed number of decimals, halves rounded away from zero: 3.14159 with 2 gives "3.14",
        /// 1.25 with 1 gives "1.3".
        /// </summary>
        public static string ToString_Func(this float _value, int _point)
        {
            int point = Mathf.Clamp(_point, 0, 15);
            return Math.Round((double)_value, point, MidpointRounding.AwayFromZero).ToString("F" + point, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// With _isRatio the value is a 0-1 ratio and is shown times 100, so 0.255 with one decimal
        /// gives "25.5%".
        /// </summary>
        public static string GetPercentStr_Func(float _value, int _point, bool _isRatio) => ToString_Func(_isRatio ? _value * 100f : _value, _point) + "%";
        #endregion

        #region Collection
        /// <summary>
        /// Null-safe: true when the collection holds at least _rank_int items.
        /// </summary>
        public static bool IsHave_Func<T>(this ICollection<T> _collection, int _rank_int = 1) => _collection != null && _rank_int <= _collection.Count;

        /// <summary>
        /// False with a default item for a null list or an index outside it.
        /// </summary>
        public static bool TryGetItem_Func<T>(this IList<T> _list, int _index, out T _item)
        {
            if (_list != null && 0 <= _index && _index < _list.Count)
            {
                _item = _list[_index];
                return true;
            }
            _item = default;
            return false;
        }

        /// <summary>
        /// The item at place _rank_int (0 is the first), when the list is that long.
        /// </summary>
        public static bool TryGetItem_Func<T>(this IList<T> _list, out T _item, int _rank_int = 0) => TryGetItem_Func(_list, _rank_int, out _item);

        public static T GetLastItem_Func<T>(this T[] _arr) => _arr[_arr.Length - 1];

        public static T GetRandItem_Func<T>(this T[] _arr) => _arr[UnityEngine.Random.Range(0, _arr.Length)];

        /// <summary>
        /// A new array one longer with the item at the end; a null array gives a one-item array.
        /// </summary>
        public static T[] GetAdd_Func<T>(this T[] _arr, T _item)
        {
            int count = _arr == null ? 0 : _arr.Length;
            T[] result = new T[count + 1];
            if (_arr != null) _arr.CopyTo(result, 0);
            result[count] = _item;
            return result;
        }

        /// <summary>
        /// Adds the item unless it is already in the list; returns whether it was added.
        /// </summary>
        public static bool TryAddNew_Func<T>(this List<T> _list, T _item)
        {
            if (_list.Contains(_item)) return false;
            _list.Add(_item);
            return true;
        }

        /// <summary>
        /// Adds the item as a new entry: one already in the list is not added again unless
        /// _canOverlap.
        /// </summary>
        public static void AddNewItem_Func<T>(this List<T> _list, T _item, bool _canOverlap = false)
        {
            if (_canOverlap == false && _list.Contains(_item)) return;
            _list.Add(_item);
        }

        public static void Remove_Func<T>(this List<T> _list, T _item) => _list?.Remove(_item);

        /// <summary>
        /// Null-safe; removes the first match, or every match with _isRemoveAll, and returns whether
        /// anything was removed.
        /// </summary>
        public static bool TryRemove_Func<T>(this List<T> _list, T _item, bool _isRemoveAll = false)
        {
            if (_list == null) return false;
            if (_isRemoveAll) return 0 < _list.RemoveAll(_x => EqualityComparer<T>.Default.Equals(_x, _item));
            return _list.Remove(_item);
        }

        /// <summary>
        /// Sets the value under the key, replacing one already there.
        /// </summary>
        public static void Add_Func<K, V>(this Dictionary<K, V> _dic, K _key, V _value) => _dic[_key] = _value;

        /// <summary>
        /// Removes the key and hands out its value.
        /// </summary>
        public static bool TryTake_Func<K, V>(this Dictionary<K, V> _dic, K _key, out V _value) => _dic.Remove(_key, out _value);

        /// <summary>
        /// Null-safe; default when the key is missing.
        /// </summary>
        public static V GetValue_Func<K, V>(this Dictionary<K, V> _dic, K _key)
        {
            if (_dic != null && _dic.TryGetValue(_key, out V value)) return value;
            return default;
        }

        /// <summary>
        /// A missing key gets the value _makeDel makes, stored under the key before it is returned.
        /// </summary>
        public static V GetValue_Func<K, V>(this Dictionary<K, V> _dic, K _key, Func<V> _makeDel)
        {
            if (_dic.TryGetValue(_key, out V value) == false)
            {
                value = _makeDel();
                _dic.Add(_key, value);
            }
            return value;
        }
        #endregion

        #region Component
        /// <summary>
        /// Looks on the object itself, then (when asked) in its children and in its parents. T may
        /// be an interface.
        /// </summary>
        public static bool TryGetComponent_Func<T>(this GameObject _obj, out T _component, bool _isIncludeParent = false, bool _isIncludeChildren = false)
        {
            _component = _obj.GetComponent<T>();
            if (_component == null && _isIncludeChildren) _component = _obj.GetComponentInChildren<T>();
            if (_component == null && _isIncludeParent) _component = _obj.GetComponentInParent<T>();
            return _component != null;
        }

        /// <summary>
        /// Makes a copy of the UI original under _parentRtrf, keeping its local layout.
        /// </summary>
        public static bool TryGetComponentWithUiInstantiate_Func<T>(T _original, RectTransform _parentRtrf, out T _instance) where T : Component
        {
            if (_original == null)
            {
                _instance = null;
                return false;
            }
            GameObject obj = UnityEngine.Object.Instantiate(_original.gameObject, _parentRtrf, false);
            return obj.TryGetComponent(out _instance);
        }

        public static string GetPath_Func(this Transform _trf)
        {
            string path = _trf.name;
            for (Transform parent = _trf.parent; parent != null; parent = parent.parent)
                path = parent.name + "/" + path;
            return path;
        }

        public static void SetPosX_Func(this Transform _trf, float _x)
        {
            Vector3 pos = _trf.position;
            pos.x = _x;
            _trf.position = pos;
        }
        #endregion

        #region UI
        public static void SetScrollValue_Func(ScrollRect _scrollRect, float _normalizedValue, ScrollRectDir _dir)
        {
            if (_dir == ScrollRectDir.Horizontal) _scrollRect.horizontalNormalizedPosition = _normalizedValue;
            else _scrollRect.verticalNormalizedPosition = _normalizedValue;
        }

        public static void SetSprite_Func(Image _img, Sprite _sprite)
        {
            if (_img != null) _img.sprite = _sprite;
        }

        /// <summary>
        /// Fills the parent: anchors at the corners, no offsets.
        /// </summary>
        public static void SetStretch_Func(RectTransform _rtrf)
        {
            if (_rtrf == null) return;
            _rtrf.anchorMin = Vector2.zero;
            _rtrf.anchorMax = Vector2.one;
            _rtrf.offsetMin = Vector2.zero;
            _rtrf.offsetMax = Vector2.zero;
        }

        /// <summary>
        /// Up and Down set the height, Left and Right the width.
        /// </summary>
        public static void SetDynamicSize_Func(this RectTransform _rtrf, float _size, DirectionType _dir)
        {
            Vector2 size = _rtrf.sizeDelta;
            if (_dir == DirectionType.Up || _dir == DirectionType.Down) size.y = _size;
            else if (_dir == DirectionType.Left || _dir == DirectionType.Right) size.x = _size;
            _rtrf.sizeDelta = size;
        }

        /// <summary>
        /// Counts the text from one number to the other over the duration.
        /// </summary>
        public static void OnTwnValue_Func(TextMeshProUGUI _tmp, int _from, int _to, float _duration)
        {
            int value = _from;
            _tmp.text = ToString_Func(value);
            DOTween.To(() => value, _x => { value = _x; _tmp.text = ToString_Func(value); }, _to, _duration);
        }

        public static void SetText_Func(this TextMeshProUGUI _tmp, int _value) => _tmp.text = _value.ToString();
        #endregion

        #region Renderer
        public static void SetFade_Func(SpriteRenderer _srdr, float _alpha)
        {
            Color color = _srdr.color;
            color.a = _alpha;
            _srdr.color = color;
        }

        public static void SetColorKeepAlpha_Func(this SpriteRenderer _srdr, Color _color)
        {
            _color.a = _srdr.color.a;
            _srdr.color = _color;
        }
        #endregion

        #region Animation
        /// <summary>
        /// Plays the clip forward, or backward with _isReverse. _isImmediately jumps straight to the
        /// pose where that play would end (the last frame forward, the first backward) and stops.
        /// A _normalizedTime of 0 or more starts from there instead of the start of the play. The
        /// delegate is called once the clip has stopped playing.
        /// </summary>
        public static void Play_Func(this Animation _anim, AnimationClip _clip, bool _isReverse = false, bool _isImmediately = false, float _speed = 1f, float _normalizedTime = -1f, Action _doneDel = null)
        {
            if (_anim.GetClip(_clip.name) == null) _anim.AddClip(_clip, _clip.name);

            _anim.Stop();
            _anim.Play(_clip.name);
            AnimationState state = _anim[_clip.name];
            state.speed = _isReverse ? -_speed : _speed;
            state.normalizedTime = _isImmediately ? (_isReverse ? 0f : 1f) : (0f <= _normalizedTime ? _normalizedTime : (_isReverse ? 1f : 0f));

            if (_isImmediately)
            {
                _anim.Sample();
                _anim.Stop();
                _doneDel?.Invoke();
                return;
            }

            if (_doneDel != null) Coroutine_C.StartCoroutine_Func(WaitClipDone_Cor(_anim, _clip.name, _doneDel));
        }

        public static void Play_Func(this Animation _anim, AnimationClip _clip, Action _doneDel) => Play_Func(_anim, _clip, false, false, 1f, -1f, _doneDel);

        /// <summary>
        /// The same for the Animation's own clip.
        /// </summary>
        public static void Play_Func(this Animation _anim, bool _isReverse = false, bool _isImmediately = false, float _speed = 1f) => Play_Func(_anim, _anim.clip, _isReverse, _isImmediately, _speed);

        public static void Play_Func(this Animation _anim, Action _doneDel) => Play_Func(_anim, _anim.clip, _doneDel);

        public static bool IsPlaying_Func(this Animation _anim, AnimationClip _clip) => _clip != null && _anim.IsPlaying(_clip.name);

        /// <summary>
        /// Puts the Animation's clip back on its first frame.
        /// </summary>
        public static void Reset_Func(this Animation _anim) => Play_Func(_anim, _anim.clip, true, true);

        static IEnumerator WaitClipDone_Cor(Animation _anim, string _clipName, Action _doneDel)
        {
            while (_anim != null && _anim.IsPlaying(_clipName))
                yield return null;
            if (_anim != null) _doneDel();
        }
        #endregion

        #region Physics
        /// <summary>
        /// The speed of the hit the contact reports.
        /// </summary>
        public static float GetCollisionPower_Func(this Collision2D _collision, out Vector2 _dir)
        {
            Vector2 relativeVelocity = _collision.relativeVelocity;
            _dir = relativeVelocity.normalized;
            return relativeVelocity.magnitude;
        }

        /// <summary>
        /// How fast the other body closes in on this one along the line between their centres; the
        /// direction is the way this one is pushed (away from the other). 0 when they move apart.
        /// </summary>
        public static float GetEstimatedCollisionPower_Func(this Collider2D _col, Collider2D _otherCol, out Vector2 _pushedDir)
        {
            Vector2 velocity = _col.attachedRigidbody != null ? _col.attachedRigidbody.linearVelocity : Vector2.zero;
            return GetEstimatedCollisionPower_Func(_col.bounds.center, velocity, _otherCol, out _pushedDir);
        }

        public static float GetEstimatedCollisionPower_Func(this Rigidbody2D _rb, Collider2D _otherCol, out Vector2 _pushedDir)
            => GetEstimatedCollisionPower_Func(_rb.position, _rb.linearVelocity, _otherCol, out _pushedDir);

        static float GetEstimatedCollisionPower_Func(Vector2 _center, Vector2 _velocity, Collider2D _otherCol, out Vector2 _pushedDir)
        {
            Vector2 otherVelocity = _otherCol.attachedRigidbody != null ? _otherCol.attachedRigidbody.linearVelocity : Vector2.zero;
            _pushedDir = (_center - (Vector2)_otherCol.bounds.center).normalized;
            return Mathf.Max(0f, Vector2.Dot(otherVelocity - _velocity, _pushedDir));
        }

        /// <summary>
        /// The point at _angle degrees (counter-clockwise from the right) on the circle round _center.
        /// </summary>
        public static Vector2 GetCircumferencePos_Func(Vector2 _center, float _radius, float _angle)
        {
            float rad = _angle * Mathf.Deg2Rad;
            return _center + new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * _radius;
        }

        /// <summary>
        /// Fits the collider to the sprite's bounds scaled by _rate.
        /// </summary>
        public static void OnResize_Func(this Collider2D _col, SpriteRenderer _srdr, float _rate) => SetColliderBounds_Func(_col, _srdr.bounds, _rate);

        /// <summary>
        /// Fits the collider round every renderer on the object and below it.
        /// </summary>
        public static void OnEncapsulate_Func(this Collider2D _col)
        {
            Renderer[] rendererArr = _col.GetComponentsInChildren<Renderer>();
            if (rendererArr.Length == 0) return;
            Bounds bounds = rendererArr[0].bounds;
            foreach (Renderer renderer in rendererArr) bounds.Encapsulate(renderer.bounds);
            SetColliderBounds_Func(_col, bounds, 1f);
        }

        static void SetColliderBounds_Func(Collider2D _col, Bounds _worldBounds, float _rate)
        {
            Transform trf = _col.transform;
            Vector3 scale = trf.lossyScale;
            Vector2 size = new Vector2(_worldBounds.size.x / Mathf.Abs(scale.x), _worldBounds.size.y / Mathf.Abs(scale.y)) * _rate;
            _col.offset = trf.InverseTransformPoint(_worldBounds.center);

            if (_col is BoxCollider2D box) box.size = size;
            else if (_col is CapsuleCollider2D capsule) capsule.size = size;
            else if (_col is CircleCollider2D circle) circle.radius = Mathf.Max(size.x, size.y) * 0.5f;
        }
        #endregion

        /// <summary>
        /// Both enums share their numbers.
        /// </summary>
        public static InputType GetInputType(this EventDriven.ActionType _actionType) => (InputType)(int)_actionType;
    }
}
