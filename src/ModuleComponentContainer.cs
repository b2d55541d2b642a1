using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// One event's modules on a host: the host registers it under its actionType; on an event every
/// condition is fed first, and the action modules run only when all conditions hold.
/// </summary>
public class ModuleComponentContainer : SerializedMonoBehaviour, IModuleComponent, ICatch_C
{
    public EventDriven.ActionType actionType;

    [SerializeField] private IConditionComponent[] conditionArr = new IConditionComponent[0];
    [SerializeField] private IModuleComponent[] moduleArr = new IModuleComponent[0];

    public PropComponentType GetComponentType => PropComponentType.PropComponentContainer;

    GameObject ICatch_C.GetObj => gameObject;
    public string GetCatchName => actionType.ToString();

    public void Init_Func(Prop_Script _propClass)
    {
        foreach (IConditionComponent condition in conditionArr)
        {
            condition.Init_Func(_propClass);
        }
        foreach (IModuleComponent module in moduleArr)
        {
            module.Init_Func(_propClass);
        }
    }

    public void Activate_Func()
    {
        foreach (IConditionComponent condition in conditionArr)
        {
            condition.Activate_Func();
        }
        foreach (IModuleComponent module in moduleArr)
        {
            module.Activate_Func();
        }
    }

    public void OnAction_Func(EventDriven.ActionType _actionType, DynamicData _dyData = null)
    {
        foreach (IConditionComponent condition in conditionArr)
        {
            condition.OnCondition_Func(_actionType, _dyData);
        }

        // Every condition is read, even after one fails, because reading consumes what a
        // condition received for this event.
        bool isAllTrue = true;
        foreach (IConditionComponent condition in conditionArr)
        {
            isAllTrue &= condition.IsLogicallyTrue_Func();
        }
        if (!isAllTrue)
        {
            return;
        }

        foreach (IModuleComponent module in moduleArr)
        {
            module.OnAction_Func(_actionType, _dyData);
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
        foreach (IModuleComponent module in moduleArr)
        {
            module.Deactivate_Func(_isInit);
        }
    }
}
