using System;
using Evmeno.UI;

namespace Evmeno.Loading
{
    /// <summary>
    /// A loading screen. It calls the delegate given with Activate once it is fully shown, and the
    /// one given with Deactivate once it is hidden again.
    /// </summary>
    public abstract class UI_Loading_Script : UI_Script
    {
        private Action activateDoneDel;
        private Action deactivateDoneDel;

        public void Activate_Func(Action _activateDoneDel)
        {
            activateDoneDel = _activateDoneDel;
            Activate_Func();
        }

        public void Deactivate_Func(Action _deactivateDoneDel)
        {
            deactivateDoneDel = _deactivateDoneDel;
            Deactivate_Func();
        }

        protected override void ActivateDone_Func()
        {
            base.ActivateDone_Func();

            // Cleared before the call, so a delegate that starts the next loading is kept.
            Action doneDel = activateDoneDel;
            activateDoneDel = null;
            doneDel?.Invoke();
        }

        public override void DeactivateDone_Func(bool _isInit = false)
        {
            base.DeactivateDone_Func(_isInit);

            Action doneDel = deactivateDoneDel;
            deactivateDoneDel = null;
            doneDel?.Invoke();
        }
    }
}
