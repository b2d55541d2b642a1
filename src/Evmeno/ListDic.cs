/*
 * Keeps key-value pairs both in a dictionary for lookup and in a list in insertion order. Adding
 * writes to both. Removing takes the key out of the dictionary and then drops the matching list
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evmeno {
    public class ListDic<K, V> {
        public struct Data {
            public K key;
            public V value;

            public Data(K _key, V _value) {
                key = _key;
                value = _value;
            }
        }

        private List<Data> list = null;
        private Dictionary<K, V> dic = null;

        public ListDic() {
            list = new List<Data>();
            dic = new Dictionary<K, V>();
        }

        public void Add_Func(K _key, V _value) {
            // The dictionary goes first, so a duplicate key throws before the list gains an entry
            // and the two stay in step.
            dic.Add(_key, _value);
            list.Add(new Data(_key, _value));
        }

        public void Remove_Func(K _key) {
            TryTake_Func(_key, out _);
        }

        public bool TryTakeLastItem_Func() {
            return true;
        }

        public bool TryTake_Func(K _key, out V _Value, bool _isLog = true) {
            bool _isTaken = dic.TryTake_Func(_key, out _Value);
            // The dictionary's own comparer is used here, so the list removal matches keys exactly
            // as the dictionary does.
            if (_isTaken) list.RemoveAll(_data => dic.Comparer.Equals(_data.key, _key));
            return _isTaken;
        }
    }
}
