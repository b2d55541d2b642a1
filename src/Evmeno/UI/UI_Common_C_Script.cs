/*
 * A UI script that runs optional callbacks after activation and deactivation finish, and passes
 * button keys on to a serialized animation caller. Each Subscribe_Func call replaces both
 * callbacks, so leaving one out clears it.
 */
using Evmeno.Example;
using System;
using UnityEngine;

namespace Evmeno.UI
{
    public class UI_Common_C_Script : UI_Script
    {
        [SerializeField]
        private UI_CallAni_Script callEvtClass;
        private Action activeDel, deactiveDel;

        public void Subscribe_Func(Action _activeDel = null, Action _deactiveDel = null)
        {
            activeDel = _activeDel;
            deactiveDel = _deactiveDel;
        }

        protected override void ActivateDone_Func()
        {
            base.ActivateDone_Func();
            activeDel?.Invoke();
        }

        public override void DeactivateDone_Func(bool _isInit = false)
        {
            // Deactivation during initialization skips the callback.
            if (!_isInit) deactiveDel?.Invoke();
            base.DeactivateDone_Func(_isInit);
        }

        public void CallBtn_Func(string _key)
        {
            callEvtClass.CallAni_Func(_key);
        }
    }
}
