// Stand-in for the app store's billing service (Unity IAP): no store is reached. Every purchase answers unpaid and a
// product has no price; only a test may set isPaid (EngineLoop.Reset puts it back).
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        public static bool isPaid;

        static Store()
        {
            EngineLoop.Resetting += () => isPaid = false;
        }

        public static void Purchase(string _productId, Action<bool> _onPaidDel) => _onPaidDel(isPaid);

        public static string GetLocalizedPriceString(string _productId) => string.Empty;
    }
}
