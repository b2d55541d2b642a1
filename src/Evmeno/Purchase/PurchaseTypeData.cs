using UnityEngine;
using Evmeno.SDK.Ads;

namespace Evmeno.Purchase
{
    /// <summary>
    /// 구매 타입 데이터입니다.
    /// </summary>
    [System.Serializable]
    public struct PurchaseTypeData<T>
    {
        /// <summary> 구매 타입 </summary>
        public PurchaseType purchaseType;

        /// <summary> 재화 소모 타입 </summary>
        public CostData<T> costData;

        /// <summary> 인앱 결제 키 </summary>
        public string inappKey;

        /// <summary> 광고 타입 </summary>
        public AdType adType;
    }
}
