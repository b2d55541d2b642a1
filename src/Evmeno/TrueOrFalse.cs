using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 논리적 정의 타입(단축키)입니다.
    /// </summary>
    public enum TrueOrFalse
    {
        /// <summary>
        /// 무(논리없음)
        /// </summary>
        None = -1,

        /// <summary>
        /// 거짓
        /// </summary>
        False,

        /// <summary>
        /// 참
        /// </summary>
        True,
    }
}
