/*
 * Pools dictionaries per K, V pair and string id, so repeated Get_Func calls with the same id hand
 * back the same instance, cleared by default. With Clear, OnDispose_Func and OnDisposeAll_Func
 * empty the pooled dictionaries but keep them. With Dereferencing they drop the dictionaries from
 * the pool, so the next Get_Func builds a new one. The dispose methods read the pool field
 * directly, so at least one Get_Func call must come first to create it.
 */
using System.Collections.Generic;

namespace Evmeno {
    public class StaticDic<K, V> {
        private static Dictionary<string, Dictionary<K, V>> CatchingDicDic;

        public static Dictionary<K, V> Get_Func(string _id) {
            // This overload always clears the dictionary before returning it.
            return Get_Func(true, _id);
        }
        
        public static Dictionary<K, V> Get_Func(bool _isClear = true, string _id = "카라리") {
            if(!Evmeno_Library.IsHave_Func(CatchingDicDic))
                CatchingDicDic = new Dictionary<string, Dictionary<K, V>>();
                
            var dic = CatchingDicDic.GetValue_Func(_id, () => new Dictionary<K, V>());
            
            // The instance is shared by everyone who uses this id, so clearing it also empties a
            // dictionary that another caller still holds.
            if(_isClear) dic.Clear();
            
            return dic;
        }

        public static void OnDispose_Func(string _id = "카라리", DisposeType _disposeType = DisposeType.Clear) {
            if (_disposeType == DisposeType.Clear) {
                if (CatchingDicDic.TryGetValue(_id, out var dic)) {
                    dic.Clear();
                }
            }
            else if (_disposeType == DisposeType.Dereferencing) {
                // The dictionary is removed from the pool, but any caller still holding it keeps
                // its contents.
                CatchingDicDic.TryTake_Func(_id, out var _);
            }
        }

        public static void OnDisposeAll_Func(DisposeType _disposeType = DisposeType.Clear) {
            if (_disposeType == DisposeType.Clear) {
                foreach (var dic in CatchingDicDic.Values) {
                    dic.Clear();
                }
            }
            else if (_disposeType == DisposeType.Dereferencing) {
                CatchingDicDic.Clear();
            }
        }
    }
}
