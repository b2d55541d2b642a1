/*
 * Abstract serializable base that stores a string key and converts implicitly to it through the
 * overridable GetKey.
 */
using System;

namespace Evmeno
{
    [Serializable]
    public abstract class StringDropdown
    {
        [UnityEngine.SerializeField]
        protected string key;

        public virtual string GetKey { get { return key; } }

        public StringDropdown(string _key)
        {
            key = _key;
        }

        /// <summary>
        /// Conversion calls virtual GetKey, so overrides apply; a null instance throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator string(StringDropdown _value)
        {
            return _value.GetKey;
        }
    }
}
