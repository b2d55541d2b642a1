/*
 * Pools hash sets per element type and string id, so repeated Get_Func calls with the same id
 * return the same set, cleared by default. With Clear, OnDispose_Func and OnDisposeAll_Func empty
 * the pooled sets. With Dereferencing they remove the sets from the pool, so the next Get_Func
 * builds a new one. The dispose methods read the pool field directly, so a Get_Func call must come
 * first to create it.
 */
using System.Collections.Generic;

namespace Evmeno {
    public class StaticHashSet<T> {
        private static Dictionary<string, HashSet<T>> CatchingHashSetDic;

        public static HashSet<T> Get_Func(string _id, bool _isClear = true) {
            // The id comes first in this overload, and it forwards to the overload whose first
            // argument is the clear flag.
            return Get_Func(_isClear, _id);
        }
        
        public static HashSet<T> Get_Func(bool _isClear = true, string _id = "카라리") {
            if (!Evmeno_Library.IsHave_Func(CatchingHashSetDic))
                CatchingHashSetDic = new Dictionary<string, HashSet<T>>();

            var set = CatchingHashSetDic.GetValue_Func(_id, () => new HashSet<T>());

            // A set created on this path is returned without being stored in the pool.
            if (set == null) {
                set = new HashSet<T>();
            }

            if (_isClear) {
                // Clearing empties the shared instance for every holder of this id, not just for
                // this caller.
                set.Clear();
            }

            return set;
        }

        public static void OnDispose_Func(string _id = "카라리", DisposeType _disposeType = DisposeType.Clear) {
            if (_disposeType == DisposeType.Clear) {
                if (CatchingHashSetDic.TryGetValue(_id, out var set)) {
                    set.Clear();
                }
            }
            else if (_disposeType == DisposeType.Dereferencing) {
                // The set leaves the pool, and callers who still hold a reference keep using its
                // old contents.
                CatchingHashSetDic.TryTake_Func(_id, out var _);
            }
        }

        public static void OnDisposeAll_Func(DisposeType _disposeType = DisposeType.Clear) {
            if (_disposeType == DisposeType.Clear) {
                foreach (var set in CatchingHashSetDic.Values) {
                    set.Clear();
                }
            }
            else if (_disposeType == DisposeType.Dereferencing) {
                CatchingHashSetDic.Clear();
            }
        }
    }
}
