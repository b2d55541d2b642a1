/*
 * Sets a 2D rigidbody's gravity scale to zero or back to a remembered default each time the action
 * fires, and reports the before and after values to a physics trace. targetType picks the body:
 * either the manual rigid/iRigid fields or the rigidbody of the character's current target prop.
 * Activate_Func captures the default from serializedRigid when it is assigned, otherwise from the
 * resolved body. Until Activate_Func runs, the default is 1.
 */
using UnityEngine;

[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_RigidGravitySet_Script : ActionModule_Script
{
    public const string Str = "중력 설정";

    #region variable

    [SerializeField] private ActionModule_GobjSetActiveControl_Script.TargetType targetType = ActionModule_GobjSetActiveControl_Script.TargetType.Manual;
    [SerializeField] private Character_Script targetCharClass;
    [SerializeField] private IGetRigid iRigid;
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private Rigidbody2D serializedRigid;
    [SerializeField] private bool isState = true;

    private bool isActionCalled = false;
    private float defaultGravityScale = 1f;

    [SerializeField] private bool isOnlyOne;

    public override PropComponentType GetComponentType => PropComponentType.RigidGravitySet;

    public override string GetCatchName => Str;

    public Rigidbody2D GetRigid
    {
        get
        {
            if (targetType == ActionModule_GobjSetActiveControl_Script.TargetType.Manual)
            {
                // Manual mode prefers rigid, falls back to iRigid, and yields null when both are
                // missing.
                return rigid != null ? rigid : iRigid?.GetRigid;
            }
            else if (targetType == ActionModule_GobjSetActiveControl_Script.TargetType.CharTargetProp)
            {
                return targetCharClass.GetTargetProp.GetRigid;
            }
            // Any other target type resolves to no rigidbody.
            return null;
        }
    }

    #endregion variable

    public override void Activate_Func()
    {
        base.Activate_Func();
        defaultGravityScale = serializedRigid == null ? GetRigid.gravityScale : serializedRigid.gravityScale;
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        Rigidbody2D _rigid = GetRigid;
        // The pre-change scale is recorded for the trace, with 0 standing in when there is no
        // body.
        float _gravityScaleBefore = _rigid != null ? _rigid.gravityScale : 0f;

        // isState false switches gravity off; true restores the scale captured at activation.
        if (isState == false)
        {
            _rigid.gravityScale = 0f;
        }
        else
        {
            _rigid.gravityScale = defaultGravityScale;
        }

        RedBallPropPhysicsTrace.RecordStage006DragGravitySet_Func(
            this,
            _rigid,
            _actionType,
            isState,
            defaultGravityScale,
            _gravityScaleBefore,
            _rigid != null ? _rigid.gravityScale : 0f);
    }
}
