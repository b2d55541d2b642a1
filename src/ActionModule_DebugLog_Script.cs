/*
 * Writes the inspector-set logStr to the Unity console through Debug.Log whenever the module's
 * action fires, regardless of action type or dynamic data.
 */
using UnityEngine;

/// <summary>
/// 디버그 로그
/// </summary>
[AddComponentMenu("빨간공/액션모듈/디버그 로그")]
public class ActionModule_DebugLog_Script : ActionModule_Script
{
    public const string Str = "디버그 로그";

    [UnityEngine.SerializeField] private string logStr;

    public override PropComponentType GetComponentType => PropComponentType.DebugLog;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        Debug.Log(logStr);
    }
}
