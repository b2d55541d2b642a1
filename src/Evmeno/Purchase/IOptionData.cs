using UnityEngine;

namespace Evmeno.Purchase
{
    /// <summary>
    /// 옵션 데이터 인터페이스입니다.
    /// </summary>
    public interface IOptionData
    {
        /// <summary> 구매 옵션 타입 </summary>
        public PurchaseOptionType GetOptionType { get; }
    }
}
