/*
 * Keeps one integer wealth amount in a text label while the object is enabled. The label is
 * optionally passed through a localized format. It subscribes on enable and unsubscribes on
 * disable, both to quantity changes and, when the format key is valid, to language changes. Every
 * path ends in SetText_Func, which fills the label and may punch the icon.
 */
using Evmeno.FrameWork;
using TMPro;
using UnityEngine;

namespace Evmeno.UI
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public sealed class WealthPreview_Script : MonoBehaviour
    {
        [SerializeField] LczPreviewData lczFormat = new LczPreviewData();
        [SerializeField] WealthType wealthType;
        [SerializeField] TextMeshProUGUI tmp;
        [SerializeField] Transform iconTrf;

        void OnEnable()
        {
            if (lczFormat != null && lczFormat.IsValidKey_Func())
            {
                UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func, false);
            }

            // If the store does not hold int values, the object neither subscribes to quantity
            // changes nor fills the text.
            if (!(UserSystem_Manager.Instance.GetWealth is UserSystem_Manager.Wealth_C<WealthType, int> classData)) return;

            classData.Subscribe_QuantityChanged_Func(CallDel_WealthChanged_Func);
            // The first fill passes false, so enabling does not punch the icon.
            SetText_Func(_isFromWealthChange: false);
        }

        void OnDisable()
        {
            if (lczFormat != null && lczFormat.IsValidKey_Func())
            {
                UserSystem_Manager.Instance.GetCommon.Unsubscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func);
            }

            if (!(UserSystem_Manager.Instance.GetWealth is UserSystem_Manager.Wealth_C<WealthType, int> classData)) return;

            classData.Unsubscribe_QuantityChanged_Func(CallDel_WealthChanged_Func);
        }

        void CallDel_WealthChanged_Func(WealthType _wealthType, int _quantity)
        {
            if (_wealthType != wealthType) return;

            SetText_Func(_quantity);
        }

        void CallDel_LangTypeChanged_Func(SystemLanguage _langType)
        {
            SetText_Func();
        }

        /// <summary>
        /// A negative _quantity means the current amount is read from the store. A wealth event
        /// passes its real amount, so an event of 0 is shown as 0.
        /// </summary>
        void SetText_Func(int _quantity = -1, bool _isFromWealthChange = true)
        {
            if (_quantity < 0)
            {
                if (!(UserSystem_Manager.Instance.GetWealth is UserSystem_Manager.Wealth_C<WealthType, int> classData)) return;

                _quantity = classData.GetQuantity_Func(wealthType);
            }

            var calcStr = Evmeno_Library.ToString_Func(_quantity);

            if (lczFormat != null && lczFormat.IsValidKey_Func())
            {
                var key = lczFormat.GetLczKey;
                // The formatted amount is passed as the argument to the localized format for the
                // key.
                calcStr = LocalizeSystem_Manager.Instance.GetLcz_Format_Func(key, calcStr);
            }

            tmp.text = calcStr;

            // The language callback uses the default true, so a language change also punches the
            // icon.
            if (_isFromWealthChange && iconTrf != null)
            {
                DoTween_C.OnPunch_Func(iconTrf, -1f, -1f, 1f);
            }
        }
    }
}
