/*
 * Keeps TextMeshPro text localized for the active language. The abstract base holds the key data
 * and toggles, subscribes to language-change notifications while enabled, and refreshes
 * immediately on enable. The UGUI and world subclasses only supply which text component to update.
 * LczTmp_Script is a separate component that hands the refresh to an LczDataWithTmpUGUI instance
 * instead of doing the work itself. The subscription in OnEnable is matched by the unsubscribe in
 * OnDisable, so disabled objects stop receiving callbacks.
 */
using UnityEngine;
using TMPro;
using System.Collections;

namespace Evmeno.FrameWork
{
    public abstract class LczTmpBase_Script : MonoBehaviour
    {
        /// <summary>
        /// Supplies both the key exposed by GetLczKey and the localized string written in
        /// OnLcz_Func.
        /// </summary>
        [SerializeField] private LczPreviewData lczData = new LczPreviewData();
        [SerializeField] private TrueOrFalse isLanguageFontChangeEnabled = TrueOrFalse.None;
        [SerializeField] private bool isLocalizeTextEnabled = true;
        
        public string GetLczKey => lczData.GetLczKey;

        protected abstract TMP_Text GetTMP { get; }


        /// <summary>
        /// Requires UserSystem_Manager.Instance to exist at enable time, since it is dereferenced
        /// without a null check.
        /// </summary>
        protected virtual void OnEnable()
        {
            UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func, true);
            OnLcz_Func();
        }

        /// <summary>
        /// Polls each frame for the user system manager and gives up once the summed frame time
        /// passes 10 seconds. Once the manager appears, it subscribes and refreshes the same way
        /// OnEnable does.
        /// </summary>
        private IEnumerator OnWait_Cor()
        {
            float a_T = 0f;

            while (null == UserSystem_Manager.Instance)
            {
                if (10f < a_T)
                    yield break;
                
                a_T += Time.deltaTime;
                
                yield return null;
            }
            
            UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func, true);
            OnLcz_Func();
        }
        
        protected virtual void OnDisable()
        {
            UserSystem_Manager.Instance.GetCommon.Unsubscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func);
        }
        
        private void CallDel_LangTypeChanged_Func(SystemLanguage _langType)
        {
            OnLcz_Func();
        }

        /// <summary>
        /// Writes the text first, then decides on the font. With the toggle at None and
        /// LocalizeSystem_Manager absent, the font is left unchanged; with True, the font is
        /// replaced even when that manager reports no font change.
        /// </summary>
        protected void OnLcz_Func()
        {
            TMP_Text tmpText = GetTMP;

            if (tmpText is null)
                return;
            
            if (isLocalizeTextEnabled)
            {
                tmpText.text = lczData.GetLczStr;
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
                    a_LangType = null == UserSystem_Manager.Instance ? SystemLanguage.Korean : UserSystem_Manager.Instance.GetCommon.GetCurrentLangType_Func();
                }

                tmpText.font = DataBase_Manager.Instance.GetLocalize_C.GetLanguageFont_Func(a_LangType);
            }
        }
    }

    /// <summary>
    /// Binds the base behaviour to a UI text component.
    /// </summary>
    public class LczTmpUGUI_Script : LczTmpBase_Script
    {
        [SerializeField] TMPro.TextMeshProUGUI tmp;
        protected override TMP_Text GetTMP => tmp;
    }

    public class LczTmpWorld_Script : LczTmpBase_Script
    {
        [SerializeField] TMPro.TextMeshPro tmp;
        protected override TMP_Text GetTMP => tmp;
    }
    
    public class LczTmp_Script : MonoBehaviour
    {
        [SerializeField] private LczDataWithTmpUGUI tmpLczData = new LczDataWithTmpUGUI();
        public string GetLczKey => tmpLczData.GetLczKey;

        
        /// <summary>
        /// Unlike the base class, this only subscribes and does not refresh the text directly.
        /// </summary>
        private void OnEnable()
        {
            UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func, true);
        }

        private IEnumerator OnWait_Cor()
        {
            float a_T = 0f;

            while (null == UserSystem_Manager.Instance)
            {
                if (10f < a_T)
                    yield break;
                
                a_T += Time.deltaTime;
                
                yield return null;
            }
            
            UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func, true);
        }
        
        private void OnDisable()
        {
            UserSystem_Manager.Instance.GetCommon.Unsubscribe_LangTypeChanged_Func(CallDel_LangTypeChanged_Func);
        }

        private void CallDel_LangTypeChanged_Func(SystemLanguage _langType)
        {
            tmpLczData.OnLcz_Func();
        }
    }
}
