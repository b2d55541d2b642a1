/*
 * Abstract base for action modules, which a Prop_Script initialises, can reactivate, and drives
 * through OnAction_Func. OnAction_Func hands each call to the subclass's OnActionOverride_Func.
 * When isOnce is set, a private flag lets only the first action through until Activate_Func clears
 * it again. It also exposes its GameObject and a name for the ICatch_C lookup, and that name
 * defaults to the component type's text.
 */
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using UnityEngine;

/// <summary>
/// 액션 모듈
/// </summary>
public abstract class ActionModule_Script : Sirenix.OdinInspector.SerializedMonoBehaviour, IModuleComponent, ICatch_C
{
    public const string Str = "액션모듈/";

    /// <summary>
    /// 한번만 실행
    /// </summary>
    [UnityEngine.SerializeField] protected bool isOnce;
    /// <summary>
    /// 이미 실행 되었음
    /// </summary>
    private bool isAlreadyExecuted;
    
    protected Prop_Script propClass;

    public abstract PropComponentType GetComponentType { get; }

    public virtual void Init_Func(Prop_Script _propClass)
    {
        propClass = _propClass;
        Deactivate_Func(true);
    }

    public virtual void Activate_Func()
    {
        isAlreadyExecuted = false;
    }

    /// <summary>
    /// The flag is set before the subclass runs, so an override that throws still counts as the one
    /// execution.
    /// </summary>
    public void OnAction_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        if (isOnce)
        {
            // 이미 한번 실행되었습니다.
            if (isAlreadyExecuted)
            {
                return;
            }
            isAlreadyExecuted = true;
        }
        OnActionOverride_Func(_actionType, _dyData);
    }
    protected abstract void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null);

    public virtual void Deactivate_Func(bool _isInit = false)
    {

    }

    UnityEngine.GameObject ICatch_C.GetObj => gameObject;
    public virtual string GetCatchName => GetComponentType.ToString();
}
