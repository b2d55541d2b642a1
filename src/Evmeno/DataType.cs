using System;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 데이터타입 입니다.
    /// </summary>
    public enum DataType
    {
        /// <summary> 무 </summary>
        None,
        /// <summary> 실수 </summary>
        Float = 10,
        /// <summary> 정수 </summary>
        Int = 20,
        /// <summary> 무한정수 </summary>
        Infinite = 30,
        /// <summary> 문자 </summary>
        String = 40,
        /// <summary> 논리 </summary>
        Bool = 50,
    }
}
