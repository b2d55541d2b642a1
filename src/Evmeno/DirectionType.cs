using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 방향 타입 입니다.
    /// </summary>
    public enum DirectionType
    {
        /// <summary> 좌 </summary>
        Left = -2,
        /// <summary> 하 </summary>
        Down = -1,
        /// <summary> 무(방향없음) </summary>
        None = 0,
        /// <summary> 상 </summary>
        Up = 1,
        /// <summary> 우 </summary>
        Right = 2,
    }
}
