using System;
using UnityEngine;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Evmeno
{
    /// <summary>
    /// <para>Resources 에셋 Load 함수.</para>
    /// </summary>
    public static class AssetLoad_C
    {
        #region Enum
        /// <summary>
        /// Loads Enum. 
        /// </summary>
        public enum LoadType
        {
            None = 0, Resources = 10
        }
        #endregion

        #region Static Func - Static
        /// <summary>
        /// Load한 리소스 가져오기.
        /// </summary>
        public static T Load_Func<T>(string _key, LoadType _loadType = LoadType.None) where T : UnityEngine.Object
        {
            // The key is a path under a Resources folder, without extension. Unity returns null
            // when nothing of type T is found there.
            return Resources.Load<T>(_key);
        }
        /// <summary>
        /// 해당 경로의 리소스 전부 가져오기.
        /// </summary>
        public static System.Collections.IEnumerable LoadAll_Func<T>(string _key, LoadType _loadType = LoadType.None) where T : UnityEngine.Object
        {
            // Returns every T under the path as a non-generic sequence, so callers cast each
            // element. No match gives an empty sequence.
            return Resources.LoadAll<T>(_key);
        }
        #endregion
    }
}
