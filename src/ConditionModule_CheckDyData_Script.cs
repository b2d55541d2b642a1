/*
 * Remembers the data key of the latest DyDataCall action and passes when it equals the configured
 * key. The stored key is cleared after each evaluation, so one key satisfies one check. Other
 * action types or missing data are logged as errors and leave the stored key unchanged.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionModule_CheckDyData_Script : ConditionModule_Script
{
    public new const string Str = "동적데이터 확인?";

    [SerializeField]
    string key = string.Empty;

    string dyDataKey = string.Empty;

    public override CompoConditionType GetConditionType => CompoConditionType.CheckDyData;

    public override string GetCatchName => Str;

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        #region // 제외 조건
        if (_actionType != ActionType.DyDataCall)
        {
            Debug.LogError($"{nameof(ConditionModule_CheckDyData_Script)}.{nameof(OnCondition_Func)} : 잘못된 액션 타입입니다. {_actionType}");

            return;
        }

        if (_dyData == null)
        {
            Debug.LogError($"{nameof(ConditionModule_CheckDyData_Script)}.{nameof(OnCondition_Func)} : 동적데이터가 없습니다.");

            return;
        }

        #endregion
        dyDataKey = _dyData.dataKey;
    }

    public override bool IsLogicallyTrue_Func()
    {
        bool result = Evmeno_Library.IsCompare_Func(dyDataKey, key);

        // Cleared to null rather than to the initial empty string, so a check with no new data
        // compares null with key.
        dyDataKey = null;

        return result;
    }

}
