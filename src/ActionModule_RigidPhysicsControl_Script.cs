/*
 * Puts a 2D rigidbody to sleep or wakes it when the action fires, according to controlMode. Toggle
 * inverts the current sleep state, while ForceWake and ForceSleep set it outright. With
 * isOneTimeUse, only the first call acts; nothing in this class clears isUsed, so the limit lasts
 * for the component's lifetime.
 */
using UnityEngine;

[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_RigidPhysicsControl_Script : ActionModule_Script
{
    public const string Str = "리지드 물리 제어";

    #region variable

    [SerializeField] private PhysicsControlMode controlMode;
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private bool isOneTimeUse;

    private bool isUsed = false;

    public override PropComponentType GetComponentType => PropComponentType.RigidPhysicsControl;

    public override string GetCatchName => GetComponentType.ToString();
    public enum PhysicsControlMode
    {
        Toggle = 0,
        ForceWake = 10,
        ForceSleep = 20
    }

    #endregion variable
    public override void Init_Func(Prop_Script _propClass)
    {
        base.Init_Func(_propClass);
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        if (isOneTimeUse == true && isUsed == true)
        {
            return;
        }

        bool _shouldSleep = false;

        switch (controlMode)
        {
            case PhysicsControlMode.Toggle:
                // An awake body is put to sleep, and a sleeping one is woken.
                _shouldSleep = rigid.IsSleeping() == false;
                break;
            case PhysicsControlMode.ForceWake:
                _shouldSleep = false;
                break;
            case PhysicsControlMode.ForceSleep:
                _shouldSleep = true;
                break;
        }

        if (_shouldSleep == true)
        {
            rigid.Sleep();
        }
        else
        {
            rigid.WakeUp();
        }

        // isUsed is set after every call but is only consulted when isOneTimeUse is true.
        isUsed = true;
    }
}
