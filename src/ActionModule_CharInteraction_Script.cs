/*
 * Forwards the module's action to a serialized Character_Script by calling its OnInteraction_Func
 * with the fixed isInteraction flag from the inspector. The incoming action type and data are not
 * used.
 */
using UnityEngine;

/// <summary>
/// 캐릭터 인터렉션
/// </summary>
[AddComponentMenu("빨간공/액션모듈/캐릭터 인터렉션")]
public class ActionModule_CharInteraction_Script : ActionModule_Script
{
    public const string Str = "캐릭터 인터렉션";


    [UnityEngine.SerializeField] private bool isInteraction;
    [UnityEngine.SerializeField] private Character_Script charClass;

    public override PropComponentType GetComponentType => PropComponentType.CharInteraction;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        charClass.OnInteraction_Func(isInteraction);
    }
}
