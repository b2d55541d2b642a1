/*
 * Pools arrays per element type and string id, so callers reuse one shared array instead of
 * allocating. The static dictionary is separate for each V, because each closed generic type has
 * its own static field. Get_Func returns the pooled array, cleared by default. SetSize_Func stores
 * an array of exactly the given size under the id.
 */
using System;
using System.Collections.Generic;

namespace Evmeno {
    public class StaticArr<V> {
        private static Dictionary<string, V[]> CatchingArrDic;

        public static V[] Get_Func(int _size = 1, bool _isClear = true, Func<V> _instanceDel = null, string _id = "카라리") {
            if (!Evmeno_Library.IsHave_Func(CatchingArrDic))
                CatchingArrDic = new Dictionary<string, V[]>();

            var arr = CatchingArrDic.GetValue_Func(_id, () => new V[_size]);

            // Only a shorter array is replaced, so the array returned can be longer than _size.
            if (arr == null || arr.Length < _size) {
                arr = new V[_size];
            }

            if (_isClear) {
                for (int i = 0; i < arr.Length; i++) {
                    // Clearing covers the whole array length, not just _size, and fills each slot
                    // from _instanceDel when one is given.
                    arr[i] = _instanceDel != null ? _instanceDel() : default;
                }
            }

            return arr;
        }

        public static void SetSize_Func(int _size, string _id = "카라리") {
            if (!Evmeno_Library.IsHave_Func(CatchingArrDic))
                CatchingArrDic = new Dictionary<string, V[]>();

            var arr = CatchingArrDic.GetValue_Func(_id, () => new V[_size]);

            // Here the size must match exactly, unlike in Get_Func, and the new array is stored
            // back under _id.
            if (arr == null || arr.Length != _size) {
                arr = new V[_size];
                CatchingArrDic[_id] = arr;
            }
        }
    }
}
