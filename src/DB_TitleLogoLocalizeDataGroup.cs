/*
 * Maps languages to title logo sprites, with a single fallback. Instance reaches this asset
 * through DataBase_Manager's localize group, which loads it on demand.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class DB_TitleLogoLocalizeDataGroup : SerializedScriptableObject
{
    public static DB_TitleLogoLocalizeDataGroup Instance => DataBase_Manager.Instance.GetLocalize.GetTitleLogoData;

    [SerializeField]
    private Sprite fallbackLogo;

    [SerializeField]
    private Dictionary<SystemLanguage, Sprite> languageLogoDic = new();

    public virtual void Init_Project_Func()
    {
    }

    public Sprite GetLogoSprite_Func(SystemLanguage _language)
    {
        // A missing dictionary, a language with no entry and a null sprite all return
        // fallbackLogo.
        if (languageLogoDic != null &&
            languageLogoDic.TryGetValue(_language, out var logoSprite) == true &&
            logoSprite != null)
        {
            return logoSprite;
        }

        return fallbackLogo;
    }
}
