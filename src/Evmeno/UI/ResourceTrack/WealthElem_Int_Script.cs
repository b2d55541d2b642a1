/*
 * Shows an integer wealth amount, counting the label up or down from the last shown value on each
 * change.
 */
using TMPro;
using UnityEngine;

namespace Evmeno.UI.ResourceTrack
{
    public class WealthElem_Int_Script : WealthElem_Script<int>
    {
        protected virtual bool IsValueTween => true;

        int prevQuantity;

        protected override string GetStrToValue_Func(int _value) => Evmeno_Library.ToString_Func(value: _value);

        /// <summary>
        /// The subscribe push writes the text at once. A later change tweens from prevQuantity, so
        /// 100 followed by 150 animates from 100 to 150 over 0.5.
        /// </summary>
        protected override void OnQuantityChanged_Func(int _quantity, bool _isSubscribe = false)
        {
            if (_isSubscribe == false)
            {
                if (IsIconPunch)
                {
                    DoTween_C.OnPunch_Func(iconImg);
                }

                if (IsValueTween)
                {
                    Evmeno_Library.OnTwnValue_Func(quantityTmp, prevQuantity, _quantity, 0.5f);
                }
                else
                {
                    quantityTmp.text = GetStrToValue_Func(_quantity);
                }
            }
            else
            {
                quantityTmp.text = GetStrToValue_Func(_quantity);
            }

            // Updated on both paths, so the first tween starts from the subscribed value rather
            // than zero.
            prevQuantity = _quantity;
        }
    }
}
