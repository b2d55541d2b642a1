/*
 * Compares two prop colours and passes when their equality agrees with isCorrect. The reference
 * colour comes from targetPropColorProvider, or from the fixed targetColor when that provider is
 * empty. The tested colour comes from propColorProvider, or from the owning prop if it provides
 * colours. Init_Func must run first so both providers resolve.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionModule_CheckPropColor_Script : ConditionModule_Script
{
    public new const string Str = "프랍 색깔 확인?";

    [SerializeField]
    bool isCorrect = true;
    [SerializeField]
    CatchInterface<IPropColorProvider> targetPropColorProvider;
    [SerializeField]
    CatchInterface<IPropColorProvider> propColorProvider;
    [SerializeField]
    PropColorType targetColor = PropColorType.None;

    [SerializeField]
    GameObject targetPropColorProviderObj = null;
    [SerializeField]
    GameObject propColorProviderObj = null;

    public override CompoConditionType GetConditionType => CompoConditionType.CheckPropColor;

    public override string GetCatchName => Str;

    public override void Init_Func(Prop_Script _propClass)
    {
        base.Init_Func(_propClass);

        targetPropColorProvider.Init_Func();
        propColorProvider.Init_Func();
    }

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {

    }

    public override bool IsLogicallyTrue_Func()
    {
        IPropColorProvider color1Provider = targetPropColorProvider?.Get;
        IPropColorProvider color2Provider = propColorProvider?.Get ?? propClass as IPropColorProvider;

        // Without a tested colour there is nothing to compare, and the check fails.
        if (color2Provider == null) return false;

        PropColorType color1 = color1Provider != null ? color1Provider.GetPropColor_Func() : targetColor;
        PropColorType color2 = color2Provider.GetPropColor_Func();

        // When both providers are the same object, the colours would always be equal. With no
        // target colour and isCorrect false, the reference becomes None, so the check passes
        // exactly when the prop's colour is not None.
        if (color1Provider != null && color1Provider == color2Provider && targetColor == PropColorType.None && !isCorrect)
            color1 = targetColor;

        bool isEqual = color2 == color1;

        bool result = isEqual == isCorrect;
        
        return result;
    }

}
