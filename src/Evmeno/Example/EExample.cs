using UnityEngine;

namespace Evmeno.Example
{
    /// <summary>
    /// 재화 타입입니다.
    /// </summary>
    public enum 재화타입
    {
        /// <summary> 무 </summary>
        None = 0,
    }
}
