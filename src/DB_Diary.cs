/*
 * Indexes diary entries by stage key so a stage can check for its diary and fetch it. Project init
 * sets up presentationData first and then builds the cache. Lookups rebuild the cache on demand
 * whenever it is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Evmeno;
using Evmeno.DB.TableImporter;

[Serializable]
public class DB_DiaryDataGroup : DataGroup_C<DiaryData>
{
    public DiaryPresentationDataGroup presentationData;

    /// <summary>
    /// Maps each stage key to the first diary row that carries it.
    /// </summary>
    Dictionary<string, DiaryData> stageKeyByDataDic = new();

    public bool TryGetDiaryDataByStageKey_Func(string _stageKey, out DiaryData _diaryData)
    {
        // An empty cache is rebuilt on every call, so a table with no usable stage keys repeats
        // the scan each time.
        if (stageKeyByDataDic.Count <= 0)
        {
            SetStageKeyCache_Func();
        }

        if (Evmeno_Library.IsNullOrWhiteSpace_Func(_stageKey) == false)
        {
            return stageKeyByDataDic.TryGetValue(_stageKey, out _diaryData);
        }

        _diaryData = null;
        return false;
    }

    public bool GetIsDiaryExistByStageKey_Func(string _stageKey)
    {
        return TryGetDiaryDataByStageKey_Func(_stageKey, out var _);
    }

    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
        presentationData.Init_Project_Func();
        SetStageKeyCache_Func();
    }

    private void SetStageKeyCache_Func()
    {
        // The cache is cleared first so a rebuild never keeps entries from an earlier table.
        stageKeyByDataDic.Clear();

        if (Evmeno_Library.IsHave_Func(GetDataArr, 1) == false)
        {
            return;
        }

        foreach (var diaryData in GetDataArr)
        {
            if (diaryData == null)
            {
                continue;
            }

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(diaryData.stageKey) == true)
            {
                continue;
            }

            // With duplicate stage keys, the earliest row in GetDataArr order wins; later rows
            // with that key cannot be reached through this lookup.
            if (stageKeyByDataDic.ContainsKey(diaryData.stageKey) == true)
            {
                continue;
            }

            stageKeyByDataDic.Add(diaryData.stageKey, diaryData);
        }
    }
}

[Serializable]
public class DiaryData : Data_C
{
    public string Key;

    public string stageKey;
    public DiaryWeatherType weatherType;

    public string bodyLczKey;
    public string dateLczKey;
    
    public Sprite sprite;

    // 초기화 - 프로젝트
    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
    }
}
