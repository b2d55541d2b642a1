/*
 * Base for a resource readout with an icon and a quantity label. Init calls Deactivate with
 * _isInit set, so nothing is unsubscribed before any subscription exists. Activate subscribes, and
 * derived classes push the current value with _isSubscribe true before listening for changes.
 * Deactivate without _isInit removes the subscription.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace Evmeno.UI.ResourceTrack
{
    public abstract class UI_ResourceElem_Script<V> : MonoBehaviour
    {
        [SerializeField] protected Image iconImg;
        [SerializeField] protected TextMeshProUGUI quantityTmp;

        protected abstract void Subscribe_QuantityChanged_Func();
        protected abstract void Unsubscribe_QuantityChanged_Func();
        protected abstract string GetStrToValue_Func(V _value);

        protected virtual bool IsIconPunch => true;

        public virtual void Init_Func()
        {
            Deactivate_Func(_isInit: true);
        }

        public virtual void Activate_Func()
        {
            Subscribe_QuantityChanged_Func();

            // The default returns false, so the sprite assigned in the scene stays unless a
            // subclass supplies one.
            if (TrySetIcon_Func(_iconSprite: out var iconSprite))
            {
                iconImg.sprite = iconSprite;
            }
        }

        protected virtual bool TrySetIcon_Func(out Sprite _iconSprite)
        {
            _iconSprite = default;
            return false;
        }


        /// <summary>
        /// The punch runs only for real changes, not for the value pushed when subscribing, so
        /// activating does not animate.
        /// </summary>
        protected virtual void OnQuantityChanged_Func(V _quantity, bool _isSubscribe = false)
        {
            if (_isSubscribe == false)
            {
                if (IsIconPunch)
                {
                    OnIconPunch_Func();
                }
            }

            quantityTmp.text = GetStrToValue_Func(_quantity);
        }

        protected virtual void OnIconPunch_Func()
        {
            DoTween_C.OnPunch_Func(iconImg);
        }

        public virtual void Deactivate_Func(bool _isInit = false)
        {
            if (_isInit == false)
            {
                Unsubscribe_QuantityChanged_Func();
            }
        }

        public virtual void CallBtn_Func()
        {
            // nop
        }
    }
}
