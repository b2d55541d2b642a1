/*
 * Base class for condition modules. Init_Func stores the owning prop for subclasses and then calls
 * Deactivate_Func with the init flag, so overrides must call the base to keep propClass set.
 * Activate_Func and Deactivate_Func are empty hooks. Deriving from SerializedMonoBehaviour lets
 * Odin serialize interface-typed fields.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

public abstract class ConditionModule_Script : SerializedMonoBehaviour, IConditionComponent, ILogic_C, ICatch_C
{
    public const string Str = "조건모듈/";

    protected Prop_Script propClass = null;

    public abstract CompoConditionType GetConditionType { get; }
    public abstract string GetCatchName { get; }

    GameObject ICatch_C.GetObj => gameObject;

    public virtual void Init_Func(Prop_Script _propClass)
    {
        propClass = _propClass;

        Deactivate_Func(true);
    }

    public virtual void Activate_Func()
    {

    }

    public abstract void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null);

    public abstract bool IsLogicallyTrue_Func();

    public virtual void Deactivate_Func(bool _isInit = false)
    {

    }
}
