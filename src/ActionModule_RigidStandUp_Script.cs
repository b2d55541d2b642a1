/*
 * Rights a 2D rigidbody by applying proportional-derivative torque that turns its chosen axis (up
 * or right) toward world up. In WhileDragging mode, Dargging actions apply at most one torque step
 * per frame. In TimedAfterCall mode, an action starts a coroutine that applies torque every
 * physics step until the body is upright and slow, or until maxDuration passes. Static helpers
 * compute the signed error angle, test uprightness, and limit torque so the predicted angular
 * speed stays within maxAngularSpeedDeg. Each torque step is reported to a physics trace.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_RigidStandUp_Script : ActionModule_Script
{
    #region Variable
    public const string Str = "리지드 세우기";

    [SerializeField] private StandMode standMode = StandMode.WhileDragging;
    [SerializeField] private AlignAxis alignAxis = AlignAxis.Up;

    [SerializeField][Tooltip("이 각도 이하이면 완료로 간주")] private float uprightThresholdDeg = 7.5f;

    [SerializeField][Tooltip("Timed 모드에서만 사용")] private float maxDuration = 2.0f;

    [SerializeField][Tooltip("값이 클수록 기울어짐에 더 강하게 반응합니다. 너무 크면 튈 수 있습니다.")] private float kp = 1.2f;

    [SerializeField][Tooltip("값이 클수록 움직임을 더 강하게 줄입니다. 너무 크면 반응이 둔해질 수 있습니다.")] private float kd = 0.06f;

    [SerializeField][Tooltip("한 번에 사용할 수 있는 힘의 최대값입니다. 너무 낮으면 느리고, 너무 높으면 튈 수 있습니다.")] private float maxTorque = 100;

    [SerializeField][Tooltip("보정 중 허용할 최대 속도. 0이면 제한하지 않음")] private float maxAngularSpeedDeg = 240;

    [SerializeField][Tooltip("이 속도 이하이면 완료로 간주")] private float stopAngularVelDeg = 10;

    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private IGetRigid iRigid;

    private bool isRunning;
    private Coroutine routine;
    private int lastApplyFrame = -1;

    public override PropComponentType GetComponentType => PropComponentType.RigidStandUp;

    public override string GetCatchName => Str;
    public enum StandMode
    {
        WhileDragging = 10,
        TimedAfterCall = 20
    }

    public enum AlignAxis
    {
        Up = 10,
        Right = 20
    }
    #endregion Variable

    public override void Init_Func(Prop_Script _propClass)
    {
        base.Init_Func(_propClass);
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        // rigid is preferred, then iRigid. With neither, the action does nothing.
        Rigidbody2D _rigid = rigid != null ? rigid : iRigid != null ? iRigid.GetRigid : null;

        if (_rigid == null)
        {
            return;
        }

        if (standMode == StandMode.WhileDragging)
        {
            if (_actionType != EventDriven.ActionType.Dargging)
            {
                return;
            }

            // Several Dargging actions in the same frame apply torque only once. The initial -1
            // never matches a real frame count.
            if (lastApplyFrame == Time.frameCount)
            {
                return;
            }

            lastApplyFrame = Time.frameCount;

            ApplyStandUpTorque_Func(
                _rigid, alignAxis, uprightThresholdDeg, kp, kd, maxTorque, maxAngularSpeedDeg, stopAngularVelDeg);
        }
        else
        {
            // Only one stand-up coroutine runs at a time; further calls are ignored until it ends.
            if (isRunning == true)
            {
                return;
            }

            // Waking the body ensures it responds to the torque that follows.
            _rigid.WakeUp();

            // A body already upright and slow just has its remaining spin zeroed, and no coroutine
            // starts.
            if (IsUpright_Func(_rigid, alignAxis, uprightThresholdDeg, stopAngularVelDeg) == true)
            {
                _rigid.angularVelocity = 0f;
                return;
            }

            routine = StartCoroutine(StandUpRoutine_Func(_rigid));
        }
    }

    private IEnumerator StandUpRoutine_Func(Rigidbody2D _rigid)
    {
        isRunning = true;

        var _elapsed = 0f;
        // A single WaitForFixedUpdate is reused, so each loop iteration corresponds to one physics
        // step.
        var _wait = new WaitForFixedUpdate();

        while (_elapsed < maxDuration)
        {
            if (IsUpright_Func(_rigid, alignAxis, uprightThresholdDeg, stopAngularVelDeg) == true)
            {
                _rigid.angularVelocity = 0f;

                break;
            }

            ApplyStandUpTorque_Func(
                _rigid, alignAxis, uprightThresholdDeg, kp, kd, maxTorque, maxAngularSpeedDeg, stopAngularVelDeg);

            yield return _wait;

            // Time advances by one fixed step per iteration. For example, maxDuration 2 with
            // fixedDeltaTime 0.02 allows up to 100 torque steps.
            _elapsed += Time.fixedDeltaTime;
        }

        // This runs after either success or timeout. Clamping here keeps a timed-out run from
        // leaving the body spinning faster than the cap.
        isRunning = false;
        ClampAngularVelocity_Func(_rigid, maxAngularSpeedDeg);
        routine = null;
    }

    public override void Deactivate_Func(bool _isInit = false)
    {
        // Resetting lastApplyFrame lets the first drag after reactivation apply torque even in the
        // same frame.
        if (routine != null)
        {
            StopCoroutine(routine);
        }

        routine = null;
        isRunning = false;
        lastApplyFrame = -1;
    }

    public static float GetErrorAngleDeg_Func(Transform _targetTrf, AlignAxis _alignAxis)
    {
        // Vector2.SignedAngle gives -180 to 180 degrees, positive when the axis must turn
        // counterclockwise to reach world up. Positive 2D torque is also counterclockwise, so kp
        // times this error turns the body toward upright.
        Vector2 _axisDir = _alignAxis == AlignAxis.Up ? _targetTrf.up : _targetTrf.right;
        Vector2 _target = Vector2.up;

        return Vector2.SignedAngle(_axisDir, _target);
    }

    public static bool IsUpright_Func(
        Rigidbody2D _rigid, AlignAxis _alignAxis, float _uprightThresholdDeg, float _stopAngularVelDeg)
    {
        // A missing body counts as upright, so the coroutine stops instead of running on with
        // nothing to turn.
        if (_rigid == null)
        {
            return true;
        }

        var _angle = GetErrorAngleDeg_Func(_rigid.transform, _alignAxis);

        // Both conditions are required: a body inside the angle threshold but still spinning fast
        // is not done.
        return Mathf.Abs(_angle) <= _uprightThresholdDeg
            && Mathf.Abs(_rigid.angularVelocity) <= _stopAngularVelDeg;
    }

    public static void ClampAngularVelocity_Func(Rigidbody2D _rigid, float _maxAngularSpeedDeg)
    {
        if (_rigid == null)
        {
            return;
        }

        // A cap of 0 or less disables the clamp.
        if (_maxAngularSpeedDeg <= 0f)
        {
            return;
        }

        _rigid.angularVelocity = Mathf.Clamp(
            _rigid.angularVelocity,
            -_maxAngularSpeedDeg,
            _maxAngularSpeedDeg);
    }

    private static float ClampTorqueByPredictedAngularVelocity_Func(
        Rigidbody2D _rigid, float _torqueCmd, float _maxAngularSpeedDeg)
    {
        // The torque is returned unchanged when there is no body or cap, or when inertia or the
        // fixed step is not positive. The last two checks avoid division by zero below.
        if (_rigid == null)
        {
            return _torqueCmd;
        }

        if (_maxAngularSpeedDeg <= 0f)
        {
            return _torqueCmd;
        }

        if (_rigid.inertia <= 0f)
        {
            return _torqueCmd;
        }

        if (Time.fixedDeltaTime <= 0f)
        {
            return _torqueCmd;
        }

        // The current speed is clamped first, so the allowed change is measured from within the
        // cap.
        var _angularSpeedDeg = Mathf.Clamp(
            _rigid.angularVelocity,
            -_maxAngularSpeedDeg,
            _maxAngularSpeedDeg);

        // torque / inertia is angular acceleration in rad/s², converted to the change in deg/s
        // over one step. For example, torque 10, inertia 0.5 and dt 0.02 give 20 rad/s², about
        // 22.9 deg/s per step.
        var _alphaDegPerSec = _torqueCmd
                            / _rigid.inertia
                            * Mathf.Rad2Deg
                            * Time.fixedDeltaTime;

        // The clamped predicted speed minus the current speed is the change allowed this step. In
        // the example above, at 230 deg/s with a cap of 240, only 10 deg/s is allowed.
        var _predictedAngularSpeedDeg = Mathf.Clamp(
            _angularSpeedDeg + _alphaDegPerSec,
            -_maxAngularSpeedDeg,
            _maxAngularSpeedDeg);

        var _clampedAlphaDegPerSec = _predictedAngularSpeedDeg - _angularSpeedDeg;

        // The allowed change is converted back to torque by the inverse of the earlier steps: 10
        // deg/s gives about 4.36, down from the requested 10.
        return _clampedAlphaDegPerSec
             * Mathf.Deg2Rad
             / Time.fixedDeltaTime
             * _rigid.inertia;
    }

    public static bool ApplyStandUpTorque_Func(
        Rigidbody2D _rigid,
        AlignAxis _alignAxis,
        float _uprightThresholdDeg,
        float _kp,
        float _kd,
        float _maxTorque,
        float _maxAngularSpeedDeg,
        float _stopAngularVelDeg)
    {
        if (_rigid == null)
        {
            return false;
        }

        // Spin is clamped before reading angularVelocity, so the damping term and prediction start
        // from a capped speed.
        ClampAngularVelocity_Func(_rigid, _maxAngularSpeedDeg);

        var _angleError = GetErrorAngleDeg_Func(_rigid.transform, _alignAxis);
        var _angularVelocity = _rigid.angularVelocity;

        // Inside the angle threshold, the body is either stopped outright when slow or braked by
        // damping alone, with no proportional push.
        if (Mathf.Abs(_angleError) <= _uprightThresholdDeg)
        {
            if (Mathf.Abs(_angularVelocity) <= _stopAngularVelDeg)
            {
                // A return of false means no torque was applied; both torque paths return true.
                _rigid.angularVelocity = 0f;
                RedBallPropPhysicsTrace.RecordStandUpTorque_Func(
                    "UprightStop",
                    _rigid,
                    _alignAxis,
                    _angleError,
                    _angularVelocity,
                    0f,
                    _maxTorque,
                    _maxAngularSpeedDeg,
                    _stopAngularVelDeg,
                    false);
                return false;
            }

            // The brake opposes the current spin, in proportion to kd.
            var _brakeTorqueCmd = -_kd * _angularVelocity;
            _brakeTorqueCmd = Mathf.Clamp(
                _brakeTorqueCmd,
                -_maxTorque,
                _maxTorque);

            _brakeTorqueCmd = ClampTorqueByPredictedAngularVelocity_Func(
                _rigid,
                _brakeTorqueCmd,
                _maxAngularSpeedDeg);

            _rigid.AddTorque(_brakeTorqueCmd, ForceMode2D.Force);
            RedBallPropPhysicsTrace.RecordStandUpTorque_Func(
                "BrakeTorque",
                _rigid,
                _alignAxis,
                _angleError,
                _angularVelocity,
                _brakeTorqueCmd,
                _maxTorque,
                _maxAngularSpeedDeg,
                _stopAngularVelDeg,
                true);
            return true;
        }

        // Proportional-derivative command. For example, error 30, angular velocity 50, kp 1.2 and
        // kd 0.06 give 36 - 3 = 33, inside the default maxTorque of 100.
        var _torqueCmd = _kp * _angleError - _kd * _angularVelocity;
        _torqueCmd = Mathf.Clamp(
            _torqueCmd,
            -_maxTorque,
            _maxTorque);

        _torqueCmd = ClampTorqueByPredictedAngularVelocity_Func(
            _rigid,
            _torqueCmd,
            _maxAngularSpeedDeg);

        _rigid.AddTorque(_torqueCmd, ForceMode2D.Force);
        RedBallPropPhysicsTrace.RecordStandUpTorque_Func(
            "ApplyTorque",
            _rigid,
            _alignAxis,
            _angleError,
            _angularVelocity,
            _torqueCmd,
            _maxTorque,
            _maxAngularSpeedDeg,
            _stopAngularVelDeg,
            true);
        return true;
    }
}
