/*
 * Exposes this tally through ICountProvider: Activate_Func zeroes it, and each action handed to
 * the override adds one, whatever the action type or data.
 */
using UnityEngine;

/// <summary>
/// Counts the actions it receives since it was last activated.
/// </summary>
[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ModuleCompoCountScript : ActionModule_Script, ICountProvider
{
    public const string Str = "카운트";

    private int currentCount;

    public override PropComponentType GetComponentType => PropComponentType.Count;
    public override string GetCatchName => Str;

    public int GetCurrentCount_Func()
    {
        return currentCount;
    }

    public override void Activate_Func()
    {
        base.Activate_Func();
        // Zeroed after base.Activate_Func returns, so every activation starts counting from 0.
        currentCount = 0;
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        currentCount++;
    }
}
