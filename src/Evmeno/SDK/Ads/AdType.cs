using UnityEngine;

namespace Evmeno.SDK.Ads
{
    /// <summary>
    /// 광고 종류를 나타냅니다.
    /// </summary>
    public enum AdType
    {
        /// <summary> 무 </summary>
        None,
        /// <summary> 보상형 </summary>
        Rewarded,
        /// <summary> 전면형 </summary>
        Interstitial,
    }
}
