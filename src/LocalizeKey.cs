/*
 * Serialized localize key that fetches its row through DataBase_Manager's localize group on each
 * access and converts implicitly to its key string.
 */
using System;
using Evmeno.FrameWork;
using UnityEngine;

[Serializable]
public class LocalizeKey : TableDataKeyDropdown
{
    [SerializeField]
    string key;
    public string GetKey => key;

    public LocalizeData GetData
    {
        get
        {
            DataBase_Manager.Instance.GetLocalize.TryGetData_Func(key, out var localizeData);
            return localizeData;
        }
    }

    public LocalizeKey(string _keyStr = default)
    {
        key = _keyStr;
    }

    public static implicit operator string(LocalizeKey _key)
    {
        return _key.key;
    }
}
