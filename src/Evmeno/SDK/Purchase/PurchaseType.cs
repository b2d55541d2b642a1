namespace Evmeno.SDK.Purchase
{
    /// <summary>
    /// 인앱 결제 처리 타입입니다.
    /// </summary>
    public enum PurchaseType
    {
        /// <summary> 무 </summary>
        None = 0,
        /// <summary> 구매 </summary>
        Purchase = 10,
        /// <summary> 복원 </summary>
        Restore = 20,
    }
}
