using UnityEngine;

namespace Evmeno.ExternalAsset.Spine_C
{
	/// <summary>
    /// Spine 머터리얼 타입입니다.
    /// </summary>
    public enum MaterialType
    {
        /// <summary> 무(설정없음) </summary>
        None = 0,
        /// <summary> 노말 </summary>
        Normal = 1,
        /// <summary> 채우기 </summary>
        Fill = 2,
    }
}
