/*
 * Checks whether the target transform's position, scale and rotation, as selected by flags, each
 * lie within per-axis inclusive bounds. Parts that are not selected count as in range, and a
 * missing target fails. Position follows the chosen space, scale is always local and rotation is
 * always world Euler angles. Incoming actions are ignored.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionModule_CheckTrf_Script : ConditionModule_Script
{
    public new const string Str = "트랜스폼 확인?";

    /// <summary>
    /// Declared as flags so several parts can be checked at once; for example, value 5 checks
    /// Position and Rotation.
    /// </summary>
    [System.Flags]
    public enum CheckType
    {
        Position = 1 << 0,
        Scale = 1 << 1,
        Rotation = 1 << 2
    }

    [SerializeField]
    CheckType checkType = CheckType.Position;

    [SerializeField]
    Transform targetTrf = null;
    [SerializeField]
    Space space = Space.Self;

    [SerializeField]
    Vector3 positionMin = Vector3.zero;
    [SerializeField]
    Vector3 positionMax = Vector3.one;

    [SerializeField]
    Vector3 scaleMin = Vector3.zero;
    [SerializeField]
    Vector3 scaleMax = Vector3.one * 2f;

    [SerializeField]
    Vector3 rotationMin = Vector3.zero;
    [SerializeField]
    Vector3 rotationMax = new Vector3(360f, 360f, 360f);

    public override CompoConditionType GetConditionType => CompoConditionType.CheckTransform;

    public override string GetCatchName => Str;

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {

    }

    public override bool IsLogicallyTrue_Func()
    {
        if (targetTrf == null) return false;

        bool isPositionInRange = true;
        bool isScaleInRange = true;
        bool isRotationInRange = true;

        if (checkType.HasFlag(CheckType.Position))
        {
            Vector3 currentPos = space == Space.World
                ? targetTrf.position
                : targetTrf.localPosition;

            isPositionInRange = IsInRange_Func(currentPos, positionMin, positionMax);
        }

        if (checkType.HasFlag(CheckType.Scale))
        {
            // localScale ignores parent scaling, so the space setting has no effect on this part.
            Vector3 currentScale = targetTrf.localScale;
            isScaleInRange = IsInRange_Func(currentScale, scaleMin, scaleMax);
        }

        if (checkType.HasFlag(CheckType.Rotation))
        {
            // Unity reports Euler angles in the 0 to 360 range, so a rotation of -10 degrees reads
            // as 350 and must be bounded that way.
            Vector3 currentRot = targetTrf.eulerAngles; // 항상 월드 회전
            isRotationInRange = IsInRange_Func(currentRot, rotationMin, rotationMax);
        }

        return isPositionInRange && isScaleInRange && isRotationInRange;
    }

    private bool IsInRange_Func(Vector3 _current, Vector3 _min, Vector3 _max)
    {
        // Each axis must satisfy min <= value <= max; if min exceeds max on an axis, no value
        // passes.
        bool isMinX = _current.x >= _min.x &&_current.x <= _max.x;
        bool isMinY = _current.y >= _min.y && _current.y <= _max.y;
        bool isMinZ = _current.z >= _min.z && _current.z <= _max.z;

        return isMinX && isMinY && isMinZ;
    }
}
