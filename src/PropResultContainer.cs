using Evmeno.DynamicData;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Holds what makes a prop count as solved: its state result modules, or else its colour
/// compared with the colour it should end in.
/// </summary>
public class PropResultContainer : SerializedMonoBehaviour
{
    [SerializeField] private IModuleStateResult[] stateResultArr = new IModuleStateResult[0];
    [SerializeField] private ActionModule_ColorChangeReceive_Script colorChangeReceiveClass;
    [SerializeField] private PropColorType resultColorType;

    public void Init_Func(Prop_Script _propClass)
    {
        foreach (IModuleStateResult stateResult in stateResultArr)
        {
            stateResult.Init_Func(_propClass);
        }
        if (colorChangeReceiveClass != null)
        {
            colorChangeReceiveClass.Init_Func(_propClass);
        }
    }

    /// <summary>
    /// A colour change goes to the colour receiver; any other result goes to the state result
    /// modules.
    /// </summary>
    public void OnAction_Func(EventDriven.ActionType _actionType, DynamicData _dyData = null)
    {
        if (_actionType == EventDriven.ActionType.PropColorChange)
        {
            if (colorChangeReceiveClass != null)
            {
                colorChangeReceiveClass.OnAction_Func(_actionType, _dyData);
            }
            return;
        }

        foreach (IModuleStateResult stateResult in stateResultArr)
        {
            stateResult.OnAction_Func(_actionType, _dyData);
        }
    }

    public bool IsStateResult_Func()
    {
        if (stateResultArr.Length > 0)
        {
            foreach (IModuleStateResult stateResult in stateResultArr)
            {
                if (!stateResult.IsStateResult)
                {
                    return false;
                }
            }
            return true;
        }

        return colorChangeReceiveClass != null && colorChangeReceiveClass.GetPropColor_Func() == resultColorType;
    }
}
