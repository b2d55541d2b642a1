using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Evmeno.UI
{
    /// <summary>
    /// A toast: shows a text, stays showTime seconds once fully shown, then hides and calls the done
    /// delegate.
    /// </summary>
    public class UI_BaseToast_Script : UI_Script
    {
        [SerializeField] private TextMeshProUGUI contentTmp;
        [SerializeField] private float showTime = 2f;

        private Action doneDel;
        private Coroutine showCor;

        public void Activate_WithContent_Func(string _contentStr, Action _doneDel)
        {
            contentTmp.text = _contentStr;
            doneDel = _doneDel;

            Activate_Func();
        }

        protected override void ActivateDone_Func()
        {
            base.ActivateDone_Func();

            // A toast shown again while it is up stays its full time for the new text.
            if (showCor != null) StopCoroutine(showCor);
            showCor = StartCoroutine(OnShow_Cor());
        }

        private IEnumerator OnShow_Cor()
        {
            yield return new WaitForSeconds(showTime);

            Deactivate_Func();
        }

        public override void DeactivateDone_Func(bool _isInit = false)
        {
            base.DeactivateDone_Func(_isInit);

            Action del = doneDel;
            doneDel = null;
            del?.Invoke();
        }
    }
}
