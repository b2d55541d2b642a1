using UnityEngine;

namespace Evmeno.Purchase
{
    /// <summary>
    /// 구매 옵션 인터페이스 입니다.
    /// </summary>
    public interface IPurchaseOption
    {
        /// <summary> 구매 옵션 타입 </summary>
        public PurchaseOptionType GetOptionType { get; }

        /// <summary> 옵션 데이터 </summary>
        public IOptionData GetOptionData { get; }
    }
}
