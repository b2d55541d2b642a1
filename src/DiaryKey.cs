/*
 * Serialized diary key that resolves its row through DataBase_Manager's diary group on each access
 * and converts implicitly to its key string.
 */
using System;
using Evmeno.FrameWork;
using UnityEngine;

[Serializable]
public class DiaryKey : TableDataKeyDropdown
{
    [SerializeField]
    string key;
    public string GetKey => key;

    public DiaryData GetData
    {
        get
        {
            DataBase_Manager.Instance.GetDiary.TryGetData_Func(key, out var diaryData);
            return diaryData;
        }
    }

    public DiaryKey(string _keyStr = default)
    {
        key = _keyStr;
    }

    public static implicit operator string(DiaryKey _key)
    {
        return _key.key;
    }
}
