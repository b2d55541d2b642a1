using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 비교 타입 입니다.
    /// </summary>
    public enum CompareType
    {
        /// <summary> 무 </summary>
        None,
        /// <summary> 초과 </summary>
        More = 10,
        /// <summary> 미만 </summary>
        Less = 20,
        /// <summary> 이상 </summary>
        Above = 30,
        /// <summary> 이하 </summary>
        Below = 40,
        /// <summary> 같음 </summary>
        Equal = 50,
        /// <summary> 다름 </summary>
        Unequal = 60,
    }
}
