/*
 * Reads a count from an ICountProvider resolved through a CatchInterface and tests it against an
 * integer comparison on each evaluation; incoming actions are ignored. Init_Func must run before
 * evaluation so the provider reference is resolved.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionCompo_Count_Script : ConditionModule_Script
{
    public new const string Str = "카운트 확인?";

    [SerializeField]
    CatchInterface<ICountProvider> countProvider;
    [SerializeField]
    CompareDataInt conditionData;

    [SerializeField]
    GameObject countProviderObj = null;

    /// <summary>
    /// Returns -1 as a sentinel when no provider is resolved.
    /// </summary>
    public int GetCurrentCount => countProvider.Get == null ? -1 : countProvider.Get.GetCurrentCount_Func();

    public override CompoConditionType GetConditionType => CompoConditionType.Count;

    public override string GetCatchName => Str;

    public override void Init_Func(Prop_Script _propClass)
    {
        base.Init_Func(_propClass);

        countProvider.Init_Func();
    }

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {

    }

    public override bool IsLogicallyTrue_Func()
    {
        int currentCount = countProvider.Get.GetCurrentCount_Func();

        return conditionData.IsCompare_Func(currentCount);
    }
}
