/*
 * Inspector-serialized key into the define table. GetData looks the row up through
 * DataBase_Manager on every access, and the key converts implicitly to its string.
 */
using System;
using Evmeno.FrameWork;
using UnityEngine;

[Serializable]
public class DefineKey : TableDataKeyDropdown
{
    [SerializeField]
    string key;
    public string GetKey => key;

    public DefineData GetData
    {
        get
        {
            DataBase_Manager.Instance.GetDefine.TryGetData_Func(key, out DefineData defineData);
            return defineData;
        }
    }

    public DefineKey(string _keyStr = default)
    {
        key = _keyStr;
    }

    /// <summary>
    /// The key object itself must not be null.
    /// </summary>
    public static implicit operator string(DefineKey _key)
    {
        return _key.key;
    }
}
