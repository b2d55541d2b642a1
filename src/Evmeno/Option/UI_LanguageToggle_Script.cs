/*
 * Cycles the language through the order given in toggleLangTypeArr. The label shows the current
 * language's native name in that language's font and updates on every language change. Left and
 * right buttons step backward and forward with wraparound. When the current language is not in the
 * list, the first or last entry is chosen instead, and the default language is a further fallback.
 */
using Evmeno.UI;
using TMPro;
using UnityEngine;

namespace Evmeno.Option
{
	public abstract class UI_LanguageToggle_Script : UI_Script, IOptionComponent
	{
		//================================================================================
		// Variable(Private)
		//================================================================================
		[SerializeField]
		private TextMeshProUGUI languageTmp;
		[SerializeField]
		private SystemLanguage[] toggleLangTypeArr;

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
				UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func, true);
			}

		}
		protected virtual void CallDel_LangTypeChanged_Func(SystemLanguage _langType)
		{
			// The returned string is used directly as display text.
			this.languageTmp.text = GetLanguageLczKey_Func(_langType);
			this.languageTmp.font = FrameWork.DataBase_Manager.Instance.GetLocalize_C.GetLanguageFont_Func(_langType);
		}
		/// <summary>
		/// Returns each listed language's name in its own script; unlisted values fall back to the
		/// enum name, e.g. SystemLanguage.Icelandic gives "Icelandic".
		/// </summary>
		protected virtual string GetLanguageLczKey_Func(SystemLanguage _language)
		{
			switch (_language)
			{
				case SystemLanguage.English: return "English";
				case SystemLanguage.Korean: return "한국어";
				case SystemLanguage.Japanese: return "日本語";
				case SystemLanguage.ChineseSimplified: return "简体中文";
				case SystemLanguage.ChineseTraditional: return "繁體中文";
				case SystemLanguage.Spanish: return "Español";
				case SystemLanguage.Portuguese: return "Português";
				case SystemLanguage.French: return "Français";
				case SystemLanguage.German: return "Deutsch";
				case SystemLanguage.Italian: return "Italiano";
				case SystemLanguage.Russian: return "Русский";
				case SystemLanguage.Arabic: return "العربية";
				case SystemLanguage.Hindi: return "हिन्दी";
				case SystemLanguage.Indonesian: return "Bahasa Indonesia";
				case SystemLanguage.Turkish: return "Türkçe";
				case SystemLanguage.Thai: return "ไทย";
				case SystemLanguage.Vietnamese: return "Tiếng Việt";
				case SystemLanguage.Polish: return "Polski";
				case SystemLanguage.Dutch: return "Nederlands";
				case SystemLanguage.Swedish: return "Svenska";
				case SystemLanguage.Norwegian: return "Norsk";
				case SystemLanguage.Danish: return "Dansk";
				case SystemLanguage.Czech: return "Čeština";
				case SystemLanguage.Greek: return "Ελληνικά";
				case SystemLanguage.Hebrew: return "עברית";
				case SystemLanguage.Hungarian: return "Magyar";
				case SystemLanguage.Romanian: return "Română";
				case SystemLanguage.Ukrainian: return "Українська";
				case SystemLanguage.Finnish: return "Suomi";
				default: return _language.ToString();
			}
		}
		// Deactivate
		//================================================================================
		public override void DeactivateDone_Func(bool _isInit = false)
		{
			// 구독 해제
			if (!_isInit)
			{
				FrameWork.UserSystem_Manager.Instance.GetCommon.Unsubscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func);
			}

			base.DeactivateDone_Func(_isInit);
		}

		// Event Method
		//================================================================================
		// 토글
		//================================================================================
		protected virtual void OnToggle_Func(bool _isNext = true)
		{
			SystemLanguage newLanguage = SystemLanguage.Unknown;
			SystemLanguage currentLangType = FrameWork.UserSystem_Manager.Instance.GetCommon.GetCurrentLangType_Func();

            if (Evmeno_Library.IsHave_Func(this.toggleLangTypeArr))
            {
				// Only the first matching entry is used, because both branches break out of the
				// loop.
				for (int i = 0; Evmeno_Library.IsHave_Func(this.toggleLangTypeArr) && i < this.toggleLangTypeArr.Length; i++)
				{
					if (this.toggleLangTypeArr[i] == currentLangType)
					{
						// Worked example with [English, Korean, Japanese] and current Japanese
						// going forward: index 3 yields no item, so the code wraps to English.
						// Going backward from English, index -1 wraps to Japanese.
						int index = _isNext ? i + 1 : i - 1;
						if (Evmeno_Library.TryGetItem_Func(this.toggleLangTypeArr, index, out newLanguage))
						{
							break;
						}
						else
						{
							newLanguage = _isNext ? this.toggleLangTypeArr[0] : this.toggleLangTypeArr[this.toggleLangTypeArr.Length - 1];
							break;
						}
					}
				}
			}

			// This is reached when the current language was not found in the list: forward picks
			// the first entry and backward picks the last.
			if (newLanguage == SystemLanguage.Unknown && Evmeno_Library.IsHave_Func(this.toggleLangTypeArr))
			{
				newLanguage = _isNext ? this.toggleLangTypeArr[0] : Evmeno_Library.GetLastItem_Func(this.toggleLangTypeArr);
			}
			// As a last fallback the default language is taken, but only if toggleLangTypeArr
			// contains it.
			if (newLanguage == SystemLanguage.Unknown)
            {
				var defaultLangType = FrameWork.LocalizeSystem_Manager.GetDefaultLangType_Func(null);
				for (int i = 0; Evmeno_Library.IsHave_Func(this.toggleLangTypeArr) && i < this.toggleLangTypeArr.Length; i++)
				{
					if (this.toggleLangTypeArr[i] == defaultLangType)
					{
						newLanguage = defaultLangType;
						break;
					}
				}
			}

			// Whatever value the branches above produced is applied through the common settings.
			UserSystem_Manager.Instance.GetCommon.SetLanguage_Func(newLanguage, true, true);
		}

		/// <summary>
		/// The single-button handler and the right button both step forward; only the left button
		/// steps backward.
		/// </summary>
		public void CallBtn_Func()
		{
			OnToggle_Func();
		}

		public void CallBtn_LeftToggle_Func()
		{
			OnToggle_Func(false);
		}
		public void CallBtn_RightToggle_Func()
		{
			OnToggle_Func();
		}
	}
}
