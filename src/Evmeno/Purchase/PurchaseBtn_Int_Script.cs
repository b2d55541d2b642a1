/*
 * Integer-cost purchase button that turns a cost into label text with the ToString_Func extension.
 */
using Evmeno.FrameWork;

namespace Evmeno.Purchase
{
    public class PurchaseBtn_Int_Script : PurchaseBtn_Script<int>
    {
        protected override IPurchase<int> GetIPurchase => null;

        protected override string GetCostStr_Func(int _cost) => _cost.ToString_Func();
    }
}
