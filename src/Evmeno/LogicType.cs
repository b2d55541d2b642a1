using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 논리 타입입니다.
    /// </summary>
    public enum LogicType
    {
        /// <summary> 무 </summary>
        None,
        /// <summary> 그리고(AND) </summary>
        AND = 10,
        /// <summary> 또는(OR) </summary>
        OR = 20,
    }
}
