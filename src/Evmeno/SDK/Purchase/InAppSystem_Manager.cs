using System;
using Evmeno.FrameWork;
using UnityEngine.Purchasing;

namespace Evmeno.SDK.Purchase
{
    /// <summary>
    /// In-app purchases through the store. A purchase the store does not answer as paid fails.
    /// </summary>
    public class InAppSystem_Manager : Manager_C
    {
        public static InAppSystem_Manager Instance;

        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;
            }
        }

        public void OnPurchase_Func(IInappData _iInappData, Action<PurchaseResult> _del)
        {
            Store.Purchase(_iInappData.GetKey, _isPaid => _del?.Invoke(_isPaid ? PurchaseResult.Succcess_Purchase : PurchaseResult.Fail_PaymentDeclined));
        }

        /// <summary>
        /// The price as the store shows it in the user's currency.
        /// </summary>
        public string GetLczPriceStr_Func(string _inappKey) => Store.GetLocalizedPriceString(_inappKey);
    }
}
