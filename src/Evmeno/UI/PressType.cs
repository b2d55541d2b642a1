using UnityEngine;

namespace Evmeno.UI
{
    /// <summary>
    /// 누르기 방식입니다.
    /// </summary>
    public enum PressType
    {
        /// <summary> 무(누르지 않음) </summary>
        None = 0,
        /// <summary> 연속 </summary>
        Continuous = 10,
        /// <summary> 누르기 </summary>
        OnPressed = 20,
    }
}
