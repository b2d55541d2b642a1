/*
 * Pairs localization preview data with a TextMeshPro UGUI component, then writes the localized
 * string and, when enabled, a language-specific font into it. OnLcz_Func is the single entry
 * point. Callers such as a language-change handler invoke it after SetTmp_Func or inspector
 * assignment has supplied the component.
 */
using TMPro;
using UnityEngine;

namespace Evmeno.FrameWork
{
    [System.Serializable]
    public class LczDataWithTmpUGUI : LczPreviewData
    {
        /// <summary>
        /// None leaves the font decision to LocalizeSystem_Manager, while True or False forces it
        /// regardless of that manager.
        /// </summary>
        [SerializeField] private TrueOrFalse isLanguageFontChangeEnabled = TrueOrFalse.None;
        [SerializeField] private bool isLocalizeTextEnabled = true;
        [SerializeField] private TextMeshProUGUI tmp;
        public TextMeshProUGUI GetTMP => tmp;
        public TrueOrFalse IsLanguageFontChangeEnabled => isLanguageFontChangeEnabled;
        public bool IsLocalizeTextEnabled => isLocalizeTextEnabled;
        public void SetTmp_Func(TextMeshProUGUI _tmp) => tmp = _tmp;
        
        public void OnLcz_Func()
        {
            TMP_Text tmpText = GetTMP;

            if (tmpText is null)
                return;
            
            if (isLocalizeTextEnabled)
            {
                tmpText.text = GetLczStr;
            }

            bool isFontChange = false;

            if (TrueOrFalse.None == isLanguageFontChangeEnabled)
            {
                if (null != LocalizeSystem_Manager.Instance)
                    isFontChange = LocalizeSystem_Manager.Instance.IsFontChange;
            }
            else
            {
                isFontChange = TrueOrFalse.True == isLanguageFontChangeEnabled;
            }
            
            if (isFontChange)
            {
                SystemLanguage a_LangType = SystemLanguage.Unknown;
                
                if (SystemLanguage.Unknown == a_LangType)
                {
                    // Falls back to Korean when no user system manager exists; otherwise the
                    // user's current language picks the font.
                    a_LangType = null == UserSystem_Manager.Instance ? SystemLanguage.Korean : UserSystem_Manager.Instance.GetCommon.GetCurrentLangType_Func();
                }

                tmpText.font = DataBase_Manager.Instance.GetLocalize_C.GetLanguageFont_Func(a_LangType);
            }
        }
    }
}
