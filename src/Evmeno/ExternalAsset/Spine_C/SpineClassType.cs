using UnityEngine;

namespace Evmeno.ExternalAsset.Spine_C
{
    /// <summary>
    /// Spine 클래스 타입입니다.
    /// </summary>
    public enum SpineClassType
    {
        /// <summary> 무(설정없음) </summary>
        None = 0,
        /// <summary> 스켈레톤애니메이션 </summary>
        SkeletonAnimation = 1,
        /// <summary> 스켈레톤그래픽 </summary>
        SkeletonGraphic = 2,
        /// <summary> 기타 </summary>
        Etc = 3,
    }
}
