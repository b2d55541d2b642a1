using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 파일 용량 타입입니다.
    /// </summary>
    public enum FileSizeType
    {
        /// <summary>
        /// Values step by ten, leaving room between sizes.
        /// </summary>
        None = 0,
        Kilo = 10,
        Mega = 20,
        Giga = 30,
    }
}
