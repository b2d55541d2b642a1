using UnityEngine;

/// <summary>
/// Moves the target under a new parent, keeping its world position.
/// </summary>
[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_SetParent_Script : ActionModule_Script
{
    public const string Str = "부모 변경";

    [SerializeField] private Transform targetTrf;
    [SerializeField] private Transform parentTrf;

    public override PropComponentType GetComponentType => PropComponentType.SetParent;
    public override string GetCatchName => Str;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        targetTrf.SetParent(parentTrf);
    }
}
