/*
 * Groups values into lists under struct keys and turns finished groupings into arrays. Both
 * dictionaries are built with the EnumCompare<K> comparer.
 */
using System;
using System.Collections.Generic;
using Evmeno.EnumCompare;
using UnityEngine;

namespace Evmeno {
    /// <summary>
    /// 넘어온 타입에 따라 자료구조들을 유연하게 처리할 수 있는 함수를 만들자!
    /// </summary>
    public class DataStructure_C {
        /// <summary>
        /// Always use the returned dictionary, because a null _dic is replaced by a new one that
        /// only the return value reaches.
        /// </summary>
        public static Dictionary<K, List<V>> Add_Func<K, V>(Dictionary<K, List<V>> _dic, K _key, V _value) where K : struct, IConvertible {
            if (_dic == null)
                _dic = new Dictionary<K, List<V>>(EnumCompare<K>.Instance);

            if (!_dic.TryGetValue(_key, out var _list)) {
                _list = new List<V>();
                _dic.Add(_key, _list);
            }

            Evmeno_Library.AddNewItem_Func(_list, _value, false);

            return _dic;
        }

        public static Dictionary<KeyType, ValueType[]> GetListToArr_Func<KeyType, ValueType>(Dictionary<KeyType, List<ValueType>> _dic, Dictionary<KeyType, ValueType[]> _resultDic = null) where KeyType : struct, IConvertible {
            if (_resultDic == null)
                _resultDic = new Dictionary<KeyType, ValueType[]>(EnumCompare<KeyType>.Instance);

            foreach (var pair in _dic) {
                var key = pair.Key;
                var valueList = pair.Value;

                // Dictionary.Add throws if _resultDic already holds one of the keys, so a reused
                // result dictionary must not overlap _dic.
                _resultDic.Add(key, valueList.ToArray());
            }

            return _resultDic;
        }
    }
}
