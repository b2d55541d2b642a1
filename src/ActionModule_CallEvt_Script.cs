/*
 * Invokes every UnityEvent in the serialized array, in array order, each time the module's action
 * fires. The action type and dynamic data are ignored.
 */
using UnityEngine;

/// <summary>
/// 이벤트함수 호출
/// </summary>
[AddComponentMenu("빨간공/액션모듈/이벤트 호출")]
public class ActionModule_CallEvt_Script : ActionModule_Script
{
    public const string Str = "이벤트 호출";
    [UnityEngine.SerializeField] private UnityEngine.Events.UnityEvent[] evtArr;

    public override PropComponentType GetComponentType => PropComponentType.CallEvt;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        foreach (UnityEngine.Events.UnityEvent evt in evtArr)
        {
            evt.Invoke();
        }
    }
}
