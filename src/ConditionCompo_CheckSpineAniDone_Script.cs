/*
 * Tests whether a Spine animation matching the configured data has finished. The name comes either
 * from an AniDone action whose data key names the completion callback, or at evaluation time from
 * the controller's completed track-0 animation. Init_Func must run first to find the controller
 * and initialise the comparison data. Each evaluation clears the stored name, so one completion
 * satisfies one check.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using Evmeno.ExternalAsset.Spine_C;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionCompo_CheckSpineAniDone_Script : MonoBehaviour, IConditionComponent, ILogic_C, ICatch_C
{
    public const string Str = "스파인 애니 완료?";

    [SerializeField]
    SpineAniData checkSpineAniData = new SpineAniData();
    [SerializeField]
    SpineController_Ingame spineControllerClass = null;

    string currentReceivedAniString = string.Empty;

    Prop_Script propClass = null;

    public CompoConditionType GetConditionType => CompoConditionType.CheckSpineAniDone;

    GameObject ICatch_C.GetObj => gameObject;
    public string GetCatchName => Str;
    
    public void Init_Func(Prop_Script _propClass)
    {
        if (!_propClass) return;
        
        propClass = _propClass;

        // Falls back to the first SpineController_Ingame under the prop when none is assigned in
        // the inspector.
        if (!spineControllerClass) spineControllerClass = _propClass.GetComponentInChildren<SpineController_Ingame>();

        if(spineControllerClass) checkSpineAniData.Init_Func(spineControllerClass.GetSpineClass);
        
        Deactivate_Func(true);
    }

    public void Activate_Func()
    {
        currentReceivedAniString = string.Empty;
    }

    public void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        if (_dyData == null) return;

        if (_actionType != ActionType.AniDone) return;

        if (!Evmeno_Library.IsCompare_Func(_dyData.dataKey, "CallDel_OnAnimationComplete_Func")) return;

        // The animation name is expected as a string value at index 0 of the dynamic data; other
        // data leaves the stored name unchanged.
        if (!_dyData.TryGetValue(0, out DynamicValueStr _str)) return;

        currentReceivedAniString = _str.value;

    }

    public bool IsLogicallyTrue_Func()
    {
        // When a controller exists, its current animation, once complete, overrides any value
        // received through an event.
        if (spineControllerClass && spineControllerClass.GetSpineClass.AnimationState?.GetCurrent(0) is { IsComplete: true }) currentReceivedAniString = spineControllerClass.GetCurrentAniStr_Func();

        // With no name received and no completed animation, the check fails without comparing.
        if (Evmeno_Library.IsNullOrWhiteSpace_Func(currentReceivedAniString)) return false;

        bool result = checkSpineAniData.IsCompare_Func(currentReceivedAniString);

        currentReceivedAniString = string.Empty;

        return result;
    }

    public void Deactivate_Func(bool _isInit = false)
    {

    }
}
