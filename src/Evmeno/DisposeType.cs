using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 할당해제 방식입니다.
    /// </summary>
    public enum DisposeType
    {
        /// <summary> 무 </summary>
        None = 0,
        /// <summary> 비우기 </summary>
        Clear,
        /// <summary> 역참조 </summary>
        Dereferencing
    }
}
