using UnityEngine;

namespace Evmeno.Purchase
{
    /// <summary>
    /// 구매 인터페이스입니다.
    /// </summary>
    public interface IPurchase<T>
    {
        /// <summary> Key값 </summary>
        public string GetKey { get; }

        /// <summary> 재화타입 </summary>
        public WealthType GetWealthType { get; }

        /// <summary> 비용 </summary>
        public T GetCost { get; }

        /// <summary> 구매 옵션 목록 </summary>
        public IPurchaseOption[] GetPurchaseOptionArr { get; }
    }
}
