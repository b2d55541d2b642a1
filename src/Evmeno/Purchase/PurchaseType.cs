using UnityEngine;

namespace Evmeno.Purchase
{
    /// <summary>
    /// 구매 타입입니다.
    /// </summary>
    public enum PurchaseType
    {
        /// <summary> 무 </summary>
        None,
        /// <summary> 재화 소모 </summary>
        Wealth = 10,
        /// <summary> 인앱 결제 </summary>
        Inapp = 20,
        /// <summary> 광고 시청 </summary>
        Ads = 30,
    }
}
