/*
 * Compares the trigger key from the latest action accepted by PropTrigger_Script.TryOnAction_Func
 * with a configured key. The received key is then cleared, so each key is judged once. A linked
 * PropTrigger_Script supplies the expected key in place of the typed one.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionCompo_CheckTriggerKey_Script : ConditionModule_Script
{
    public new const string Str = "트리거키 확인?";

    [SerializeField]
    string checkTriggerKey = null;
    [SerializeField]
    PropTrigger_Script propTriggerClass = null;

    string currentReceivedTriggerKey = string.Empty;

    public string GetCheckTriggerKey => propTriggerClass ? propTriggerClass.GetTriggerKey : checkTriggerKey;

    public override CompoConditionType GetConditionType => CompoConditionType.CheckTriggerKey;
    public override string GetCatchName => Str;

    public override void Activate_Func()
    {
        base.Activate_Func();
    
        currentReceivedTriggerKey = string.Empty;
    }

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        // The host output is discarded, because only the trigger key is compared here.
        if (!PropTrigger_Script.TryOnAction_Func(transform, _actionType, _dyData, out IModuleHost _, out string _triggerKey)) return;

        currentReceivedTriggerKey = _triggerKey;
    }

    public override bool IsLogicallyTrue_Func()
    {
        // Runs even when no key has arrived, in which case the expected key is compared with the
        // cleared value.
        bool result = Evmeno_Library.IsCompare_Func(GetCheckTriggerKey, currentReceivedTriggerKey);

        currentReceivedTriggerKey = null;

        return result;
    }
}
