using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 디스플레이타입입니다.
    /// </summary>
    public enum DisplayType
    {
        /// <summary> 무(표시안함) </summary>
        None = 0,
        /// <summary> 실수 </summary>
        Float = 10,
        /// <summary> 퍼센트 </summary>
        Percent = 20,
        /// <summary> 정수 </summary>
        Integer = 30,
        /// <summary> 실수(10의 배수) </summary>
        TenMultipleFloat = 40,
        /// <summary> 초(sec) </summary>
        Sec = 50,
    }
}
