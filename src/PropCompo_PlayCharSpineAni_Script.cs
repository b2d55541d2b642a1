/*
 * Plays a Spine animation on a character interface when the action fires, optionally chaining into
 * a second animation. The character comes from the CatchInterface if set, otherwise from the
 * reference given to the ICharPlayAni overload of Init_Func. With a callback type other than None,
 * a completion handler is passed along. When that handler sees the first animation's name, it
 * unsubscribes itself and, for PlayNextAni, starts nextAniStr with its own loop flag and no
 * further callback.
 */
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.ExternalAsset.Spine_C;
using System;
using UnityEngine;

/// <summary>
/// 스파인 애니 재생
/// </summary>
[AddComponentMenu("빨간공/액션모듈/스파인 애니 재생")]
public class PropCompo_PlayCharSpineAni_Script : ActionModule_Script
{
    public const string Str = "스파인 애니 재생";

    public enum CallbackType
    {
        None,
        PlayNextAni = 10,
    }

    [UnityEngine.SerializeField] private CatchInterface<ICharPlayAni> catchiCharPlayAni;

    [UnityEngine.SerializeField] private SpineAniData aniNameStr;
    [UnityEngine.SerializeField] private bool isLoop;

    [UnityEngine.SerializeField] private ICharPlayAni iCharPlayAni;

    [UnityEngine.SerializeField] private CallbackType callbackType;
    [UnityEngine.SerializeField] private SpineAniData nextAniStr;
    [UnityEngine.SerializeField] private bool isNextAniLoop;

    public override PropComponentType GetComponentType => PropComponentType.PlayCharSpineAni;

    public override string GetCatchName => Str;

    public ICharPlayAni GetCharPlayAni => catchiCharPlayAni.Get ?? iCharPlayAni;

    /// <summary>
    /// 특정 캐릭터를 연결합니다.
    /// </summary>
    public void Init_Func(ICharPlayAni _iCharPlayAni)
    {
        // This is an overload, not an override: the base Init_Func taking a Prop_Script is
        // unaffected, and this one does not set propClass.
        iCharPlayAni = _iCharPlayAni;
        Deactivate_Func(true);
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        Action<string> unsubscribe_PlayAni = (callbackType == CallbackType.None) ? null : CallDel_OnAnimationComplete_Func;
        GetCharPlayAni.OnPlayAni_Func(aniNameStr, isLoop, unsubscribe_PlayAni);
    }

    private void CallDel_OnAnimationComplete_Func(string str)
    {
        if (aniNameStr.IsCompare_Func(str))
        {
            GetCharPlayAni.Unsubscribe_PlayAni_Func(CallDel_OnAnimationComplete_Func);
            if (callbackType == CallbackType.PlayNextAni)
            {
                GetCharPlayAni.OnPlayAni_Func(nextAniStr, isNextAniLoop, null);
            }
        }
    }
}
