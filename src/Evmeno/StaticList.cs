/*
 * Pools lists per element type and string id, so repeated Get_Func calls with the same id return
 * the same list, cleared by default. With Clear, OnDispose_Func and OnDisposeAll_Func empty the
 * pooled lists. With Dereferencing they remove the lists from the pool, so the next Get_Func
 * builds a new one. The dispose methods read the pool field directly, so at least one Get_Func
 * call must come first to create it.
 */
using System.Collections.Generic;

namespace Evmeno {
    public class StaticList<T> {
        private static Dictionary<string, List<T>> CatchingListDic;

        /// <summary>
        /// 리스트
        /// </summary>
        public static List<T> Get_Func(string _id, bool _isClear = true) {
            // The id comes first here, and it forwards to the overload that takes the clear flag
            // first.
            return Get_Func(_isClear, _id);
        }
        
        /// <summary>
        /// 리스트
        /// </summary>
        public static List<T> Get_Func(bool _isClear = true, string _id = "카라리") {
            if (!Evmeno_Library.IsHave_Func(CatchingListDic))
                CatchingListDic = new Dictionary<string, List<T>>();

            var list = CatchingListDic.GetValue_Func(_id, () => new List<T>());

            if (list == null) {
                // A list created on this path is returned without being stored in the pool.
                list = new List<T>();
            }

            if (_isClear) {
                // The pooled list is shared, so clearing it also empties the list for any other
                // holder of this id.
                list.Clear();
            }

            return list;
        }

        public static void OnDispose_Func(string _id = "카라리", DisposeType _disposeType = DisposeType.Clear) {
            if (_disposeType == DisposeType.Clear) {
                if (CatchingListDic.TryGetValue(_id, out var list)) {
                    list.Clear();
                }
            }
            else if (_disposeType == DisposeType.Dereferencing) {
                // Only the pool entry is removed. A list already handed out stays usable but is no
                // longer shared.
                CatchingListDic.TryTake_Func(_id, out var _);
            }
        }

        public static void OnDisposeAll_Func(DisposeType _disposeType = DisposeType.Clear) {
            if (_disposeType == DisposeType.Clear) {
                foreach (var list in CatchingListDic.Values) {
                    list.Clear();
                }
            }
            else if (_disposeType == DisposeType.Dereferencing) {
                // Every pooled list is dropped, and each id gets a new list on its next Get_Func.
                CatchingListDic.Clear();
            }
        }
    }
}
