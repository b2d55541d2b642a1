/*
 * Label and button for switching between windowed and full-screen mode. Activation subscribes to
 * full-screen changes, renders the current state immediately, and subscribes to language changes
 * so the label is rewritten in the new language. The button flips the stored full-screen flag
 * through the common settings. Deactivation outside the init pass removes both subscriptions.
 */
using Evmeno.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Evmeno.Option
{
	public abstract class UI_ScreenModeToggle_Script : UI_Script, IOptionComponent
	{
		//================================================================================
		// Variable(Private)
		//================================================================================
		[SerializeField]
		private TextMeshProUGUI stateTmp = null;

		//================================================================================
		// Function(Public)
		//================================================================================
		// Activate
		//================================================================================
		public override void Activate_Func()
		{
			base.Activate_Func();

			// 구독
			{
				UserSystem_Manager.Instance.GetCommon.Subscribe_FullScreen_Func(CallDel_OnChanged_Func, false);
				bool isFull = UserSystem_Manager.Instance.GetCommon.GetIsFullScreen_Func();
				// Calling the handler directly renders the current state without waiting for the
				// first change notification.
				CallDel_OnChanged_Func(isFull);
			}

			// 구독
			UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_OnLanguageChanged_Func, false);
		}
		// Deactivate
		//================================================================================
		public override void DeactivateDone_Func(bool _isInit = false)
		{
			if (!_isInit)
			{
				UserSystem_Manager.Instance.GetCommon.Unsubscribe_FullScreen_Func(CallDel_OnChanged_Func);
				UserSystem_Manager.Instance.GetCommon.Unsubscribe_LangTypeChanged_Func(CallDel_OnLanguageChanged_Func);
			}

			base.DeactivateDone_Func(_isInit);
		}

		//================================================================================
		// CallBack Function
		//================================================================================
		private void CallDel_OnChanged_Func(bool _isFull)
		{
			OnScreenModeChanged_Func(_isFull);
		}

		private void CallDel_OnLanguageChanged_Func(SystemLanguage _language)
		{
			// The language callback only receives the language, so the full-screen state is read
			// again before rebuilding the text.
			bool isFull = UserSystem_Manager.Instance.GetCommon.GetIsFullScreen_Func();
			this.OnScreenModeChanged_Func(isFull);
		}

		//================================================================================
		// Logic Function
		//================================================================================

		private void OnScreenModeChanged_Func(bool _isFull)
		{
			string displayText = GetDisplayText_Func(_isFull);
			// A missing label is tolerated, although the text is still computed.
			if (stateTmp != null)
			{
				stateTmp.text = displayText;
			}
		}
		protected virtual string GetDisplayText_Func(bool _isFull)
		{
			// Only Korean selects the Korean strings; every other language gets English, e.g.
			// Japanese with full screen gives "Full Screen". Subclasses can override this method.
			bool is_kor = UserSystem_Manager.Instance.GetCommon.GetCurrentLangType_Func() is SystemLanguage.Korean;

			if (is_kor)
			{
				if (!_isFull) return "창 모드";
				else return "전체 화면";
			}
			else
			{
				if (!_isFull) return "Windowed";
				else return "Full Screen";
			}
		}

		//================================================================================
		// Event Method
		//================================================================================
		// 화면 모드 토글
		public void CallBtn_Toggle_Func()
		{
			// The new value is the stored flag inverted, not anything read from the label.
			bool isFull = UserSystem_Manager.Instance.GetCommon.GetIsFullScreen_Func();
			bool newState = !isFull;
			UserSystem_Manager.Instance.GetCommon.SetFullScreen_Func(newState, true, true);
		}
	}
}
