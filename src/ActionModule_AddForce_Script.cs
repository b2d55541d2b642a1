/*
 * Pushes a 2D rigidbody when the module's action fires. The push goes toward or away from a target
 * transform, along an estimated collision direction on trigger entry, or in a random direction
 * within an angle range. The body comes from the rigid field when it is assigned, otherwise from
 * iRigid. A non-positive forceAmount stops the body instead of pushing it.
 */
using UnityEngine;

[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_AddForce_Script : ActionModule_Script
{
    public const string Str = "힘 추가";

    #region variable

    [SerializeField] private IGetRigid iRigid;
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private DirectionType directionType = DirectionType.Target;
    [SerializeField] private Transform targetTrf;
    [SerializeField] private float forceAmount = 10f;
    [SerializeField] private ForceMode2D forceMode = ForceMode2D.Impulse;
    [SerializeField] private bool isAttract = true;
    [SerializeField] private float randomDistance = 1f;
    [SerializeField] private float randomAngleMin = 0f;
    [SerializeField] private float randomAngleMax = 360f;

    public override PropComponentType GetComponentType => PropComponentType.AddForce;

    public override string GetCatchName => Str;

    #endregion variable

    public enum DirectionType
    {
        None = 0,
        Target = 10,
        Random = 20
    }

    public override void Init_Func(Prop_Script _propClass)
    {
        base.Init_Func(_propClass);
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        // The explicitly assigned rigid takes priority over the iRigid provider.
        Rigidbody2D _rigid = rigid != null ? rigid : iRigid.GetRigid;

        // Zero or negative force works as a brake: both linear and angular velocity are cleared,
        // and the method returns before any direction is worked out.
        if (forceAmount <= 0)
        {
            _rigid.linearVelocity = Vector2.zero;
            _rigid.angularVelocity = 0f;
            return;
        }

        Vector2 addDir = Vector2.zero;
        float _forceAmount = forceAmount;

        if (directionType == DirectionType.Target)
        {
            // On trigger entry with a Collider2D in payload slot 0, the library estimate supplies
            // the direction and scales forceAmount. For example, an estimate of 0.5 with
            // forceAmount 10 gives a magnitude of 5.
            if (_actionType == EventDriven.ActionType.TriggerEnter && _dyData != null && _dyData.TryGetValue(0, out Evmeno.DynamicData.DynamicValueCollider2D _dyCollider))
            {
                _forceAmount = Evmeno.Evmeno_Library.GetEstimatedCollisionPower_Func(_rigid, _dyCollider.value, out addDir) * forceAmount;
            }
            else
            {
                // With no collider payload and no target, no force is applied.
                if (targetTrf == null)
                {
                    return;
                }

                // The direction is measured from this component's transform, not from the
                // rigidbody's. isAttract true pulls toward the target, and false flips the vector
                // to push away.
                addDir = (targetTrf.position - transform.position).normalized;

                if (isAttract == false)
                {
                    addDir = -addDir;
                }
            }
        }
        else if (directionType == DirectionType.Random)
        {
            // The point lies on a circle of radius randomDistance around the body. Only the
            // direction toward it is kept, so the magnitude comes from _forceAmount alone.
            float _angle = UnityEngine.Random.Range(randomAngleMin, randomAngleMax);
            Vector2 _newPos = Evmeno.Evmeno_Library.GetCircumferencePos_Func(_rigid.transform.position, randomDistance, _angle);
            addDir = (Vector2)((Vector3)_newPos - _rigid.transform.position).normalized;
        }

        // With DirectionType.None, addDir stays zero, so the force added is zero.
        Vector2 _addForce = addDir * _forceAmount;
        _rigid.AddForce(_addForce, forceMode);
    }

    public override void Deactivate_Func(bool _isInit = false)
    {
    }
}
