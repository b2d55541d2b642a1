/*
 * Passes when the assigned object's own active flag equals isOn. It reads activeSelf, so inactive
 * parents do not affect the result; incoming actions are ignored.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]

public class ConditionModule_CheckObjState_Script : ConditionModule_Script
{
    public new const string Str = "오브젝트 상태 확인?";

    [SerializeField]
    GameObject gobj = null;

    [SerializeField]
    bool isOn = false;

    public override CompoConditionType GetConditionType => CompoConditionType.CheckGobjState;

    public override string GetCatchName => Str;

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {

    }

    public override bool IsLogicallyTrue_Func()
    {
        return gobj.activeSelf == isOn;
    }
}
