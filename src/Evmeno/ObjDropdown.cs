using System;

using Sirenix.OdinInspector;

using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// Obj 에셋을 Key로 사용하는 클래스.
    /// Dropdown에서의 해당 Key 데이터 접근이 필요하여 통일성을 위해 상속받도록 설계 되었음.
    /// (아이템 타입 등)
    /// </summary>
    [Serializable] public abstract class ObjDropdownKey<T> where T : UnityEngine.Object
    {
        #region Protected Fields
        [SerializeField] protected T key = default;
        #endregion

        #region Private Func
        private T GetPreview { get { return key; } }
        #endregion

        #region Public Func
        public virtual T GetKey { get { return key; } }

        /// <summary>
        /// Both the constructor and later updates go through SetKey_Func, so key is assigned in one
        /// place.
        /// </summary>
        public ObjDropdownKey(T _key)
        {
            SetKey_Func(_key);
        }

        public void SetKey_Func(T _key)
        {
            key = _key;
        }
        #endregion

        #region Operator

        /// <summary>
        /// Both conversions read GetKey, so a subclass override of it changes what they return.
        /// Both need a non-null wrapper. The string form also needs a non-null key, because it
        /// reads the key's name.
        /// </summary>
        public static implicit operator T(ObjDropdownKey<T> _value) { return _value.GetKey; }
        public static implicit operator string(ObjDropdownKey<T> _value) { return _value.GetKey.name; }
        #endregion
    }

    /// <summary>
    /// ValueDropdown에 세팅 되는 클래스, 해당 에셋의 소스 위치를 변경하거나 Key값을 변경하지 않고 사용하기 편하게 해놓은 클래스
    /// </summary>
    [Serializable] public class ObjDropdownItem<T> : IValueDropdownItem where T : UnityEngine.Object
    {
        #region Public Func
        public T GetObj { get { return obj; } }
        #endregion

        #region Private Fields
        [SerializeField] private T obj = default;
        #endregion

        public ObjDropdownItem(T _obj)
        {
            Init_Func(_obj);
        }

        #region Public Func
        public void Init_Func(T _obj)
        {
            obj = _obj;
        }

        /// <summary>
        /// The dropdown label is the asset name, so obj must be set before the list is shown.
        /// </summary>
        public string GetText() => obj.name;

        /// <summary>
        /// ObjDropdown에 세팅되는 Value를 Get하려면 해당 함수를 사용,
        /// (인터페이스 IValueDropdownItem - GetValue()는 다른 용도)
        /// </summary>
        public T GetValue_Func() => obj;
        #endregion

        #region Interface Func
        /// <summary>
        /// 구현되어 있는 인터페이스, ValueDropdown 사용 목적(오버로딩하지 Value 타입을 알 수 없이 변수에 Set 되어 hashset의 경우 문제생김)
        /// </summary>
        public object GetValue() => GetValue_Func();
        #endregion
    }
}
