/*
 * Passes at random through Random_C.IsRandom_Func, with percent as the chance, limited to 0 to 1
 * in the inspector. Incoming actions are ignored, and each evaluation makes its own call.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionModule_Percent_Script : ConditionModule_Script
{
    public new const string Str = "확률?";

    [Range(0, 1), SerializeField]
    float percent = 0f;

    public override CompoConditionType GetConditionType => CompoConditionType.Percent;

    public override string GetCatchName => Str;

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {

    }

    public override bool IsLogicallyTrue_Func()
    {
        return Random_C.IsRandom_Func(percent);
    }
}
