/*
 * Plays a legacy Animation component whenever the module's action fires. If a clip is serialized,
 * that clip is passed to Play_Func; otherwise Play_Func is called with no argument.
 */
using Evmeno;
using UnityEngine;

/// <summary>
/// 레거시 애니메이션 재생
/// </summary>
[AddComponentMenu("빨간공/액션모듈/애니메이션 재생")]
public class ActionModule_AnimationPlay_Script : ActionModule_Script
{
    public const string Str = "애니메이션 재생";
    [UnityEngine.SerializeField] private UnityEngine.Animation anim;
    [UnityEngine.SerializeField] private UnityEngine.AnimationClip clip;

    public override PropComponentType GetComponentType => PropComponentType.AniPlay;

    public override string GetCatchName => Str;

    /// <summary>
    /// Overrides without calling base.Init_Func, so propClass stays unassigned for this module and
    /// only Deactivate_Func(true) runs.
    /// </summary>
    public override void Init_Func(Prop_Script _propClass)
    {
        Deactivate_Func(true);
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        // A null clip falls back to the argument-less Play_Func call rather than passing null on.
        if (clip == null)
        {
            anim.Play_Func();
            return;
        }
        anim.Play_Func(clip);
    }
}
