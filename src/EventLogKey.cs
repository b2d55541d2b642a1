/*
 * Serialized event log key. GetData returns whatever the event log group's lookup leaves in its
 * out value, and the key converts implicitly to its string.
 */
using System;
using Evmeno.FrameWork;
using UnityEngine;

[Serializable]
public class EventLogKey : TableDataKeyDropdown
{
    [SerializeField]
    string key;
    public string GetKey => key;

    public EventLogData GetData
    {
         get
        {
            DataBase_Manager.Instance.GetEventLog.TryGetData_Func(key, out EventLogData eventLogData);
            return eventLogData;
        }
    }

    public EventLogKey(string _keyStr = default)
    {
        key = _keyStr;
    }

    public static implicit operator string(EventLogKey _key)
    {
        return _key.key;
    }
}
