/*
 * Flags for a purchase validation result: success bits sit at 0 and 1, failure bits at 5 through
 * 12, and bits 2 to 4 are unused.
 */
using System;
using UnityEngine;

namespace Evmeno.SDK.Purchase
{
    /// <summary>
    /// 밸리데이션 처리 결과 컨테이너입니다.
    /// </summary>
    [Flags]
    public enum PurchaseResult
    {
        None = 0,
        Succcess_Purchase = 1 << 0,
        Success_Restore = 1 << 1,
        /// <summary>
        /// Success equals 3, so (result &amp; Success) != 0 is true for a purchase, a restore or
        /// both.
        /// </summary>
        Success = Succcess_Purchase | Success_Restore,
        Fail_PurchasingUnavailable = 1 << 5,
        Fail_ExistingPurchasePending = 1 << 6,
        Fail_ProductUnavailable = 1 << 7,
        Fail_SignatureInvalid = 1 << 8,
        Fail_UserCancelled = 1 << 9,
        Fail_PaymentDeclined = 1 << 10,
        Fail_DuplicateTransaction = 1 << 11,
        Fail_Unknown = 1 << 12,
        /// <summary>
        /// Union of the eight failure bits; Fail_UserCancelled (512) &amp; Fail gives 512, not
        /// zero.
        /// </summary>
        Fail = Fail_PurchasingUnavailable | Fail_ExistingPurchasePending | Fail_ProductUnavailable | Fail_SignatureInvalid |
               Fail_UserCancelled | Fail_PaymentDeclined | Fail_DuplicateTransaction | Fail_Unknown,
    }
}
