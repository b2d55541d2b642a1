/*
 * Shows the current language's name in a text field using that language's font. Subclasses decide
 * the wording through GetLanguageText_Func. Activation subscribes to language-change
 * notifications, and deactivation (outside the init pass) removes the same handler.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Evmeno.UI;

namespace Evmeno.Option
{
	public abstract class UI_LanguageDisplay_Script : UI_Script, IOptionComponent
	{
		//================================================================================
		// Variable(Protected)
		//================================================================================
		[SerializeField]
		protected TextMeshProUGUI languageTmp = null;

		//================================================================================
		// Function(Public)
		//================================================================================
		// Activate
		//================================================================================
		public override void Activate_Func()
		{
			base.Activate_Func();

			// 구독
			FrameWork.UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func, true);
		}
		private void CallDel_LangTypeChanged_Func(SystemLanguage _langType)
		{
			// Text and font both come from _langType, so the name is rendered with the font mapped
			// to that same language.
			this.languageTmp.text = GetLanguageText_Func(_langType);
			this.languageTmp.font = FrameWork.DataBase_Manager.Instance.GetLocalize_C.GetLanguageFont_Func(_langType);
		}
		protected abstract string GetLanguageText_Func(SystemLanguage _language);
		// Deactivate
		//================================================================================
		public override void DeactivateDone_Func(bool _isInit = false)
		{
			// 구독 해제
			if (!_isInit)
			{
				// Unsubscribing uses the same method group as Activate_Func; C# delegate equality
				// on method and target lets it match the earlier subscription.
				FrameWork.UserSystem_Manager.Instance.GetCommon.Unsubscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func);
			}

			base.DeactivateDone_Func(_isInit);
		}
	}
}
