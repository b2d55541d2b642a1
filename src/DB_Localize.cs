/*
 * Serves localized strings, per-language fonts and the title logo. Rows are found by key in
 * dataDic, and each row returns the column for the requested language. Fonts fall back to the
 * TextMesh Pro default. The title logo group is loaded from Resources on first use and initialized
 * with the project.
 */
using System;
using System.Collections.Generic;
using Evmeno;
using Evmeno.DB;
using Evmeno.DB.TableImporter;
using Evmeno.FrameWork;
using TMPro;
using UnityEngine;

[Serializable]
public class DB_LocalizeDataGroup : DataGroup_C<LocalizeData>, IDB_Localize
{
    [SerializeField]
    private Dictionary<UnityEngine.SystemLanguage, TMP_FontAsset> languageFontDic = new();

    [SerializeField]
    private DB_TitleLogoLocalizeDataGroup titleLogoData;

    public DB_TitleLogoLocalizeDataGroup GetTitleLogoData
    {
        get
        {
            // Loads from Resources by class name only when no asset is assigned. If the load
            // yields null, the next access tries again.
            if (titleLogoData == null)
            {
                titleLogoData = AssetLoad_C.Load_Func<DB_TitleLogoLocalizeDataGroup>(
                    nameof(DB_TitleLogoLocalizeDataGroup), AssetLoad_C.LoadType.Resources);
            }
            return titleLogoData;
        }
    }

    public Sprite GetTitleLogoSprite_Func(SystemLanguage _language)
    {
        var titleLogoData = GetTitleLogoData;
        // When no logo group can be obtained, the result is a null sprite.
        return titleLogoData == null
            ? null
            : titleLogoData.GetLogoSprite_Func(_language);
    }

    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
        // The ?. skips init when the logo group could not be obtained.
        GetTitleLogoData?.Init_Project_Func();
    }

    TMP_FontAsset IDB_Localize.GetLanguageFont_Func(SystemLanguage _langType)
    {
        // A language with no entry and a null font entry both fall back to
        // TMP_Settings.defaultFontAsset.
        if (languageFontDic.TryGetValue(_langType, out var font) == true &&
            font != null)
        {
            return font;
        }

        return TMP_Settings.defaultFontAsset;
    }

    bool ILibraryDataGroup<ILczData>.TryGetData_Func(string _key, out ILczData _lczData)
    {
        if (dataDic != null &&
            dataDic.ContainsKey(_key) == true)
        {
            _lczData = dataDic[_key];
            return true;
        }

        _lczData = null;
        return false;
    }
}

[Serializable]
public class LocalizeData : Data_C, ILczData
{
    public string Key;

    public string ko;
    public string en;
    public string ja;
    public string cn;
    public string tw;
    public string de;
    public string fr;
    public string pt;
    public string es;
    public string it;

    string ILczData.GetLczStr_Func(SystemLanguage _langType)
    {
        // Ten languages map to their own columns and Hindi returns null. Any other language, for
        // example Russian, falls back to the Korean column.
        switch (_langType)
        {
            case SystemLanguage.Korean: return ko;
            case SystemLanguage.English: return en;
            case SystemLanguage.Japanese: return ja;
            case SystemLanguage.ChineseSimplified: return cn;
            case SystemLanguage.ChineseTraditional: return tw;
            case SystemLanguage.German: return de;
            case SystemLanguage.French: return fr;
            case SystemLanguage.Portuguese: return pt;
            case SystemLanguage.Spanish: return es;
            case SystemLanguage.Italian: return it;
            case SystemLanguage.Hindi: return null;
        }
        return ko;
    }

    // 초기화 - 프로젝트
    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
    }
}
