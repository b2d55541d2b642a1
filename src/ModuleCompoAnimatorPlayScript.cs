/*
 * Drives an Animator when the action fires by jumping straight to the state named aniStateStr with
 * Animator.Play. Only when intKey is not blank does it also set that integer parameter to
 * intValue, after the state switch.
 */
using Evmeno;
using UnityEngine;

/// <summary>
/// 애니메이터 재생
/// </summary>
[AddComponentMenu("빨간공/액션모듈/애니메이터 재생")]
public class ModuleCompoAnimatorPlayScript : ActionModule_Script
{
    public const string Str = "애니메이터 재생";

    [UnityEngine.SerializeField] private UnityEngine.Animator animator;
    [UnityEngine.SerializeField] private string aniStateStr;
    [UnityEngine.SerializeField] private string intKey;
    [UnityEngine.SerializeField] private int intValue;

    public override PropComponentType GetComponentType => PropComponentType.AnimatorPlay;

    public override string GetCatchName => Str;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        animator.Play(aniStateStr);
        if(intKey.IsNullOrWhiteSpace_Func() == false)
        {
            animator.SetInteger(intKey, intValue);
        }
    }
}
