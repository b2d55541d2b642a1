using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// A set of conditions read together, such as a character's clear condition.
/// </summary>
public class ModuleCompoComplexConditional_Script : SerializedMonoBehaviour
{
    [SerializeField] private IConditionComponent[] conditionArr = new IConditionComponent[0];

    public void Init_Func(Prop_Script _propClass)
    {
        foreach (IConditionComponent condition in conditionArr)
        {
            condition.Init_Func(_propClass);
        }
    }

    public void Activate_Func()
    {
        foreach (IConditionComponent condition in conditionArr)
        {
            condition.Activate_Func();
        }
    }

    /// <summary>
    /// The conditions are read as they stand; the action type is not fed to them.
    /// </summary>
    public bool IsAllConditionsDone_Func(EventDriven.ActionType _actionType)
    {
        foreach (IConditionComponent condition in conditionArr)
        {
            if (!condition.IsLogicallyTrue_Func())
            {
                return false;
            }
        }
        return true;
    }
}
