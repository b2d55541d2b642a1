/*
 * On each action, stops another action by calling OnStopAction_Func on a serialized
 * IStopableAction. IStopableAction is the nested interface declared here, and its reference is
 * assigned in the inspector.
 */
using UnityEngine;

/// <summary>
/// 액션 중지
/// </summary>
[AddComponentMenu("빨간공/액션모듈/액션 중지")]
public class ActionModule_Stop_Script : ActionModule_Script
{
    public const string Str = "액션 중지";

    [UnityEngine.SerializeField] private IStopableAction iStopableAction;
    public override PropComponentType GetComponentType => PropComponentType.ActionStop;

    public override string GetCatchName => Str;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        iStopableAction.OnStopAction_Func();
    }

    public interface IStopableAction
    {
        void OnStopAction_Func();
    }
}
