using System;
using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// Localized texts from DataBase_Manager's localize table, in the user's language.
    /// </summary>
    public abstract class LocalizeSystem_Manager : Manager_C
    {
        public static LocalizeSystem_Manager Instance;

        /// <summary>
        /// Whether texts also take the language's font.
        /// </summary>
        [SerializeField] private bool isFontChange;

        public bool IsFontChange => isFontChange;

        public SystemLanguage GetCurrentLangType => UserSystem_Manager.Instance.GetCommon.GetCurrentLangType_Func();

        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
                Instance = this;
        }

        /// <summary>
        /// The device language (or the one given), Chinese read as Simplified and Unknown as English.
        /// </summary>
        public static SystemLanguage GetDefaultLangType_Func(SystemLanguage? _langType)
        {
            SystemLanguage langType = _langType ?? Application.systemLanguage;

            if (langType == SystemLanguage.Chinese)
                return SystemLanguage.ChineseSimplified;

            if (langType == SystemLanguage.Unknown)
                return SystemLanguage.English;

            return langType;
        }

        /// <summary>
        /// Unknown means the current language. A key the table lacks gives the key itself when
        /// _isAutoAddLczIcon is set, else an empty text.
        /// </summary>
        public string GetLcz_Func(string _lczKey, SystemLanguage _langType = SystemLanguage.Unknown, bool _isAutoAddLczIcon = false)
        {
            if (_langType == SystemLanguage.Unknown)
                _langType = GetCurrentLangType;

            if (DataBase_Manager.Instance.GetLocalize_C.TryGetData_Func(_lczKey, out ILczData lczData))
                return lczData.GetLczStr_Func(_langType);

            return _isAutoAddLczIcon ? _lczKey : string.Empty;
        }

        public string GetLcz_Format_Func(string _lczKey, params object[] _paramArr) => string.Format(GetLcz_Func(_lczKey), _paramArr);

        public void Subscribe_LangTypeChanged_Func(Action<SystemLanguage> _del, bool _isCallNow = true) =>
            UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(_del, _isCallNow);

        public void Unsubscribe_LangTypeChanged_Func(Action<SystemLanguage> _del) =>
            UserSystem_Manager.Instance.GetCommon.Unsubscribe_LangTypeChanged_Func(_del);
    }
}
