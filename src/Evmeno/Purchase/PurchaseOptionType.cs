using UnityEngine;

namespace Evmeno.Purchase
{
    /// <summary>
    /// 구매 옵션 타입입니다.
    /// </summary>
    public enum PurchaseOptionType
    {
        /// <summary> 무 </summary>
        None,
        /// <summary> 인앱 결제 </summary>
        Inapp = 10,
        /// <summary> 광고 시청 </summary>
        Ads = 20,
    }
}
