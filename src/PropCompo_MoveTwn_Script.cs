/*
 * Moves a transform with a DOTween tween, or instantly when duration is not positive. The target
 * is a target transform's position, a fixed position, or the current position plus an offset, in
 * world or local space. The transform moved is moveTrf, or the character's target prop when
 * targetType is CharTargetProp. Only one tween runs at a time: currentTween blocks new moves while
 * active and is cleared on completion, by OnStopAction_Func, and by a non-init Deactivate_Func.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class PropCompo_MoveTwn_Script : ActionModule_Script, ActionModule_Stop_Script.IStopableAction
{
    public const string Str = "이동 Twn";

    #region Variable

    [SerializeField] private Transform moveTrf;

    [SerializeField] private ActionModule_GobjSetActiveControl_Script.TargetType targetType = ActionModule_GobjSetActiveControl_Script.TargetType.Manual;

    [SerializeField] private Character_Script targetCharClass;

    [SerializeField] private Space space = Space.World;

    [SerializeField] private MoveType moveType = 0;

    [SerializeField] private Transform targetTransform;

    [SerializeField] private Vector3 targetPosition;

    [SerializeField] private Vector3 moveOffset;

    [SerializeField] private float duration = 1f;

    [SerializeField] private Ease easeType = Ease.Linear;

    [SerializeField] private bool allowOnce;

    [SerializeField] private bool isLoop;

    [SerializeField] private int loopCount = -1;

    [SerializeField] private LoopType loopType;

    [SerializeField] private UnityEvent onComplete;

    private Tween currentTween;

    public override PropComponentType GetComponentType => PropComponentType.MoveTween;

    public override string GetCatchName => Str;

    #endregion Variable
    public override void Activate_Func()
    {
        base.Activate_Func();
        currentTween = null;
    }
    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        Transform _moveTrf = moveTrf;

        if (targetType == ActionModule_GobjSetActiveControl_Script.TargetType.CharTargetProp)
        {
            _moveTrf = targetCharClass.GetTargetProp.transform;
        }

        // A trigger that arrives while a tween is running is dropped, not queued.
        if (currentTween != null && currentTween.IsActive())
        {
            return;
        }

        // The target is fixed once, at trigger time: ToTransform does not follow a target that
        // moves later. ByOffset counts from the position at the trigger, so repeated triggers keep
        // stepping by the offset.
        Vector3 _targetPos = GetTargetPosition_Func();

        // With a duration of 0 or less, no tween is created; the position is set directly.
        if (0f < duration)
        {
            if (space == Space.World)
            {
                currentTween = _moveTrf.DOMove(_targetPos, duration);
            }
            else
            {
                currentTween = _moveTrf.DOLocalMove(_targetPos, duration);
            }

            currentTween.SetEase(easeType);

            if (isLoop == true)
            {
                // In DOTween, a loop count of -1 means endless loops. Such a tween never
                // completes, so it blocks later triggers until it is stopped.
                currentTween.SetLoops(loopCount, loopType);
            }
        }
        else
        {
            if (space == Space.World)
            {
                _moveTrf.position = _targetPos;
            }
            else
            {
                _moveTrf.localPosition = _targetPos;
            }
        }

        // For a move that ends at the target, this re-applies the exact target on completion, in
        // case easing leaves the transform short. It then clears currentTween so the next trigger
        // can start a new move.
        currentTween?.OnComplete(() =>
        {
            if (isLoop == false || loopType == LoopType.Restart)
            {
                if (space == Space.World)
                {
                    _moveTrf.position = _targetPos;
                }
                else
                {
                    _moveTrf.localPosition = _targetPos;
                }
            }

            // The tween is killed inside its own completion callback, and the field is cleared so
            // the active check above lets the next move through.
            currentTween.Kill();

            currentTween = null;

            onComplete?.Invoke();
        });
    }

    public void OnStopAction_Func()
    {
        // Kill does not run the completion callback, so a stopped move neither snaps to the target
        // nor raises onComplete.
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
            currentTween = null;
        }
    }

    public override void Deactivate_Func(bool _isInit = false)
    {
        // Deactivation during initialization leaves any tween alone; other deactivations stop it
        // first.
        if (_isInit == false)
        {
            OnStopAction_Func();
        }

        base.Deactivate_Func(_isInit);
    }

    public enum MoveType
    {
        ToTransform = 0,
        ToPosition = 1,
        ByOffset = 2
    }

    private Vector3 GetTargetPosition_Func()
    {
        Transform _moveTrf = moveTrf;

        if (targetType == ActionModule_GobjSetActiveControl_Script.TargetType.CharTargetProp)
        {
            _moveTrf = targetCharClass.GetTargetProp.transform;
        }

        // The current position is read in the same space the move uses.
        Vector3 _currentPos = (space == Space.World) ? _moveTrf.position : _moveTrf.localPosition;

        switch (moveType)
        {
            case MoveType.ToTransform:
                // With no target transform, the current position is returned, so the move goes
                // nowhere.
                if (targetTransform == null)
                {
                    return _currentPos;
                }
                // In local space, the target's localPosition is relative to its own parent, not to
                // the moved transform's parent.
                return (space == Space.World) ? targetTransform.position : targetTransform.localPosition;

            case MoveType.ToPosition:
                return targetPosition;

            case MoveType.ByOffset:
                return _currentPos + moveOffset;
        }

        // This is reached only for a moveType outside the enum, and it returns the current
        // position.
        return _currentPos;
    }
}
