/*
 * Popup holding a fixed set of language select buttons. It forwards its own init, activate and
 * deactivate-done calls to each button, so the buttons' subscriptions follow the popup's
 * lifecycle. The close button deactivates the popup through the inherited Deactivate_Func.
 */
using Evmeno.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno.Option
{
	public abstract class UI_LanguagePopup_Script : UI_Script, IOptionComponent
	{
		//================================================================================
		// Variable(Protected)
		//================================================================================
		[SerializeField]
		protected UI_LanguageSelectBtn_Script[] languageButtonArr = null;

		// Function(Public)
		//================================================================================
		// Init
		//================================================================================
		public override void Init_Func(int _layer)
		{
			base.Init_Func(_layer);

            // Each button receives the same layer the popup was initialised with, after the base
            // class has run its own init.
            foreach (var item in languageButtonArr)
            {
				item.Init_Func(_layer);
            }
		}

		// Activate
		//================================================================================
		public override void Activate_Func()
		{
			base.Activate_Func();

			foreach (var item in this.languageButtonArr)
			{
                item.Activate_Func();
			}
		}
		
		// Deactivate
		//================================================================================
		public override void DeactivateDone_Func(bool _isInit = false)
		{
			// 구독 해제
			if (!_isInit)
			{
				// Buttons get DeactivateDone_Func with its default false, so each removes its
				// language subscription. During the init pass the buttons are left untouched.
				foreach (var item in this.languageButtonArr)
				{
					item.DeactivateDone_Func();
				}
			}

			base.DeactivateDone_Func(_isInit);
		}

		// Event Method
		//================================================================================
		// Close
		//================================================================================
		public void CallBtn_Close_Func()
		{
			// Wired to a UI button event; closing goes through the base class deactivation rather
			// than hiding the object directly.
			this.Deactivate_Func();
		}
	}
}
