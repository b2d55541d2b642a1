/*
 * Shows an Infinite quantity as its ToString(0) text, punching the icon on changes that do not
 * come from subscribing.
 */
using TMPro;
using UnityEngine;

namespace Evmeno.UI.ResourceTrack
{
    public class WealthElem_Infinite_Script : WealthElem_Script<Infinite.Infinite>
    {
        protected virtual bool IsValueTween => true;

        Infinite.Infinite prevQuantity = new Infinite.Infinite(0);

        protected override string GetStrToValue_Func(Infinite.Infinite _value) => _value.ToString(0);

        protected override void OnQuantityChanged_Func(Infinite.Infinite _quantity, bool _isSubscribe = false)
        {
            if (_isSubscribe == false)
            {
                if (IsIconPunch)
                {
                    OnIconPunch_Func();
                }
            }

            // The base writes the label from GetStrToValue_Func, so the text here is
            // _quantity.ToString(0).
            base.OnQuantityChanged_Func(_quantity, _isSubscribe);
        }
    }
}
