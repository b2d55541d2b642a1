using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 플랫폼 타입입니다.
    /// </summary>
    public enum PlatformType
    {
        /// <summary>
        /// 무(설정없음)
        /// </summary>
        None,
        /// <summary>
        /// 윈도우 PC
        /// </summary>
        WindowsPC = 10,
        /// <summary>
        /// 안드로이드
        /// </summary>
        Android = 20,
        /// <summary>
        /// 아이폰
        /// </summary>
        IOS = 30,
    	/// <summary>
        /// 맥
        /// </summary>
    	Mac = 40,
    	/// <summary>
        /// 웹지엘
        /// </summary>
    	WebGL = 50,
    }
}
