using UnityEngine;

namespace Evmeno.SDK.Ads
{
    /// <summary>
    /// 광고 수익 정밀도 타입입니다.
    /// </summary>
    public enum AdRevenuePrecisionType
    {
        /// <summary>
        /// Zero means precision is unknown.
        /// </summary>
        Unknown = 0,
        Estimated = 10,
        PublisherProvided = 20,
        Precise = 30,
    }
}
