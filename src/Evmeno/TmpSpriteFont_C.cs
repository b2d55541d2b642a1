/*
 * Maps keys of any type to TextMesh Pro sprite tags. SetData_Func wraps a sprite name in a sprite
 * tag and stores it, and subclasses read the stored tags.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evmeno
{
    public class TmpSpriteFont_C<T>
    {
        /// <summary>
        /// Discards every entry stored so far.
        /// </summary>
        public void Init_Func()
        {
            spriteFontStrDic = new Dictionary<T, string>();
        }
        public void SetData_Func(T _key, string _value)
        {
            string value = $"<sprite name=" + _value + ">";

            Evmeno_Library.Add_Func(spriteFontStrDic, _key, value);
        }

        #region Variable

        [SerializeField]
        protected Dictionary<T, string> spriteFontStrDic = new Dictionary<T, string>();

        #endregion
    }
}
