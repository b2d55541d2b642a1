using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// 스크린 측면(회전방향)을 나타냅니다.
    /// </summary>
    public enum OrientationType
    {
        /// <summary>
        /// 무(설정없음)
        /// </summary>
        None,
        /// <summary>
        /// 세로
        /// </summary>
        Portrait = 10,
        /// <summary>
        /// 가로
        /// </summary>
        Landscape = 20,
    }
}
