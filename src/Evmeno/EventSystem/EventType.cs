using UnityEngine;

namespace Evmeno.EventSystem
{
    /// <summary>
    /// 이벤트 타입입니다.
    /// </summary>
    public enum EventType
    {
        /// <summary> 무 </summary>
        None,
        /// <summary> 시작 </summary>
        Begin = 1,
        /// <summary> 조건 </summary>
        Condition = 2,
        /// <summary> 동작 </summary>
        Action = 3,
    }
}
