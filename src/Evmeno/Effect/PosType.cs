using UnityEngine;

namespace Evmeno.Effect
{
    /// <summary>
    /// 위치 타입입니다.
    /// </summary>
    public enum PosType
    {
        /// <summary> 무 </summary>
        None = 0,
        /// <summary> Trf </summary>
        Trf = 10,
        /// <summary> RTrf </summary>
        Rtrf = 20,
    }
}
