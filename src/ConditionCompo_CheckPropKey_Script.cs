/*
 * Stores the prop key from the latest action that PropTrigger_Script.TryOnAction_Func accepts, and
 * on evaluation compares it with the configured key. The stored key is cleared after each
 * evaluation and in Activate_Func, so one received key answers only one check.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionCompo_CheckPropKey_Script : MonoBehaviour, IConditionComponent, ILogic_C, ICatch_C
{
    public const string Str = "프랍키 확인?";

    [SerializeField]
    string checkPropKey = null;
    [SerializeField]
    Prop_Script checkPropClass = null;

    string propKey = null;

    public CompoConditionType GetConditionType => CompoConditionType.CheckPropKey;

    GameObject ICatch_C.GetObj => gameObject;
    public string GetCatchName => Str;

    /// <summary>
    /// A linked prop's own key takes precedence, and the typed string is used only when no prop is
    /// assigned.
    /// </summary>
    public string GetCheckPropKey => checkPropClass ? checkPropClass.GetPropKey : checkPropKey;

    public void Init_Func(Prop_Script _propClass)
    {
        Deactivate_Func(true);
    }

    public void Activate_Func()
    {
        propKey = null;
    }

    public void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        if (!PropTrigger_Script.TryOnAction_Func(transform, _actionType, _dyData, out IModuleHost _host, out string _propKey)) return;

        // When the host is a Prop_Script, its own key is taken instead of the key returned by the
        // trigger call.
        if (_host is Prop_Script _p) propKey = _p.GetPropKey;
        else propKey = _propKey;
    }

    public bool IsLogicallyTrue_Func()
    {
        bool result = Evmeno_Library.IsCompare_Func(propKey, GetCheckPropKey);

        propKey = null;

        return result;
    }

    public void Deactivate_Func(bool _isInit = false)
    {

    }
}
