using System.Collections;
using UnityEngine;

namespace Evmeno.Loading
{
    /// <summary>
    /// A spinner shown while waiting. When it stays up longer than exitTime it closes itself and shows
    /// the localized text of GetExitTimeDescLczKey_Func as a toast.
    /// </summary>
    public abstract class UI_Loading_Throbber_Script : UI_Loading_Script
    {
        [SerializeField] private float exitTime = 10f;

        protected abstract string GetExitTimeDescLczKey_Func();

        protected override void ActivateDone_Func()
        {
            base.ActivateDone_Func();

            StartCoroutine(OnExitTime_Cor());
        }

        private IEnumerator OnExitTime_Cor()
        {
            yield return new WaitForSeconds(exitTime);

            if (IsActivate && IsDeactivating == false)
            {
                Deactivate_Func();
                UI_Toast_Manager.Instance?.Activate_WithContent_Func(GetExitTimeDescLczKey_Func());
            }
        }
    }
}
