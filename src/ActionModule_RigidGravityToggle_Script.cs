/*
 * Switches a 2D rigidbody between zero gravity and defaultGravityScale on each action, tracking
 * the current state in isCurrentState, which Activate_Func resets to isDefaultState. Actions are
 * ignored while the body is asleep. With allowStateChange set, only the first action after
 * activation takes effect.
 */
using UnityEngine;

[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_RigidGravityToggle_Script : ActionModule_Script
{
    public const string Str = "리지드 중력 토글";

    #region variable

    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private bool allowStateChange;
    [SerializeField] private bool isDefaultState = true;
    [SerializeField] private float defaultGravityScale = 1f;

    private bool isActionCalled = false;
    private bool isCurrentState = true;
   

    public override PropComponentType GetComponentType => PropComponentType.RigidGravityToggle;

    public override string GetCatchName => GetComponentType.ToString();

    public bool IsDefaultState => isDefaultState;

    #endregion variable

    public override void Activate_Func()
    {
        base.Activate_Func();
        isActionCalled = false;
        isCurrentState = isDefaultState;
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        // When allowStateChange is true, isActionCalled limits the module to one effective call
        // per activation.
        if ((allowStateChange == true && isActionCalled == true) || rigid.IsSleeping() == true)
        {
            return;
        }

        if (isCurrentState == true)
        {
            // The state only flips for a non-default action type. A call with the default
            // ActionType applies the gravity for the current state without flipping it, so
            // repeated default calls keep setting the same value.
            if (_actionType != default(EventDriven.ActionType))
            {
                isCurrentState = false;
            }

            rigid.gravityScale = 0f;
        }
        else
        {
            if (_actionType != default(EventDriven.ActionType))
            {
                isCurrentState = true;
            }

            rigid.gravityScale = defaultGravityScale;
        }

        isActionCalled = true;
    }
}
