/*
 * Passes a trigger on to another module host. PropTrigger_Script.TryOnAction_Func filters the
 * action and yields that host and a key. The host's OnTriggerEnter_Func is then called with this
 * module's sender.
 */
using Evmeno;
using Evmeno.DynamicData;
using EventDriven;
using UnityEngine;

[AddComponentMenu("빨간공/액션모듈/트리거 발송")]
public class ActionModule_OnTriggerSend_Script : ActionModule_Script
{
    public const string Str = "트리거 발송";

    [SerializeField] private IModuleHost iModuleHost = default;

    #region 전역 변수 모음
    public override PropComponentType GetComponentType => PropComponentType.OnTriggerSend;
    public override string GetCatchName => Str;
    #endregion

    protected override void OnActionOverride_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        if (PropTrigger_Script.TryOnAction_Func(base.transform, _actionType, _dyData,
                out var _compareIModuleHost, out var _hostKey) == false)
        {
            return;
        }

        // Skips the send when both keys are non-blank and equal, so a host whose key matches the
        // received key gets no trigger; a blank key on either side lets it through.
        if (Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(_compareIModuleHost.GetKey) == false
            && Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(_hostKey) == false
            && Evmeno.Evmeno_Library.IsCompare_Func(_compareIModuleHost.GetKey, _hostKey))
        {
            return;
        }

        // The sender is the serialized host when one is assigned, otherwise the owning prop.
        var _iModuleHost = this.iModuleHost == null
            ? this.propClass
            : this.iModuleHost;

        _compareIModuleHost.OnTriggerEnter_Func(_iModuleHost, _hostKey);
    }
}
