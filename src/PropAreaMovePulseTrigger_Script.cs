/*
 * Sends a pulse through the prop trigger link each time one tracked object has moved far enough
 * inside this 2D trigger area. Entering locks onto the first collider that resolves to an
 * IModuleHost and passes the class and key filters. Other colliders are ignored until that one
 * exits. FixedUpdate adds the object's travel for each physics step. Once the total reaches
 * requiredMoveDistance and the cooldown has passed, it fires SendPulse_Func, then either zeroes
 * the total or reduces it by one threshold.
 */
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// 2D Trigger 영역 안에서 대상이 이동한 누적 거리를 기준으로 PropKeySender_Script 연결선으로 펄스를 보낸다.<br></br>
/// 오브젝트 이동량, 쿨타임, 거리 리셋, 영역 이탈=초기화, 물리 고정갱신
/// </summary>
[AddComponentMenu("빨간공/영역 이동량 트리거")]
public class PropAreaMovePulseTrigger_Script : SerializedMonoBehaviour
{
    #region Const
    public const string Str = "영역 이동량 트리거";
    #endregion

    #region Refs [Serialize]
    [SerializeField] private IModuleHost iModuleHost;
    #endregion

    #region Values [Serialize]
    [SerializeField] private string triggerKey;
    [SerializeField] private PropTrigger_Script.TriggerType triggerType = PropTrigger_Script.TriggerType.SelfKey;
    [SerializeField] private PropTrigger_Script.SendType sendType = PropTrigger_Script.SendType.SendingSelf;
    [SerializeField] private Prop_Script targetPropClass;
    [SerializeField] private string targetPropKey;
    [SerializeField] private float requiredMoveDistance = 0.2f;
    [SerializeField] private float cooldown = 0.15f;
    [SerializeField] private bool resetDistanceOnPulse = true;
    [SerializeField] private bool resetOnExit = true;
    #endregion

    #region 변수
    private IModuleHost targetModuleHost;
    private string targetContactKey = string.Empty;
    private float accumulatedMoveDistance = 0f;
    /// <summary>
    /// Starts far in the past so the first pulse is never held back by the cooldown.
    /// </summary>
    private float lastPulseTime = -999f;
    private Collider2D targetCollider;
    private Transform targetTransform;
    private Vector2 lastPosition;
    #endregion

    #region MView
    public string GetTriggerKey => triggerKey;
    #endregion

    #region Unity
    private void OnTriggerEnter2D(Collider2D _other)
    {
        // Only one target is tracked at a time; an object entering meanwhile is not caught, even
        // after the first leaves, unless it enters again.
        if (targetModuleHost != null)
            return;
        if (!TryCatchTarget_Func(_other, out var _iModuleHost, out var _contactKey))
            return;

        targetCollider = _other;
        targetModuleHost = _iModuleHost;
        targetContactKey = _contactKey;
        targetTransform = _iModuleHost.GetTrf;
        // Seeds the last position so the first physics step measures travel from the entry point.
        lastPosition = targetTransform.position;
        accumulatedMoveDistance = 0f;
    }

    private void OnTriggerExit2D(Collider2D _other)
    {
        // Only the held collider releases the target; exits of other colliders change nothing.
        if (targetCollider != _other)
            return;

        targetCollider = null;
        targetModuleHost = null;
        targetContactKey = string.Empty;
        targetTransform = null;
        if (resetOnExit)
            accumulatedMoveDistance = 0f;
    }

    private void FixedUpdate()
    {
        if (targetModuleHost == null || targetTransform == null)
            return;

        var _currentPosition = (Vector2)targetTransform.position;
        var _distance = Vector2.Distance(lastPosition, _currentPosition);
        // Updated before the early returns so each step measures only its own movement.
        lastPosition = _currentPosition;
        if (_distance <= 0f)
            return;

        accumulatedMoveDistance += _distance;
        // A threshold of zero or less keeps accumulating but never pulses.
        if (requiredMoveDistance <= 0f)
            return;
        if (accumulatedMoveDistance < requiredMoveDistance)
            return;
        if (Time.time < lastPulseTime + cooldown)
            return;

        SendPulse_Func();
        lastPulseTime = Time.time;
        if (resetDistanceOnPulse)
        {
            accumulatedMoveDistance = 0f;
            return;
        }

        // Keeps the excess: with a required distance of 0.2 and 0.5 accumulated, 0.3 remains, so a
        // little more movement after the cooldown pulses again.
        accumulatedMoveDistance = Mathf.Max(0f, accumulatedMoveDistance - requiredMoveDistance);
    }
    #endregion

    #region Logic
    private bool TryCatchTarget_Func(Collider2D _other, out IModuleHost _iModuleHost, out string _contactKey)
    {
        _iModuleHost = null;
        _contactKey = string.Empty;
        if (!TryResolveTarget_Func(_other, out _iModuleHost, out _contactKey))
            return false;
        // Compares the resolved host with the configured prop by reference; an empty key filter
        // accepts any contact key.
        if (targetPropClass != null && _iModuleHost != targetPropClass)
            return false;
        if (!string.IsNullOrEmpty(targetPropKey) && _contactKey != targetPropKey)
            return false;

        return true;
    }

    private bool TryResolveTarget_Func(Collider2D _other, out IModuleHost _iModuleHost, out string _contactKey)
    {
        if (PropKeySender_Script.TryResolve_Func(_other, out _iModuleHost, out _contactKey, true))
            return true;
        // Fallback used only for SelfKey with a target prop set: it takes the nearest IModuleHost
        // on the collider or its parents, keyed by that host's own key.
        if (triggerType == PropTrigger_Script.TriggerType.SelfKey && targetPropClass != null && _other != null)
        {
            _iModuleHost = _other.GetComponentInParent<IModuleHost>();
            _contactKey = _iModuleHost != null ? _iModuleHost.GetKey : string.Empty;
            return _iModuleHost != null;
        }

        return false;
    }

    private void SendPulse_Func()
    {
        if (iModuleHost == null || targetModuleHost == null)
            return;

        // SelfKey sends this component's own key; other trigger types forward the contact key of
        // the held target.
        var _triggerKey = triggerType == PropTrigger_Script.TriggerType.SelfKey ? GetTriggerKey : targetContactKey;
        if (sendType == PropTrigger_Script.SendType.SendingSelf)
        {
            iModuleHost.OnTriggerEnter_Func(targetModuleHost, _triggerKey);
            return;
        }
        // Any other send type sends nothing.
        if (sendType == PropTrigger_Script.SendType.SendingOther)
        {
            targetModuleHost.OnTriggerEnter_Func(iModuleHost, _triggerKey);
        }
    }
    #endregion
}
