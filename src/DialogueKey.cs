/*
 * Serialized dialogue key. GetData fetches the row through DataBase_Manager's dialogue group on
 * each access, ignoring the lookup's bool result, and the key converts implicitly to its string.
 */
using System;
using Evmeno.FrameWork;
using UnityEngine;

[Serializable]
public class DialogueKey : TableDataKeyDropdown
{
    [SerializeField]
    string key;
    public string GetKey => key;

    public DialogueData GetData
    {
         get
        {
            DataBase_Manager.Instance.GetDialogue.TryGetData_Func(key, out DialogueData diaData);
            return diaData;
        }
    }

    public DialogueKey(string _keyStr = default)
    {
        key = _keyStr;
    }

    public static implicit operator string(DialogueKey _key)
    {
        return _key.key;
    }
}
