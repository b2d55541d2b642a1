/*
 * Binds a resource readout to one wealth type in the user manager's wealth store. Subscribing
 * first pushes the current amount, then listens for changes and drops events for other types. V
 * must match the store's value type, because the as-cast gives null otherwise.
 */
namespace Evmeno.UI.ResourceTrack
{
    using UnityEngine;

    public abstract class WealthElem_Script<V> : UI_ResourceElem_Script<V>
    {
        [SerializeField] protected WealthType wealthType;

        protected Evmeno.FrameWork.UserSystem_Manager.Wealth_C<WealthType, V> GetWealth =>
            Evmeno.FrameWork.UserSystem_Manager.Instance.GetWealth as Evmeno.FrameWork.UserSystem_Manager.Wealth_C<WealthType, V>;

        protected override void Subscribe_QuantityChanged_Func()
        {
            var curQuantity = GetWealth.GetQuantity_Func(wealthType);
            OnQuantityChanged_Func(curQuantity, _isSubscribe: true);

            // Read before subscribing, so the label shows a value before the first change event
            // arrives.
            GetWealth.Subscribe_QuantityChanged_Func(CallDel_WealthChanged_Func);
        }

        void CallDel_WealthChanged_Func(WealthType _wealthType, V _quantity)
        {
            if (_wealthType == wealthType)
            {
                OnQuantityChanged_Func(_quantity);
            }
        }

        protected override void Unsubscribe_QuantityChanged_Func()
        {
            // Removal works by passing the same instance method, which compares equal to the one
            // added.
            GetWealth.Unsubscribe_QuantityChanged_Func(CallDel_WealthChanged_Func);
        }
    }
}
