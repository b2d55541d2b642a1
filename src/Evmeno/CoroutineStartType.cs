using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 코루틴 시작방식
    /// </summary>
    public enum CoroutineStartType
    {
        /// <summary> 무 </summary>
        None,
        /// <summary> 정지 후 시작 </summary>
        StopAndStart,
        /// <summary> 정지하고 있던경우 시작 </summary>
        StartWhenStop,
    }
}
