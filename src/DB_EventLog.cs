/*
 * Adds interaction-trace event log rows to the loaded table at project init without overriding
 * table data. PatchEventLogParam_Func fills only blank param9 and param10 slots of an existing
 * row. EnsureEventLogData_Func creates a disabled UGS row only when its key is absent. Each
 * created row is added to dataDic, dataArr and kg together, so the three grow in step.
 */
using System;
using System.Collections.Generic;
using Evmeno;
using Evmeno.DB.TableImporter;

[Serializable]
public class DB_EventLogDataGroup : DataGroup_C<EventLogData>
{
    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
        EnsureRedBallInteractionTraceEventLog_Func();
    }

    private void EnsureRedBallInteractionTraceEventLog_Func()
    {
        // Only an existing flush row is patched; if the table lacks that key, nothing is created
        // for it.
        PatchEventLogParam_Func("EventLog_Interaction_Trace_Flush", "AttemptNo", "TraceVersion");
        // The select and drop rows are created only when the table does not already define them,
        // so a table row always wins.
        EnsureEventLogData_Func(
            "EventLog_Interaction_Prop_Select",
            "StageID",
            "TotalPlayTimeSec",
            "AttemptNo",
            "PropKey");
        EnsureEventLogData_Func(
            "EventLog_Interaction_Prop_Drop",
            "StageID",
            "TotalPlayTimeSec",
            "AttemptNo",
            "PropKey",
            "TargetKey",
            "DropResult");
    }

    private void PatchEventLogParam_Func(
        string _eventLogKey,
        string _param9 = null,
        string _param10 = null)
    {
        // There is nothing to patch before dataDic exists.
        if (dataDic == null)
        {
            return;
        }

        // DB에 수동 행이 있으면 스키마 보강용으로만 빈 param9/10을 채운다.
        if (dataDic.TryGetValue(_eventLogKey, out EventLogData eventLogData) == false ||
            eventLogData == null)
        {
            return;
        }

        // On은 기존 DB 값을 유지하고 빈 param slot만 보강한다.
        if (Evmeno_Library.IsNullOrWhiteSpace_Func(_param9) == false &&
            Evmeno_Library.IsNullOrWhiteSpace_Func(eventLogData.param9) == true)
        {
            eventLogData.param9 = _param9;
        }

        if (Evmeno_Library.IsNullOrWhiteSpace_Func(_param10) == false &&
            Evmeno_Library.IsNullOrWhiteSpace_Func(eventLogData.param10) == true)
        {
            eventLogData.param10 = _param10;
        }
    }

    private void EnsureEventLogData_Func(
        string _eventLogKey,
        string _param1 = null,
        string _param2 = null,
        string _param3 = null,
        string _param4 = null,
        string _param5 = null,
        string _param6 = null,
        string _param7 = null,
        string _param8 = null,
        string _param9 = null,
        string _param10 = null)
    {
        // Creates the dictionary so that a table with no rows can still receive the ensured
        // entries.
        if (dataDic == null)
        {
            dataDic = new Dictionary<string, EventLogData>();
        }

        // An existing key, even a disabled one, leaves the table row untouched.
        if (dataDic.ContainsKey(_eventLogKey) == true)
        {
            return;
        }

        // New rows start disabled, so they do nothing until isEnabled is turned on. Params that
        // are not passed stay null.
        var eventLogData = new EventLogData()
        {
            Key = _eventLogKey,
            isEnabled = false,
            sdkType = SdkType.UGS,
            param1 = _param1,
            param2 = _param2,
            param3 = _param3,
            param4 = _param4,
            param5 = _param5,
            param6 = _param6,
            param7 = _param7,
            param8 = _param8,
            param9 = _param9,
            param10 = _param10
        };

        dataDic.Add(_eventLogKey, eventLogData);
        AppendDataArr_Func(eventLogData);
        AppendKeyArr_Func(_eventLogKey);
    }

    private void AppendDataArr_Func(EventLogData _eventLogData)
    {
        // Grows the array by one through a copy. Example: a 3-row array becomes a 4-row array with
        // the new row at index 3, and a null array becomes a 1-row array.
        int beforeCount = dataArr != null ? dataArr.Length : 0;
        EventLogData[] newDataArr = new EventLogData[beforeCount + 1];

        if (dataArr != null)
        {
            dataArr.CopyTo(newDataArr, 0);
        }

        newDataArr[beforeCount] = _eventLogData;
        dataArr = newDataArr;
    }

    private void AppendKeyArr_Func(string _eventLogKey)
    {
        // Grows kg by the same copy step, so the new key lands at the same index as its row
        // whenever kg and dataArr had equal lengths before.
        int beforeCount = kg != null ? kg.Length : 0;
        string[] newKeyArr = new string[beforeCount + 1];

        if (kg != null)
        {
            kg.CopyTo(newKeyArr, 0);
        }

        newKeyArr[beforeCount] = _eventLogKey;
        kg = newKeyArr;
    }
}

[Serializable]
public class EventLogData : Data_C
{
    public string Key;

    public bool isEnabled;
    public SdkType sdkType;

    public string param1;
    public string param2;
    public string param3;
    public string param4;
    public string param5;
    public string param6;
    public string param7;
    public string param8;
    public string param9;
    public string param10;

    // 초기화 - 프로젝트
    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
    }
}
