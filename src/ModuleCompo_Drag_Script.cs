/*
 * Moves a Rigidbody2D prop after the pointer during a drag, and can optionally keep it out of
 * blocking colliders. On DragBegin it clears the release-velocity candidate, may snap the grip
 * point onto the cursor, and records a last safe position. Each Dargging call does the following:
 * resolve options from global define data or from the serialized fields, move the body by position
 * or by velocity, clamp that motion with collider casts and overlap push-out, and store a release
 * velocity that TryConsumeDragReleaseVelocityCandidate_Func hands out once. The collision helpers
 * share static scratch arrays across all instances, and a per-instance last safe position that
 * rollback restores when a real overlap remains.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

using Evmeno.DynamicData;
using VirtuosoChallenge;

[AddComponentMenu("빨간공/액션모듈/드래그")]
public class ModuleCompo_Drag_Script : ActionModule_Script
{
    /// <summary>
    /// Global reads drag options from the database prop define data when that chain is available.
    /// Override, or Global with missing data, uses this component's serialized fields.
    /// </summary>
    public enum DragControlMode
    {
        Global = 0,
        Override = 10
    }

    public const string Str = "드래그";

    /// <summary>
    /// Fixed buffer size for non-allocating casts. When more colliders are hit, only the first 8
    /// returned are examined.
    /// </summary>
    private const int CollisionClampCastHitCapacity = 8;
    private const int CollisionClampOverlapCapacity = 8;
    /// <summary>
    /// Limit on push-out steps in one overlap resolve.
    /// </summary>
    private const int CollisionClampResolveMaxIteration = 3;
    /// <summary>
    /// Distances and penetrations at or below this value are treated as zero.
    /// </summary>
    private const float CollisionClampMinDistance = 0.0001f;
    /// <summary>
    /// Cap on the total push-out distance in one resolve, summed over all its iterations.
    /// </summary>
    private const float CollisionClampResolveMaxDistance = 1f;
    /// <summary>
    /// Squared speed threshold, so any speed of 0.01 or less is too small to become a release
    /// velocity.
    /// </summary>
    private const float DragReleaseVelocityCandidateMinSqrMagnitude = 0.0001f;
    /// <summary>
    /// A stored release velocity older than this many seconds is discarded.
    /// </summary>
    private const float DragReleaseVelocityCandidateKeepSeconds = 0.15f;

    /// <summary>
    /// Many paths check this for null. It holds the body whose position and velocity the drag
    /// drives.
    /// </summary>
    [SerializeField] Rigidbody2D rigid;

    /// <summary>
    /// Per-axis velocity limit. Because x and y are clamped separately, a diagonal speed can reach
    /// maxPower times √2.
    /// </summary>
    [SerializeField] float maxPower = 15;
    /// <summary>
    /// Converts a position gap into a velocity. For example, a 0.5 gap times 15 gives 7.5.
    /// </summary>
    [SerializeField] float multiplePower = 15;
    [SerializeField] bool useMouseOffset = true;
    /// <summary>
    /// Only applies when useMouseOffset is false. On DragBegin the grip is then snapped exactly
    /// onto the cursor.
    /// </summary>
    [SerializeField] bool alignPivotToCursorOnBegin = true;
    /// <summary>
    /// Fraction of the grip-to-cursor gap targeted each call in grip-follow mode.
    /// </summary>
    [SerializeField, Range(0f, 1f)] float pivotAttachLerp = 0.3f;
    [SerializeField] ModuleCompo_Drag_Script.DragControlMode dragControlMode;
    [SerializeField] bool dragCollisionClamp = true;
    /// <summary>
    /// Gap kept between the dragged collider and a blocker when clamping or pushing out.
    /// </summary>
    [SerializeField] float dragCollisionClampSkin = 0.02f;
    /// <summary>
    /// When null, the drag code uses this object's transform as the grip. TryGetDragPivot_Func
    /// reports false instead.
    /// </summary>
    [SerializeField] Transform dragPivotTrf;

    /// <summary>
    /// Last position with no real blocker overlap. Rollback restores it.
    /// </summary>
    bool hasDragCollisionClampLastSafePosition;
    Vector2 dragCollisionClampLastSafePosition;
    /// <summary>
    /// Candidate release velocity and the Time.time at which it was stored.
    /// </summary>
    bool hasDragReleaseVelocityCandidate;
    Vector2 dragReleaseVelocityCandidate;
    float dragReleaseVelocityCandidateTime;

    public override PropComponentType GetComponentType
    {
        get
        {
            return PropComponentType.MouseDrag;
        }
    }

    public override string GetCatchName
    {
        get
        {
            return Str;
        }
    }

    /// <summary>
    /// Returns only the explicitly assigned pivot. It does not fall back to the transform.
    /// </summary>
    public bool TryGetDragPivot_Func(out Transform _dragPivotTrf)
    {
        _dragPivotTrf = dragPivotTrf;
        return _dragPivotTrf != null;
    }

    /// <summary>
    /// 드래그 릴리즈 시 마지막 유효 드래그 이동 방향/속도(world)를 1회 소비합니다.
    /// 유효 후보는 진입 드래그 frame부터 유지하며, 너무 오래되면 폐기합니다.
    /// </summary>
    public bool TryConsumeDragReleaseVelocityCandidate_Func(out Vector2 _releaseVelocity)
    {
        // The out value is assigned before the checks. With no candidate it is zero; with an
        // expired candidate the method returns false while the out value still holds the stale
        // vector.
        _releaseVelocity = dragReleaseVelocityCandidate;
        if (!hasDragReleaseVelocityCandidate) return false;
        // For example, a candidate stored at 2.00 s and consumed at 2.20 s is 0.20 s old, which
        // exceeds 0.15, so it is cleared and false is returned.
        if (Time.time - dragReleaseVelocityCandidateTime > DragReleaseVelocityCandidateKeepSeconds)
        {
            ClearDragReleaseVelocityCandidate_Func();
            return false;
        }
        // Clearing on success makes the candidate one-shot. A second consume without a new Set
        // returns false.
        ClearDragReleaseVelocityCandidate_Func();
        return true;
    }

    /// <summary>
    /// 그립 월드 좌표가 커서 월드 좌표로 오도록 즉시 이동합니다.
    /// </summary>
    public static void AttachGripToCursorImmediate_Func(Rigidbody2D _rigid, Vector2 _gripWorld, Vector2 _cursorWorld, bool _isClearVelocity = true)
    {
        if (_rigid == null) return;
        // The body is translated by the cursor-minus-grip gap, so a grip point that moves with the
        // body lands on the cursor. The move ignores rotation and collision.
        Vector2 offset = _cursorWorld - _gripWorld;
        _rigid.position = _rigid.position + offset;
        // Clearing velocity stops motion from before the snap from carrying on after it.
        if (_isClearVelocity)
        {
            _rigid.linearVelocity = Vector2.zero;
            _rigid.angularVelocity = 0f;
        }
    }

    /// <summary>
    /// 그립 월드 좌표가 커서 월드 좌표로 오게 목표점을 만들고, 즉시가 아닌 속도로 보정합니다.
    /// </summary>
    public static void ApplyGripFollowVelocity_Func(Rigidbody2D _rigid, Vector2 _gripWorld, Vector2 _cursorWorld, float _attachLerp, float _multiplePower, float _maxPower)
    {
        if (_rigid == null) return;

        Vector2 current = _rigid.position;
        // Example: body at (0,0), grip (1,0), cursor (3,0). The target (2,0) is lerped by 0.3 to
        // (0.6,0). Times 15 that gives (9,0), which is under maxPower 15. A gap of 10 would give
        // 45, clamped to 15.
        Vector2 target = current + (_cursorWorld - _gripWorld);
        target = Vector2.Lerp(current, target, _attachLerp);

        // The lerped gap is scaled directly into a velocity with no deltaTime, so the speed
        // depends on the gap size, not on frame time.
        Vector2 moveDir = (target - current) * _multiplePower;
        moveDir.x = Mathf.Clamp(moveDir.x, -_maxPower, _maxPower);
        moveDir.y = Mathf.Clamp(moveDir.y, -_maxPower, _maxPower);
        _rigid.linearVelocity = moveDir;
    }

    /// <summary>
    /// 바운드의 최하단(Y=min) 중앙점 월드 좌표를 반환합니다.
    /// </summary>
    public static Vector2 GetBoundsBottomCenter_Func(Bounds _bounds)
    {
        // Example: center (2,3) and min.y 1 give (2,1).
        return new Vector2(_bounds.center.x, _bounds.min.y);
    }

    /// <summary>
    /// Walks the manager singleton, then its define data, then the prop data, and returns false at
    /// the first null link.
    /// </summary>
    bool TryGetPropDefineData_Func(out PropDefineDataGroup _propDefineData)
    {
        _propDefineData = null;

        DataBase_Manager dataBaseManager = DataBase_Manager.Instance;
        if (dataBaseManager == null) return false;

        var defineData = dataBaseManager.GetDefine;
        if (defineData == null) return false;

        _propDefineData = defineData.GetPropData;
        return _propDefineData != null;
    }

    void GetDragOption_Func(
        out bool _useMouseOffset,
        out bool _alignPivotToCursorOnBegin,
        out float _pivotAttachLerp,
        out float _multiplePower,
        out float _maxPower,
        out bool _isCollisionClamp,
        out float _collisionClampSkin)
    {
        // Global mode falls back to the serialized fields whenever the define-data chain is
        // incomplete.
        if (dragControlMode == DragControlMode.Global && TryGetPropDefineData_Func(out var propDefineData))
        {
            _useMouseOffset = propDefineData.IsDragUseMouseOffset;
            _alignPivotToCursorOnBegin = propDefineData.IsDragAlignPivotToCursorOnBegin;
            _pivotAttachLerp = propDefineData.GetDragPivotAttachLerp;
            _multiplePower = propDefineData.GetDragMultiplePower;
            _maxPower = propDefineData.GetDragMaxPower;
            _isCollisionClamp = propDefineData.IsDragCollisionClamp;
            _collisionClampSkin = propDefineData.GetDragCollisionClampSkin;
            return;
        }

        _useMouseOffset = useMouseOffset;
        _alignPivotToCursorOnBegin = alignPivotToCursorOnBegin;
        _pivotAttachLerp = pivotAttachLerp;
        _multiplePower = multiplePower;
        _maxPower = maxPower;
        _isCollisionClamp = dragCollisionClamp;
        _collisionClampSkin = dragCollisionClampSkin;
    }

    /// <summary>
    /// 드래그 동작 실행
    /// </summary>
    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, DynamicData _dyData = null)
    {
        // Options are resolved again on every call, so changes to define data or fields take
        // effect in the middle of a drag.
        var cameraSystem = CameraSystem_Manager.Instance;
        Vector2 cursorWorldPos = cameraSystem.GetWorldPos_Func(InputSystem_Manager.Instance.GetPointerScreenPos);
        GetDragOption_Func(
            out bool resolvedUseMouseOffset,
            out bool resolvedAlignPivotToCursorOnBegin,
            out float resolvedPivotAttachLerp,
            out float resolvedMultiplePower,
            out float resolvedMaxPower,
            out bool resolvedCollisionClamp,
            out float resolvedCollisionClampSkin);

        if (_actionType == EventDriven.ActionType.DragBegin)
        {
            // Drops any candidate left over from a previous drag before this one starts.
            ClearDragReleaseVelocityCandidate_Func();

            if (!resolvedUseMouseOffset && resolvedAlignPivotToCursorOnBegin)
            {
                // Falls back to the object's transform when no pivot is assigned.
                Transform pivotTrf = dragPivotTrf != null ? dragPivotTrf : transform;
                Vector2 gripWorld = pivotTrf.position;
                AttachGripToCursorImmediate_Func(rigid, gripWorld, cursorWorldPos);
            }

            // Records the safe position only when the body has no real blocker overlap at begin.
            // Otherwise the earlier safe position, if any, stays.
            TryRefreshDragCollisionClampLastSafePosition_Func(resolvedCollisionClamp);
            Vector2 beginPos = rigid != null ? rigid.position : (Vector2)transform.position;
            RedBallPropPhysicsTrace.RecordDrag_Func("Begin", propClass, rigid, cursorWorldPos, beginPos, Vector2.zero, resolvedUseMouseOffset, resolvedMaxPower, resolvedMultiplePower, false);
            return;
        }

        // Only DragBegin and Dargging are handled. Every other action type does nothing.
        if (_actionType != EventDriven.ActionType.Dargging) return;

        // Uses the transform position as the velocity-path origin, not rigid.position.
        Vector2 currentPos = transform.position;

        if (resolvedUseMouseOffset)
        {
            // The desired position is the cursor plus the input system's stored offset, so the
            // grab point keeps its distance from the cursor.
            Vector2 desiredDragPos = cursorWorldPos + InputSystem_Manager.Instance.GetMousePosOffset;
            // Tried first. True means this call already placed the body and zeroed its velocity,
            // so the release velocity is taken from the actual displacement per frame instead.
            if (TryApplyDragTargetPositionByCollision_Func(
                desiredDragPos,
                resolvedCollisionClamp,
                resolvedCollisionClampSkin,
                out Vector2 appliedPos,
                out Vector2 appliedMoveDir))
            {
                Vector2 mouseReleaseVelocity = appliedMoveDir;
                mouseReleaseVelocity.x = Mathf.Clamp(mouseReleaseVelocity.x, -resolvedMaxPower, resolvedMaxPower);
                mouseReleaseVelocity.y = Mathf.Clamp(mouseReleaseVelocity.y, -resolvedMaxPower, resolvedMaxPower);
                SetDragReleaseVelocityCandidate_Func(mouseReleaseVelocity);
                RedBallPropPhysicsTrace.RecordDrag_Func("DraggingMouseOffset", propClass, rigid, cursorWorldPos, appliedPos, appliedMoveDir, resolvedUseMouseOffset, resolvedMaxPower, resolvedMultiplePower, true);
                return;
            }

            // Reached when there was neither an overlap nor a cast hit. Example: desired 0.5 ahead
            // with power 15 gives 7.5, then each axis is clamped to maxPower.
            Vector2 moveDir = (desiredDragPos - currentPos) * resolvedMultiplePower;
            moveDir.x = Mathf.Clamp(moveDir.x, -resolvedMaxPower, resolvedMaxPower);
            moveDir.y = Mathf.Clamp(moveDir.y, -resolvedMaxPower, resolvedMaxPower);
            // Casts over one fixed step and can shorten this velocity before it is applied.
            TryClampDragVelocityByCollision_Func(ref moveDir, resolvedCollisionClamp, resolvedCollisionClampSkin);
            rigid.linearVelocity = moveDir;
            SetDragReleaseVelocityCandidate_Func(moveDir);
            RedBallPropPhysicsTrace.RecordDrag_Func("DraggingMouseOffset", propClass, rigid, cursorWorldPos, desiredDragPos, moveDir, resolvedUseMouseOffset, resolvedMaxPower, resolvedMultiplePower, true);
        }
        else
        {
            Transform pivotTrf = dragPivotTrf != null ? dragPivotTrf : transform;
            Vector2 gripWorld = pivotTrf.position;
            // Sets the follow velocity on the body, which is then read back so the collision clamp
            // can shorten it.
            ApplyGripFollowVelocity_Func(rigid, gripWorld, cursorWorldPos, resolvedPivotAttachLerp, resolvedMultiplePower, resolvedMaxPower);
            Vector2 moveDir = rigid != null ? rigid.linearVelocity : Vector2.zero;
            TryClampDragVelocityByCollision_Func(ref moveDir, resolvedCollisionClamp, resolvedCollisionClampSkin);
            if (rigid != null) rigid.linearVelocity = moveDir;
            SetDragReleaseVelocityCandidate_Func(moveDir);
            // Records the body position, or the cursor position when there is no body.
            RedBallPropPhysicsTrace.RecordDrag_Func("DraggingGripFollow", propClass, rigid, cursorWorldPos, rigid != null ? rigid.position : cursorWorldPos, moveDir, resolvedUseMouseOffset, resolvedMaxPower, resolvedMultiplePower, true);
        }
    }

    void SetDragReleaseVelocityCandidate_Func(Vector2 _releaseVelocity)
    {
        // A near-zero move does not overwrite the last real one. Example: motion (5,0) stored at
        // 1.00 s, then a stop; a release at 1.10 s still gets (5,0), but one at 1.20 s finds
        // nothing.
        if (_releaseVelocity.sqrMagnitude <= DragReleaseVelocityCandidateMinSqrMagnitude)
        {
            // A near-zero move also expires an old candidate here, so it does not linger until
            // consume.
            if (hasDragReleaseVelocityCandidate && Time.time - dragReleaseVelocityCandidateTime > DragReleaseVelocityCandidateKeepSeconds)
            {
                ClearDragReleaseVelocityCandidate_Func();
            }
            return;
        }
        dragReleaseVelocityCandidate = _releaseVelocity;
        dragReleaseVelocityCandidateTime = Time.time;
        hasDragReleaseVelocityCandidate = true;
    }

    void ClearDragReleaseVelocityCandidate_Func()
    {
        dragReleaseVelocityCandidate = Vector2.zero;
        dragReleaseVelocityCandidateTime = 0f;
        hasDragReleaseVelocityCandidate = false;
    }

    /// <summary>
    /// 드래그 중 이번 프레임에 rigid가 이동하려는 방향(running velocity)을
    /// collider cast 기준으로 clamp합니다.
    /// </summary>
    bool TryClampDragVelocityByCollision_Func(ref Vector2 _moveDir, bool _isCollisionClamp, float _collisionClampSkin)
    {
        // Order matters here: record the safe position, push out of any current overlap, roll back
        // if a real overlap remains, then cast-clamp the original velocity.
        if (!_isCollisionClamp) return false;
        if (rigid == null) return false;
        if (propClass == null) return false;

        Collider2D selfCollider = propClass.GetCollision2D;
        if (selfCollider == null) return false;

        Vector2 originalDir = _moveDir;

        // Recording before the push-out keeps the pre-resolve position as the rollback target when
        // that position was overlap-free.
        TryRefreshDragCollisionClampLastSafePosition_Func(true);

        // This can move the body by up to 1 unit and zero its velocity.
        bool hasCurrentOverlap = TryResolveCurrentOverlapByCollision_Func(
            rigid,
            selfCollider,
            _collisionClampSkin,
            out Collider2D currentOverlapCollider,
            out Vector2 currentOverlapResolveDelta);

        // When the rollback fails, because no safe position is stored or the safe spot also
        // overlaps, execution falls through to the cast clamp.
        if (HasDragCollisionBlockerOverlap_Func(rigid, selfCollider))
        {
            if (TryRollbackDragCollisionClampLastSafePosition_Func(selfCollider))
            {
                _moveDir = Vector2.zero;
                return true;
            }
        }
        else
        {
            // After a successful push-out the new overlap-free position becomes the safe position.
            TryRefreshDragCollisionClampLastSafePosition_Func(true);
        }

        // The cast covers the distance the velocity would travel in one fixed step.
        if (!TryClampVelocityByCollision_Func(rigid, selfCollider, originalDir, Time.fixedDeltaTime, _collisionClampSkin, out Vector2 clampedDir, out RaycastHit2D hit))
        {
            // After a push-out with no cast hit, this frame's motion is dropped rather than
            // applied.
            if (hasCurrentOverlap)
            {
                _moveDir = Vector2.zero;
                return true;
            }
            return false;
        }

        _moveDir = clampedDir;
        RedBallPropPhysicsTrace.RecordDragCollisionClamp_Func(propClass, rigid, selfCollider, hit.collider, originalDir, clampedDir, hit.distance, _collisionClampSkin);
        return true;
    }

    /// <summary>
    /// 드래그 월드 목표점을 드래그 대상의 collider cast 기준으로 clamp합니다.
    /// 최종 transform 반영 전 목표점 자체를 제한하여 벽 침투를 사전 차단합니다.
    /// blocker/Ground, visual layer, sortingGroup 우선순위, BlockDrag 정책을 공유합니다.
    /// </summary>
    bool TryApplyDragTargetPositionByCollision_Func(
        Vector2 _desiredPos,
        bool _isCollisionClamp,
        float _collisionClampSkin,
        out Vector2 _appliedPos,
        out Vector2 _appliedMoveDir)
    {
        // Defaults to the current body position. False means the caller should drive the body by
        // velocity instead.
        _appliedPos = rigid != null ? rigid.position : _desiredPos;
        _appliedMoveDir = Vector2.zero;

        if (!_isCollisionClamp) return false;
        if (rigid == null) return false;
        if (propClass == null) return false;

        Collider2D selfCollider = propClass.GetCollision2D;
        if (selfCollider == null) return false;

        TryRefreshDragCollisionClampLastSafePosition_Func(true);

        bool hasCurrentOverlap = TryResolveCurrentOverlapByCollision_Func(
            rigid,
            selfCollider,
            _collisionClampSkin,
            out Collider2D currentOverlapCollider,
            out Vector2 currentOverlapResolveDelta);

        // A real overlap remains after the push-out, so rollback is attempted. True is returned
        // either way, with the body wherever it ended up.
        if (HasDragCollisionBlockerOverlap_Func(rigid, selfCollider))
        {
            TryRollbackDragCollisionClampLastSafePosition_Func(selfCollider);
            _appliedPos = rigid.position;
            return true;
        }

        // Captured after the push-out, so the applied movement is measured from the resolved
        // position only.
        Vector2 beforePos = rigid.position;
        Vector2 clampedPos = _desiredPos;
        // When there is no hit, clampedPos stays equal to the desired position.
        bool hasClampHit = TryClampTargetPositionByCollision_Func(
            rigid,
            selfCollider,
            _desiredPos,
            _collisionClampSkin,
            out clampedPos,
            out RaycastHit2D hit);

        // Neither an overlap nor a blocker in the path, so position control is skipped and the
        // caller uses the velocity path.
        if (!hasCurrentOverlap && !hasClampHit)
        {
            return false;
        }

        // Falls back to the fixed step when deltaTime is zero. Example: 0.1 units over 0.02 s is 5
        // units per second.
        float deltaTime = 0f < Time.deltaTime ? Time.deltaTime : Time.fixedDeltaTime;
        Vector2 desiredMoveDir = deltaTime <= 0f ? Vector2.zero : (_desiredPos - beforePos) / deltaTime;
        Vector2 clampedMoveDir = deltaTime <= 0f ? Vector2.zero : (clampedPos - beforePos) / deltaTime;

        // The body is teleported to the clamped position, or straight to the desired one when only
        // an overlap was resolved.
        rigid.position = clampedPos;
        rigid.linearVelocity = Vector2.zero;

        // Re-checks the body at its new position. It tries one more push-out and rolls back only
        // if a real overlap survives that.
        if (HasDragCollisionBlockerOverlap_Func(rigid, selfCollider))
        {
            TryResolveCurrentOverlapByCollision_Func(
                rigid,
                selfCollider,
                _collisionClampSkin,
                out Collider2D finalOverlapCollider,
                out Vector2 finalOverlapResolveDelta);
            if (HasDragCollisionBlockerOverlap_Func(rigid, selfCollider))
            {
                TryRollbackDragCollisionClampLastSafePosition_Func(selfCollider);
            }
        }

        // Only an overlap-free final position becomes the new safe position.
        if (!HasDragCollisionBlockerOverlap_Func(rigid, selfCollider))
        {
            TryRefreshDragCollisionClampLastSafePosition_Func(true);
        }

        _appliedPos = rigid.position;
        // Derived from the actual displacement, so it reflects push-out and rollback, not only the
        // clamp.
        _appliedMoveDir = deltaTime <= 0f ? Vector2.zero : (_appliedPos - beforePos) / deltaTime;
        if (hasClampHit)
        {
            RedBallPropPhysicsTrace.RecordDragCollisionClamp_Func(propClass, rigid, selfCollider, hit.collider, desiredMoveDir, clampedMoveDir, hit.distance, _collisionClampSkin);
        }
        return true;
    }

    /// <summary>
    /// 목표점 기준 clamp는 Collider2D.Cast를 사용합니다.
    /// </summary>
    static bool TryClampTargetPositionByCollision_Func(Rigidbody2D _rigid, Collider2D _collider, Vector2 _targetPos, float _skin, out Vector2 _clampedPos, out RaycastHit2D _nearestHit)
    {
        // Starts from the unclamped target, so every early false leaves the target as the result.
        _clampedPos = _targetPos;
        _nearestHit = default;

        if (_rigid == null) return false;
        if (_collider == null) return false;
        if (!_collider.enabled) return false;
        if (!_rigid.simulated) return false;

        Vector2 currentPos = _rigid.position;
        Vector2 delta = _targetPos - currentPos;
        float distance = delta.magnitude;
        if (distance <= CollisionClampMinDistance) return false;

        Vector2 moveDirNormalized = delta / distance;
        float skin = Mathf.Max(0f, _skin);
        ContactFilter2D contactFilter = new ContactFilter2D();
        // Uses the physics collision-matrix row for this collider's layer as the cast layer mask,
        // with triggers excluded.
        contactFilter.SetLayerMask(Physics2D.GetLayerCollisionMask(_collider.gameObject.layer));
        contactFilter.useTriggers = false;

        // The cast extends one skin beyond the target so that a blocker just past it still stops
        // the move short.
        int hitCount = _collider.Cast(moveDirNormalized, contactFilter, collisionClampHitArr, distance + skin);
        if (hitCount <= 0) return false;

        float nearestDistance = float.MaxValue;
        for (int i = 0; i < hitCount; i++)
        {
            RaycastHit2D hit = collisionClampHitArr[i];
            Collider2D hitCollider = hit.collider;
            if (!IsValidDragCollisionBlockerHit_Func(_rigid, _collider, hitCollider)) continue;

            float hitDistance = hit.distance;
            // A hit at about zero distance only blocks when it faces the movement direction, so a
            // touching body can still slide or move away.
            if (hitDistance <= CollisionClampMinDistance)
            {
                if (!IsZeroDistanceHitBlockingMove_Func(moveDirNormalized, _collider, hit)) continue;
                hitDistance = 0f;
            }

            if (hitDistance < nearestDistance)
            {
                nearestDistance = hitDistance;
                _nearestHit = hit;
            }
        }

        if (nearestDistance == float.MaxValue) return false;

        // Example: distance 1, skin 0.02, nearest hit at 0.5 gives an allowed distance of 0.48. A
        // hit at 0.01 gives 0, so the body stays where it is.
        float allowedDistance = Mathf.Max(0f, nearestDistance - skin);
        // A target closer than the allowed distance needs no clamp.
        if (distance <= allowedDistance) return false;

        _clampedPos = currentPos + (moveDirNormalized * allowedDistance);
        return true;
    }

    static bool TryResolveCurrentOverlapByCollision_Func(Rigidbody2D _rigid, Collider2D _collider, float _skin, out Collider2D _overlapCollider, out Vector2 _resolveDelta)
    {
        _overlapCollider = null;
        _resolveDelta = Vector2.zero;

        if (_rigid == null) return false;
        if (_collider == null) return false;
        if (!_collider.enabled) return false;
        if (!_rigid.simulated) return false;

        float totalResolveDistance = 0f;
        // Each iteration pushes out of the currently deepest overlap. The loop stops when nothing
        // is left, the push is negligible, or the 1-unit budget is used up.
        for (int iteration = 0; iteration < CollisionClampResolveMaxIteration; iteration++)
        {
            if (!TryGetDeepestOverlapResolveData_Func(_rigid, _collider, _skin, out Collider2D currentOverlapCollider, out Vector2 currentResolveDelta))
            {
                break;
            }
            if (currentResolveDelta.sqrMagnitude <= 0f) break;

            float resolveDistance = currentResolveDelta.magnitude;
            if (resolveDistance <= CollisionClampMinDistance) break;

            float remainingDistance = CollisionClampResolveMaxDistance - totalResolveDistance;
            if (remainingDistance <= CollisionClampMinDistance) break;

            // Example: pushes of 0.6 and then 0.6 again. The second is trimmed to 0.4, and the
            // next iteration stops because no budget remains.
            if (remainingDistance < resolveDistance)
            {
                currentResolveDelta = currentResolveDelta.normalized * remainingDistance;
            }

            _rigid.position = _rigid.position + currentResolveDelta;
            _rigid.linearVelocity = Vector2.zero;
            totalResolveDistance += currentResolveDelta.magnitude;

            _overlapCollider = currentOverlapCollider;
            _resolveDelta += currentResolveDelta;
        }

        // True when at least one push was applied. The out collider is the last one pushed away
        // from.
        return _overlapCollider != null;
    }

    static bool TryGetDeepestOverlapResolveData_Func(Rigidbody2D _rigid, Collider2D _collider, float _skin, out Collider2D _overlapCollider, out Vector2 _resolveDelta)
    {
        _overlapCollider = null;
        _resolveDelta = Vector2.zero;

        if (_rigid == null) return false;
        if (_collider == null) return false;
        if (!_collider.enabled) return false;
        if (!_rigid.simulated) return false;

        ContactFilter2D contactFilter = new ContactFilter2D();
        contactFilter.SetLayerMask(Physics2D.GetLayerCollisionMask(_collider.gameObject.layer));
        contactFilter.useTriggers = false;

        // Shares the static overlap buffer, so its contents are overwritten by the next Overlap
        // call made anywhere in this class.
        int overlapCnt = _collider.Overlap(contactFilter, collisionClampOverlapArr);
        if (overlapCnt <= 0) return false;

        // At least 0.0001, so every push-out leaves a small positive gap.
        float resolveSkin = Mathf.Max(CollisionClampMinDistance, _skin);
        float maxResolveDistance = 0f;
        for (int i = 0; i < overlapCnt; i++)
        {
            Collider2D overlapCollider = collisionClampOverlapArr[i];
            if (!IsValidDragCollisionBlockerHit_Func(_rigid, _collider, overlapCollider)) continue;

            ColliderDistance2D colliderDistance = _collider.Distance(overlapCollider);
            if (!colliderDistance.isOverlapped) continue;
            // Penetrations of 0.0001 or less are ignored.
            if (colliderDistance.distance >= -CollisionClampMinDistance) continue;

            Vector2 resolveDelta;
            Vector2 pushDir = colliderDistance.normal;
            // When the normal is degenerate, the push goes away from the other collider's bounds
            // center by only the skin, or straight up if the centers coincide.
            if (pushDir.sqrMagnitude <= 1e-6f)
            {
                Vector2 centerDir = (Vector2)(_collider.bounds.center - overlapCollider.bounds.center);
                pushDir = centerDir.sqrMagnitude <= 1e-6f ? Vector2.up : centerDir.normalized;
                resolveDelta = pushDir * resolveSkin;
            }
            else
            {
                // The distance is negative while overlapping, so the push length is the
                // penetration plus the skin. Example: depth 0.1 and skin 0.02 give 0.12.
                resolveDelta = pushDir * (colliderDistance.distance - resolveSkin);
            }

            float resolveDistance = resolveDelta.magnitude;
            // Keeps only the largest push.
            if (resolveDistance <= maxResolveDistance) continue;

            maxResolveDistance = resolveDistance;
            _overlapCollider = overlapCollider;
            _resolveDelta = resolveDelta;
        }

        if (_overlapCollider == null) return false;
        return _resolveDelta.sqrMagnitude > 0f;
    }

    static bool TryClampVelocityByCollision_Func(Rigidbody2D _rigid, Collider2D _collider, Vector2 _velocity, float _deltaTime, float _skin, out Vector2 _clampedVelocity, out RaycastHit2D _nearestHit)
    {
        _clampedVelocity = _velocity;
        _nearestHit = default;

        if (_rigid == null) return false;
        if (_collider == null) return false;
        if (!_collider.enabled) return false;
        if (!_rigid.simulated) return false;
        if (_velocity.sqrMagnitude <= 0f) return false;

        // A zero or negative step falls back to the fixed step, and no clamp is done if both are
        // non-positive.
        float sampleDeltaTime = 0f < _deltaTime ? _deltaTime : Time.fixedDeltaTime;
        if (sampleDeltaTime <= 0f) return false;

        // Example: velocity (10,0) over 0.02 s moves 0.2. With a hit at 0.1 and skin 0.02 the
        // allowed distance is 0.08, so the clamped velocity is 0.08/0.02 = 4 along the same
        // direction.
        Vector2 sampleMove = _velocity * sampleDeltaTime;
        float sampleDistance = sampleMove.magnitude;
        if (sampleDistance <= CollisionClampMinDistance) return false;

        Vector2 sampleDirNormalized = sampleMove / sampleDistance;
        float skin = Mathf.Max(0f, _skin);
        ContactFilter2D contactFilter = new ContactFilter2D();
        contactFilter.SetLayerMask(Physics2D.GetLayerCollisionMask(_collider.gameObject.layer));
        contactFilter.useTriggers = false;

        int hitCount = _collider.Cast(sampleDirNormalized, contactFilter, collisionClampHitArr, sampleDistance + skin);
        if (hitCount <= 0) return false;

        float nearestDistance = float.MaxValue;
        for (int i = 0; i < hitCount; i++)
        {
            RaycastHit2D hit = collisionClampHitArr[i];
            Collider2D hitCollider = hit.collider;
            if (!IsValidDragCollisionBlockerHit_Func(_rigid, _collider, hitCollider)) continue;

            float hitDistance = hit.distance;
            if (hitDistance <= CollisionClampMinDistance)
            {
                if (!IsZeroDistanceHitBlockingMove_Func(sampleDirNormalized, _collider, hit)) continue;
                hitDistance = 0f;
            }

            if (hitDistance < nearestDistance)
            {
                nearestDistance = hitDistance;
                _nearestHit = hit;
            }
        }

        if (nearestDistance == float.MaxValue) return false;

        float allowedDistance = Mathf.Max(0f, nearestDistance - skin);
        if (sampleDistance <= allowedDistance) return false;

        float clampedDistance = allowedDistance;
        _clampedVelocity = sampleDirNormalized * (clampedDistance / sampleDeltaTime);
        // Reports true only when the result is actually slower than the input.
        return _clampedVelocity.sqrMagnitude < _velocity.sqrMagnitude;
    }

    /// <summary>
    /// 드래그 실제 Blocker overlap이 없을 때만 마지막 안전 위치를 갱신합니다.
    /// </summary>
    bool TryRefreshDragCollisionClampLastSafePosition_Func(bool _isCollisionClamp)
    {
        if (!_isCollisionClamp) return false;
        if (rigid == null) return false;
        if (propClass == null) return false;

        Collider2D selfCollider = propClass.GetCollision2D;
        if (selfCollider == null) return false;
        // Any real blocker overlap leaves the previous safe position unchanged.
        if (HasDragCollisionBlockerOverlap_Func(rigid, selfCollider)) return false;

        dragCollisionClampLastSafePosition = rigid.position;
        hasDragCollisionClampLastSafePosition = true;
        return true;
    }

    /// <summary>
    /// 방금 들어가버린 실제 overlap을 되돌립니다.
    /// 내부 cast 보정이 실패했을 때 최후 안전장치로만 사용합니다.
    /// </summary>
    bool TryRollbackDragCollisionClampLastSafePosition_Func(Collider2D _collider)
    {
        if (!hasDragCollisionClampLastSafePosition) return false;
        if (rigid == null) return false;
        if (_collider == null) return false;

        Vector2 currentPos = rigid.position;
        rigid.position = dragCollisionClampLastSafePosition;
        rigid.linearVelocity = Vector2.zero;

        // When the safe spot is now blocked too, the body returns to where it was and the safe
        // position is forgotten. Later rollbacks then fail until a refresh succeeds.
        if (HasDragCollisionBlockerOverlap_Func(rigid, _collider))
        {
            rigid.position = currentPos;
            hasDragCollisionClampLastSafePosition = false;
            return false;
        }

        return true;
    }

    /// <summary>
    /// 드래그 대상이 실제로 blocker collider와 겹친 상태인지 검사합니다.
    /// cast clamp의 조기 즉시 반환 단서가 아니라 최종 rollback 판단에 사용합니다.
    /// </summary>
    static bool HasDragCollisionBlockerOverlap_Func(Rigidbody2D _rigid, Collider2D _collider)
    {
        if (_rigid == null) return false;
        if (_collider == null) return false;
        if (!_collider.enabled) return false;
        if (!_rigid.simulated) return false;

        ContactFilter2D contactFilter = new ContactFilter2D();
        contactFilter.SetLayerMask(Physics2D.GetLayerCollisionMask(_collider.gameObject.layer));
        contactFilter.useTriggers = false;

        // Reuses the shared overlap buffer and returns at the first collider that passes the
        // deep-overlap test.
        int overlapCnt = _collider.Overlap(contactFilter, collisionClampOverlapArr);
        for (int i = 0; i < overlapCnt; i++)
        {
            Collider2D overlapCollider = collisionClampOverlapArr[i];
            if (!IsActualDragCollisionBlockerOverlap_Func(_rigid, _collider, overlapCollider)) continue;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 드래그 대상이 blocker collider와 최소 임계 이상 깊이 겹친 상태일 때만 true를 반환합니다.
    /// </summary>
    static bool IsActualDragCollisionBlockerOverlap_Func(Rigidbody2D _rigid, Collider2D _selfCollider, Collider2D _hitCollider)
    {
        if (!IsValidDragCollisionBlockerHit_Func(_rigid, _selfCollider, _hitCollider)) return false;

        ColliderDistance2D colliderDistance = _selfCollider.Distance(_hitCollider);
        if (!colliderDistance.isOverlapped) return false;
        // Merely touching, or penetrating 0.0001 or less, does not count as an overlap.
        if (colliderDistance.distance >= -CollisionClampMinDistance) return false;
        return true;
    }

    /// <summary>
    /// 드래그 blocker/Ground cast/overlap 공통 체크입니다.
    /// </summary>
    static bool IsValidDragCollisionBlockerHit_Func(Rigidbody2D _rigid, Collider2D _selfCollider, Collider2D _hitCollider)
    {
        // Excludes the collider itself, triggers, colliders on the same body, and anything under
        // the body's transform.
        if (_hitCollider == null) return false;
        if (_hitCollider == _selfCollider) return false;
        if (_hitCollider.isTrigger) return false;
        if (_hitCollider.attachedRigidbody == _rigid) return false;
        if (_rigid != null && _hitCollider.transform != null && _hitCollider.transform.IsChildOf(_rigid.transform)) return false;

        return IsDragCollisionBlocker_Func(_hitCollider);
    }

    /// <summary>
    /// 거리 0 근처의 드래그 cast 히트가 진행 방향을 막는지 판단합니다.
    /// dead-zone overlap 검사(IsActualDragCollisionBlockerOverlap_Func)는 이 함수를 사용하지 않습니다.
    /// </summary>
    static bool IsZeroDistanceHitBlockingMove_Func(Vector2 _moveDir, Collider2D _selfCollider, RaycastHit2D _hit)
    {
        Collider2D hitCollider = _hit.collider;
        if (_selfCollider != null && hitCollider != null)
        {
            // Checked first: a near-zero hit blocks only when the move points toward the other
            // collider's bounds center. Example: moving (1,0) with the other center to the left
            // gives a negative dot product, so the hit is ignored.
            Vector2 hitCenterDelta = (Vector2)(hitCollider.bounds.center - _selfCollider.bounds.center);
            if (hitCenterDelta.sqrMagnitude > 1e-6f)
            {
                return Vector2.Dot(_moveDir, hitCenterDelta.normalized) > 0f;
            }
        }

        Vector2 normal = _hit.normal;
        // With no usable center direction, the hit normal decides. A missing normal counts as
        // blocking, and a move against the normal is blocked.
        if (normal.sqrMagnitude <= 1e-6f) return true;
        return Vector2.Dot(_moveDir, normal) < 0f;
    }

    /// <summary>
    /// 드래그를 막아야 하는 blocker인지 판단합니다.
    /// Ground 레이어, TopMost 영역의 sorting order, Character_Script.IsBlockDrag를 기준으로 합니다.
    /// </summary>
    static bool IsDragCollisionBlocker_Func(Collider2D _hitCollider)
    {
        if (_hitCollider == null) return false;
        if (_hitCollider.isTrigger) return false;

        // Checks run in order: Ground layer, then a StageObjectLayerOrder_Script, then the
        // SortingGroup order, then the Renderer order, then the character flag.
        if (_hitCollider.gameObject.layer == GetDragBlockerGroundLayer_Func()) return true;

        StageObjectLayerOrder_Script stageObjectLayerOrder = _hitCollider.GetComponentInParent<StageObjectLayerOrder_Script>();
        // When this component is found, its TopMost flag alone decides the result, even when
        // false, and the later checks are skipped.
        if (stageObjectLayerOrder != null)
        {
            return stageObjectLayerOrder.IsTopMostArea;
        }

        SortingGroup sortingGroup = _hitCollider.GetComponentInParent<SortingGroup>();
        if (sortingGroup != null && StageLayerOrderDataGroup.Instance.IsInArea_Func(StageLayerOrderAreaType.TopMost, sortingGroup.sortingOrder))
        {
            return true;
        }

        Renderer renderer = _hitCollider.GetComponentInParent<Renderer>();
        if (renderer != null && StageLayerOrderDataGroup.Instance.IsInArea_Func(StageLayerOrderAreaType.TopMost, renderer.sortingOrder))
        {
            return true;
        }

        Character_Script characterComponent = _hitCollider.GetComponentInParent<Character_Script>();
        if (characterComponent != null && characterComponent.IsBlockDrag)
        {
            return true;
        }

        return false;
    }

    static int GetDragBlockerGroundLayer_Func()
    {
        // The lookup is cached after the first success. If no "Ground" layer exists, NameToLayer
        // returns -1, so the lookup repeats on every call and never matches.
        if (dragBlockerGroundLayer < 0)
        {
            dragBlockerGroundLayer = LayerMask.NameToLayer("Ground");
        }
        return dragBlockerGroundLayer;
    }

    /// <summary>
    /// Static state shared by every instance. The hit and overlap buffers are overwritten by each
    /// cast or overlap call.
    /// </summary>
    static int dragBlockerGroundLayer = -1;
    static readonly RaycastHit2D[] collisionClampHitArr = new RaycastHit2D[CollisionClampCastHitCapacity];
    static readonly Collider2D[] collisionClampOverlapArr = new Collider2D[CollisionClampOverlapCapacity];
}
