/*
 * Selection button for one language, stored in langType. On activation it compares the current
 * language with its own to set its toggle state, then subscribes to later changes. Each change
 * updates the toggle and refreshes the label with this button's own language name. Clicking asks
 * the common user settings to switch to langType.
 */
using Evmeno.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno.Option
{
	public abstract class UI_LanguageSelectBtn_Script : UI_Script, IOptionComponent
	{
		//================================================================================
		// Variable(Protected)
		//================================================================================
		[SerializeField]
		protected SystemLanguage langType = SystemLanguage.Unknown;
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

			// 초기화
			{
				// The initial state is applied directly with _isInit true, before the change
				// subscription is added.
				SystemLanguage currentLangType = UserSystem_Manager.Instance.GetCommon.GetCurrentLangType_Func();
				bool isSelected = currentLangType == this.langType;
				SetToggle_Func(isSelected, true);
			}
			// 구독
			{
				UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func, false);
			}
		}
		void CallDel_LangTypeChanged_Func(SystemLanguage _language)
		{
			bool isSelected = _language == this.langType;
			SetToggle_Func(isSelected, false);
			// The label uses this.langType, not the new language, so a French button keeps a
			// French label. The new language only decides selection: switching to Korean gives
			// isSelected false.
			languageTmp.text = GetLanguageText_Func(this.langType);
		}
		protected abstract void SetToggle_Func(bool _isSelected, bool _isInit = false);
		protected abstract string GetLanguageText_Func(SystemLanguage _language);
		// Deactivate
		//================================================================================
		public override void DeactivateDone_Func(bool _isInit = false)
		{
			// 구독 해제
			if (!_isInit)
			{
				UserSystem_Manager.Instance.GetCommon.Unsubscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func);
			}

			base.DeactivateDone_Func(_isInit);
		}

		// Event Method
		//================================================================================
		// 선택
		//================================================================================
		public void CallBtn_Select_Func()
		{
			// Only the language is chosen here; toggle and label updates arrive through the change
			// callback.
			UserSystem_Manager.Instance.GetCommon.SetLanguage_Func(this.langType, true, true);
		}
	}
}
