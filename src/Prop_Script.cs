/*
 * Turns input callbacks, triggers, collisions, animation-done signals and dynamic-data messages
 * into ActionType values, which a HostModuleRouter sends to the module containers registered in
 * Init_Func. Around that dispatch, OnAction_Func handles drag physics: it tracks drag and contact
 * state, runs a coroutine that torques the body upright, clamps angular velocity in FixedUpdate
 * and LateUpdate, and scales or caps velocity on release. The physics tuning comes from the
 * DataBase_Manager prop definition. It also writes interaction and stage-specific event logs,
 * whose flags and counters Activate_Func resets. Init_Func must run first and ends by hiding the
 * object, so Activate_Func is what brings it into play.
 */
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using Evmeno.InputSystem;
using Evmeno.Observer;
using EventDriven;
using Sirenix.OdinInspector;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using VirtuosoChallenge;

/// <summary>
/// 프로젝트 물리와 인풋을 담당하는 프로퍼티
/// </summary>
[AddComponentMenu("빨간공/프랍")]
public class Prop_Script : SerializedMonoBehaviour, IEventDriven, InputController_Script.IInputModel, ICatch_C, IModuleComponent, IModuleHost, IDynamicValue, IReceiveDyData
{
    /// <summary>
    /// Per-prop switch for shared rules. For auto stand-up, TryAutoStandUp_Func only proceeds when
    /// the field is Global; Off opts this prop out whatever the definition says.
    /// </summary>
    public enum GlobalRuleMode
    {
        Global = 0,
        Off = 10
    }

    /// <summary>
    /// Read from the prop definition, not from this component. Off disables auto stand-up,
    /// MouseDownAndDragging also starts the routine on MouseDown and DragBegin, and
    /// WhileDraggingOnly starts it only on Dargging actions.
    /// </summary>
    public enum AutoStandUpMode
    {
        Off = 0,
        MouseDownAndDragging = 10,
        WhileDraggingOnly = 20
    }

    /// <summary>
    /// Chooses where Init_Func takes the physics floors from. GlobalMinimum uses the definition's
    /// default physics data, OverrideMinimum uses the three serialized override fields, and Off
    /// leaves the Rigidbody2D untouched.
    /// </summary>
    public enum PropDefaultPhysicsControlMode
    {
        GlobalMinimum = 0,
        OverrideMinimum = 10,
        Off = 20
    }

    #region 필드

    /// <summary>
    /// Str
    /// </summary>
    public const string Str = "프랍";

    /// <summary>
    /// Each container is registered with hostModuleRouter in Init_Func; the router then finds a
    /// container by ActionType, so a null or empty slot just means that action reaches no modules.
    /// </summary>
    [SerializeField] private ModuleComponentContainer activeComponentContainer;
    [SerializeField] private ModuleComponentContainer mouseDownComponentContainer;
    [SerializeField] private ModuleComponentContainer mouseDragComponentContainer;
    [SerializeField] private ModuleComponentContainer mouseUpComponentContainer;
    [SerializeField] private Rigidbody2D rigid;
    [SerializeField] private SortingGroup sortingGroup;
    [SerializeField] private ModuleComponentContainer dragBeginComponentContainer;
    [SerializeField] private ModuleComponentContainer dragEndComponentContainer;
    [SerializeField] private ModuleComponentContainer triggerEnterCompoContainer;
    [SerializeField] private ModuleComponentContainer triggerExitCompoContainer;
    [SerializeField] private ModuleComponentContainer collusionEnterCompoContainer;
    [SerializeField] private ModuleComponentContainer dyDataContainer;
    [SerializeField] private ModuleComponentContainer aniDoneModuleCompoContainer;
    /// <summary>
    /// Holds this prop's result state. IsStateResult_Func on it decides drop results and stage
    /// completion logs, and colour changes are routed into it instead of through the router.
    /// </summary>
    [SerializeField] private PropResultContainer propResultContainer;

    /// <summary>
    /// Used as the IModuleHost key. The event logs use it as their target key and fall back to the
    /// GameObject name when it is blank.
    /// </summary>
    [SerializeField] private string propKey;
    [SerializeField] protected SpriteRenderer mainSrdr;
    [SerializeField] private PropTrigger_Script[] propTriggerClassArr;
    [SerializeField] private PropCollusion_Script[] propCollusionClassArr;
    [SerializeField] private InputController_Script inputControllerClass;
    /// <summary>
    /// Passed as this prop's own collider when building collision power observations.
    /// </summary>
    [SerializeField] private Collider2D collision2D;
    /// <summary>
    /// When true, CheckDragProp_Func overwrites obstacleType with Obstacle before it adjusts the
    /// colliders.
    /// </summary>
    [SerializeField] private bool isObstacle;
    [SerializeField] private ObstacleType obstacleType;
    /// <summary>
    /// Must be Global for auto stand-up to run on this prop; see TryAutoStandUp_Func.
    /// </summary>
    [SerializeField] private GlobalRuleMode autoStandUpGlobalRuleMode = GlobalRuleMode.Global;
    [SerializeField] private GlobalRuleMode cursorAttachGlobalRuleMode = GlobalRuleMode.Global;
    [SerializeField] private Transform autoStandUpGrabPivotTrf;
    [SerializeField] private PropDefaultPhysicsControlMode defaultPhysicsControlMode = PropDefaultPhysicsControlMode.GlobalMinimum;
    /// <summary>
    /// These three floors apply only when defaultPhysicsControlMode is OverrideMinimum, and with
    /// that mode both the gravity floor and the damping floors are enforced.
    /// </summary>
    [SerializeField] private float overrideMinGravityScale = 1f;
    [SerializeField] private float overrideMinLinearDamping = 0f;
    [SerializeField] private float overrideMinAngularDamping;
    /// <summary>
    /// Cached reference to the router's container dictionary, filled in once all containers are
    /// registered in Init_Func.
    /// </summary>
    private System.Collections.Generic.Dictionary<ActionType, ModuleComponentContainer> actionTypeToPropCompoContainerDic;
    /// <summary>
    /// Updated only at the end of TryAppendStage005ColorEventLog_Func, so it holds the previous
    /// colour only for the logged stage-ID-4 ball.
    /// </summary>
    private PropColorType currentColorType;
    /// <summary>
    /// True when any child, inactive ones included, carries ActionModule_RigidStandUp_Script; the
    /// automatic stand-up then stays off so the two don't both apply torque.
    /// </summary>
    private bool hasManualRigidStandUpModule;
    /// <summary>
    /// First ModuleCompo_Drag_Script among the children. Without it, drag safety tracking never
    /// starts and no release velocity is marked pending.
    /// </summary>
    private ModuleCompo_Drag_Script autoStandUpDragModule;
    /// <summary>
    /// Non-null while AutoStandUpRoutine_Func runs; TryStartAutoStandUpRoutine_Func refuses to
    /// start a second one, and the routine clears it when it ends.
    /// </summary>
    private Coroutine autoStandUpRoutine;
    /// <summary>
    /// Set by DragBegin or Dargging and consumed by the next DragEnd or MouseUp, so release
    /// velocity handling runs once per drag.
    /// </summary>
    private bool isDragReleaseVelocityPending;
    /// <summary>
    /// Sorting order captured in Init_Func; the offset methods add to this base instead of to the
    /// current order, so repeated offsets don't stack.
    /// </summary>
    private int sortingGroupDefaultOrder;
    /// <summary>
    /// Number of physical contacts that opened during the drag and have not yet exited; any
    /// positive count suspends auto stand-up.
    /// </summary>
    private int autoStandUpContactCount;
    /// <summary>
    /// Time.time value before which auto stand-up stays suspended after the last contact exits; 0
    /// means no block.
    /// </summary>
    private float autoStandUpResumeBlockedUntil;
    /// <summary>
    /// True from MouseDown, DragBegin or Dargging until a release or deactivation. It gates the
    /// per-frame clamps and the counting of new contacts.
    /// </summary>
    private bool isDraggingForAutoStandUp;
    private readonly HostModuleRouter hostModuleRouter = new HostModuleRouter();
    /// <summary>
    /// Listeners added through Subscribe_CollisionPowerObservation_Func are notified from the
    /// collision and trigger-enter handlers whenever an observation can be built.
    /// </summary>
    [System.NonSerialized] private Observer_Action<PropCollisionPowerObservationData> collisionPowerObservationObs = new Observer_Action<PropCollisionPowerObservationData>();
    /// <summary>
    /// Interaction trace state: whether a drag began, whether this press already logged its drop,
    /// and the last touched target's key and name.
    /// </summary>
    private bool interactionTraceDragActive;
    private bool interactionTraceDropLogged;
    private string interactionTraceLastTargetKey;
    private string interactionTraceLastTargetName;
    /// <summary>
    /// Stage log latches and counters. Activate_Func resets them, so each activation logs its stage
    /// events afresh.
    /// </summary>
    private bool stage002BoxOpenedLogged;
    private bool stage003RoutePartialLogged;
    private bool stage003RouteFormedLogged;
    private bool stage007WaterApplied;
    private int stage007TowelRubPulseCount;
    private string stage007LastBallCleanState = string.Empty;
    private string stage007LastRecoveredState = string.Empty;
    private int stage008TissuePullCount;
    private int stage008WipePulseCount;
    private string stage008LastBallWipeState = string.Empty;
    #endregion 필드

    #region 프로퍼티

    /// <summary>
    /// GetObj
    /// </summary>
    GameObject ICatch_C.GetObj
    {
        get
        {
            return this.gameObject;
        }
    }

    /// <summary>
    /// GetCatchName
    /// </summary>
    public string GetCatchName
    {
        get
        {
            return Str;
        }
    }

    public PropComponentType GetComponentType
    {
        get
        {
            return PropComponentType.PropScript;
        }
    }

    public string GetPropKey
    {
        get
        {
            return this.propKey;
        }
    }

    public string GetPropName
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed object as null, giving an
            // empty name instead of an exception.
            if (this.gameObject != null)
            {
                return this.gameObject.name;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// GetSprite
    /// </summary>
    public Sprite GetSprite
    {
        get
        {
            return this.mainSrdr.sprite;
        }
    }

    /// <summary>
    /// GetSrdr
    /// </summary>
    public SpriteRenderer GetSrdr
    {
        get
        {
            return this.mainSrdr;
        }
    }

    /// <summary>
    /// GetRigid
    /// </summary>
    public Rigidbody2D GetRigid
    {
        get
        {
            return this.rigid;
        }
    }

    /// <summary>
    /// GetInputControllerClass
    /// </summary>
    public InputController_Script GetInputControllerClass
    {
        get
        {
            return this.inputControllerClass;
        }
    }

    /// <summary>
    /// GetCollision2D
    /// </summary>
    public Collider2D GetCollision2D
    {
        get
        {
            return this.collision2D;
        }
    }

    /// <summary>
    /// Returns 0 when no SortingGroup is assigned, so callers cannot tell that case apart from a
    /// real order of 0.
    /// </summary>
    public int GetSortingGroupOrder_Func()
    {
        if (this.sortingGroup != null)
        {
            return this.sortingGroup.sortingOrder;
        }

        return 0;
    }

    public void SetSortingGroupOrder_Func(int _sortingOrder)
    {
        if (this.sortingGroup != null)
        {
            this.sortingGroup.sortingOrder = _sortingOrder;
        }
    }

    /// <summary>
    /// Example: a default order of 5 with offset 3 gives 8, and a later offset of 1 gives 6, not 9,
    /// because each call starts from the captured default.
    /// </summary>
    public void ApplySortingGroupDefaultOrderOffset_Func(int _orderOffset)
    {
        if (this.sortingGroup != null)
        {
            this.sortingGroup.sortingOrder = this.sortingGroupDefaultOrder + _orderOffset;
        }
    }

    /// <summary>
    /// Layer offsets are treated as plain order offsets from the default order.
    /// </summary>
    public void ApplySortingGroupLayerOffset_Func(int _layerOffset)
    {
        ApplySortingGroupDefaultOrderOffset_Func(_layerOffset);
    }

    /// <summary>
    /// Moves the prop to the start order of the Drag area, as given by StageLayerOrderDataGroup.
    /// </summary>
    public void ApplyDragSortingGroupOrder_Func()
    {
        SetSortingGroupOrder_Func(StageLayerOrderDataGroup.Instance.GetStartOrder_Func(StageLayerOrderAreaType.Drag));
    }

    #endregion

    #region IModuleHost 구현

    /// <summary>
    /// The host key is the serialized prop key, which can be empty.
    /// </summary>
    string IModuleHost.GetKey => propKey;
    Transform IModuleHost.GetTrf => this.transform;

    #endregion

    #region 함수

    /// <summary>
    /// Call this before Activate_Func. It rebuilds the module routing, captures defaults, raises
    /// physics floors, sets collider exclusions and finally hides the object.
    /// </summary>
    public virtual void Init_Func()
    {
        // Clearing first keeps a repeated Init_Func from registering the same containers twice.
        this.hostModuleRouter.Clear_Func();

        InitPropCompo_Func(this.activeComponentContainer);
        InitPropCompo_Func(this.mouseDownComponentContainer);
        InitPropCompo_Func(this.mouseDragComponentContainer);
        InitPropCompo_Func(this.mouseUpComponentContainer);
        InitPropCompo_Func(this.dragBeginComponentContainer);
        InitPropCompo_Func(this.dragEndComponentContainer);
        InitPropCompo_Func(this.triggerEnterCompoContainer);
        InitPropCompo_Func(this.triggerExitCompoContainer);
        InitPropCompo_Func(this.collusionEnterCompoContainer);
        InitPropCompo_Func(this.dyDataContainer);
        InitPropCompo_Func(this.aniDoneModuleCompoContainer);

        // Cached only after every container is registered so the dictionary covers all of them.
        this.actionTypeToPropCompoContainerDic = this.hostModuleRouter.GetContainerDic;

        // Captured here, before any offset method runs, so it records the authored order.
        if (this.sortingGroup != null)
        {
            this.sortingGroupDefaultOrder = this.sortingGroup.sortingOrder;
        }

        this.propResultContainer?.Init_Func(this);
        hasManualRigidStandUpModule = Evmeno_Library.IsHave_Func(GetComponentsInChildren<ActionModule_RigidStandUp_Script>(true), 1);
        autoStandUpDragModule = GetComponentInChildren<ModuleCompo_Drag_Script>(true);

        // Falls back to a Rigidbody2D on this GameObject when none was assigned in the Inspector.
        if (this.rigid == null)
        {
            this.rigid = this.gameObject.GetComponent<Rigidbody2D>();
        }

        // Physics values are only ever raised to the floor, never lowered. Example: gravityScale
        // 0.5 with a floor of 1 becomes 1, while 2 stays 2.
        if (this.rigid != null && this.defaultPhysicsControlMode != PropDefaultPhysicsControlMode.Off)
        {
            float minGravityScale;
            float minLinearDamping;
            float minAngularDamping;
            // Both flags start true so OverrideMinimum enforces every floor; only the definition
            // branch can switch them off.
            var isApplyGravityMinimum = true;
            var isApplyDampingMinimum = true;

            if (this.defaultPhysicsControlMode == PropDefaultPhysicsControlMode.OverrideMinimum)
            {
                minGravityScale = this.overrideMinGravityScale;
                minLinearDamping = this.overrideMinLinearDamping;
                minAngularDamping = this.overrideMinAngularDamping;
            }
            else if (TryGetPropDefaultPhysicsData_Func(out var defaultPhysicsData))
            {
                isApplyGravityMinimum = defaultPhysicsData.IsApplyPropGravityMinimum;
                isApplyDampingMinimum = defaultPhysicsData.IsApplyPropDampingMinimum;
                minGravityScale = defaultPhysicsData.GetMinGravityScale;
                minLinearDamping = defaultPhysicsData.GetMinLinearDamping;
                minAngularDamping = defaultPhysicsData.GetMinAngularDamping;
            }
            else
            {
                minGravityScale = 0f;
                minLinearDamping = 0f;
                minAngularDamping = 0f;
                isApplyGravityMinimum = false;
                isApplyDampingMinimum = false;
            }

            if (isApplyGravityMinimum && this.rigid.gravityScale < minGravityScale)
            {
                this.rigid.gravityScale = minGravityScale;
            }

            if (isApplyDampingMinimum && this.rigid.linearDamping < minLinearDamping)
            {
                this.rigid.linearDamping = minLinearDamping;
            }

            if (isApplyDampingMinimum && this.rigid.angularDamping < minAngularDamping)
            {
                this.rigid.angularDamping = minAngularDamping;
            }
        }

        // Deactivate_Func(true) skips the router's DeactivateAll and only stops stand-up work and
        // hides the object.
        CheckDragProp_Func();
        this.Deactivate_Func(true);
    }

    /// <summary>
    /// Registers the container with this prop as host and this transform as owner; the router
    /// decides how a null container is handled.
    /// </summary>
    protected void InitPropCompo_Func(ModuleComponentContainer _moduleCompoContainer)
    {
        this.hostModuleRouter.Register_Func(this.transform, _moduleCompoContainer, this);
    }

    /// <summary>
    /// Reactivates the object, resets every per-activation stage latch, activates all modules and
    /// dispatches Activate with the given data before optional shadow and colour setup.
    /// </summary>
    public virtual void Activate_Func(DynamicData _dyData = null, PropColorType _colorType = default)
    {
        this.gameObject.SetActive(true);
        this.stage002BoxOpenedLogged = false;
        this.stage003RoutePartialLogged = false;
        this.stage003RouteFormedLogged = false;
        this.stage007WaterApplied = false;
        this.stage007TowelRubPulseCount = 0;
        this.stage007LastBallCleanState = string.Empty;
        this.stage007LastRecoveredState = string.Empty;
        this.stage008TissuePullCount = 0;
        this.stage008WipePulseCount = 0;
        this.stage008LastBallWipeState = string.Empty;
        this.hostModuleRouter.ActivateAll_Func();
        this.hostModuleRouter.Dispatch_Func(ActionType.Activate, _dyData);

        // A ShadowCaster2D_Script found on this object is initialised and activated on every
        // activation.
        if (Evmeno_Library.TryGetComponent_Func(this.gameObject, out ShadowCaster2D_Script shadowCaster2DClass, false, false))
        {
            shadowCaster2DClass.Init_Func();
            shadowCaster2DClass.Activate_Func();
        }

        // The default colour value is skipped, so activating without a colour leaves the result
        // container's colour state alone.
        if (_colorType != default(PropColorType))
        {
            this.OnPropColor_Func(_colorType);
        }
    }

    public virtual void SetActive_Func(bool _isActive)
    {
        this.gameObject.SetActive(_isActive);
    }

    /// <summary>
    /// The observer is shared by the collision and trigger-enter handlers; see
    /// OnCollisionEnter2D_Func.
    /// </summary>
    public void Subscribe_CollisionPowerObservation_Func(System.Action<PropCollisionPowerObservationData> _del)
    {
        collisionPowerObservationObs.Subscribe_Func(_del);
    }

    public void Unsubscribe_CollisionPowerObservation_Func(System.Action<PropCollisionPowerObservationData> _del)
    {
        collisionPowerObservationObs.Unsubscribe_Func(_del);
    }

    /// <summary>
    /// Central action pipeline. It records traces and updates drag state, dispatches to modules,
    /// writes stage logs, runs auto stand-up and clamps, then adjusts release velocity. The order
    /// matters because several later steps read state that the dispatch changes.
    /// </summary>
    public virtual void OnAction_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        // Gravity is sampled before dispatch so the trace can compare it with the value after
        // modules ran.
        var preDispatchGravityScale = this.rigid != null
            ? this.rigid.gravityScale
            : 0f;
        RedBallPropPhysicsTrace.RecordPropAction_Func(this, this.rigid, _actionType);
        // The opened flag is read before TryAppendStage002BoxOpenEventLog_Func sets it, so the
        // first press logs Opened and later ones AlreadyOpened.
        var isStage002BoxOpenEventLogTarget = IsStage002BoxOpenEventLogTarget_Func(_actionType);
        var wasStage002BoxOpenedBeforeAction = isStage002BoxOpenEventLogTarget && stage002BoxOpenedLogged;

        TryBeginInteractionTrace_Func(_actionType);

        // Only props with a drag module mark a release as pending, since the candidate velocity
        // comes from that module.
        if (autoStandUpDragModule != null && IsDragVelocityPendingAction_Func(_actionType))
        {
            isDragReleaseVelocityPending = true;
        }

        // MouseDown and DragBegin start tracking with a fresh contact state, while Dargging passes
        // false so contacts seen earlier in the same drag still count.
        if (IsDragSafetyTrackingAction_Func(_actionType))
        {
            BeginDragSafetyTracking_Func(_actionType != ActionType.Dargging);
        }
        else if (IsDragReleaseAction_Func(_actionType))
        {
            isDraggingForAutoStandUp = false;
        }

        // Modules run here, after drag state is set and before the logs and physics adjustments
        // that depend on their effects.
        this.hostModuleRouter.Dispatch_Func(_actionType, _dyData);

        if (isStage002BoxOpenEventLogTarget)
        {
            TryAppendStage002BoxOpenEventLog_Func(wasStage002BoxOpenedBeforeAction);
        }

        if (IsStage003RoutePartialEventLogTarget_Func(_actionType))
        {
            AppendStage003RouteStateEventLog_Func("Partial");
        }

        if (IsStage008TissuePullEventLogTarget_Func(_actionType))
        {
            TryAppendStage008TissuePulledEventLog_Func();
        }

        // Runs for every action; it returns early unless the stage ID is 7, this is a wipe target
        // ball and the data carries a tissue source.
        TryAppendStage008BallWipeEventLog_Func(_dyData);
        RedBallPropPhysicsTrace.RecordStage006DragGravityPropActionResult_Func(this, this.rigid, _actionType, preDispatchGravityScale, this.rigid != null ? this.rigid.gravityScale : 0f);
        // Auto stand-up and the drag-active clamp run after dispatch so they act on the velocities
        // the modules left.
        TryAutoStandUp_Func(_actionType);
        TryClampDragActiveAngularVelocitySafety_Func(_actionType);

        // Runs once per drag, on the first DragEnd or MouseUp after DragBegin or Dargging marked a
        // release as pending.
        if (IsDragReleaseAction_Func(_actionType) && isDragReleaseVelocityPending)
        {
            isDragReleaseVelocityPending = false;

            var releasePreVelocity = this.rigid != null ? this.rigid.linearVelocity : Vector2.zero;
            var releasePreAngularVelocity = this.rigid != null ? this.rigid.angularVelocity : 0f;

            // A candidate velocity from the drag module replaces the body's current linear
            // velocity before any limits apply.
            if (this.rigid != null && autoStandUpDragModule != null &&
                autoStandUpDragModule.TryConsumeDragReleaseVelocityCandidate_Func(out var releaseCandidate))
            {
                this.rigid.linearVelocity = releaseCandidate;
            }

            // Example: scale 0.5 and max speed 10 turn (30, 0) into (15, 0); 225 is above 100, so
            // it is cut to (10, 0). A negative max speed turns the cap off but keeps the scale.
            if (this.rigid != null && TryGetPropDefaultPhysicsData_Func(out var releaseLimitData) &&
                releaseLimitData.IsApplyDragReleaseVelocityLimit)
            {
                var limitedVelocity = this.rigid.linearVelocity * releaseLimitData.GetDragReleaseVelocityScale;
                var maxSpeed = releaseLimitData.GetDragReleaseMaxSpeed;
                if (0f <= maxSpeed && maxSpeed * maxSpeed < limitedVelocity.sqrMagnitude)
                {
                    limitedVelocity = limitedVelocity.normalized * maxSpeed;
                }

                // Example: scale 0.5 turns -400 into -200; with a max of 90, the sign is kept and
                // the result is -90.
                var limitedAngularVelocity = this.rigid.angularVelocity * releaseLimitData.GetDragReleaseAngularVelocityScale;
                var maxAngularSpeed = releaseLimitData.GetDragReleaseMaxAngularSpeed;
                if (0f <= maxAngularSpeed && maxAngularSpeed < Mathf.Abs(limitedAngularVelocity))
                {
                    limitedAngularVelocity = Mathf.Sign(limitedAngularVelocity) * maxAngularSpeed;
                }

                this.rigid.linearVelocity = limitedVelocity;
                this.rigid.angularVelocity = limitedAngularVelocity;
                RedBallPropPhysicsTrace.RecordReleaseVelocityLimit_Func(this, this.rigid, _actionType, releasePreVelocity, releasePreAngularVelocity, this.rigid.linearVelocity, this.rigid.angularVelocity, true, "applied");
            }
            else
            {
                // Without a limit configuration the velocities stay as they are and are recorded
                // unchanged.
                var skippedVelocity = this.rigid != null ? this.rigid.linearVelocity : Vector2.zero;
                var skippedAngularVelocity = this.rigid != null ? this.rigid.angularVelocity : 0f;
                RedBallPropPhysicsTrace.RecordReleaseVelocityLimit_Func(this, this.rigid, _actionType, releasePreVelocity, releasePreAngularVelocity, skippedVelocity, skippedAngularVelocity, false, "notConfigured");
            }

            // The release safety clamp runs last, on top of any scaling.
            TryClampDragReleaseAngularVelocitySafety_Func(_actionType);
        }

        // Runs at the end so the drop result reflects what the modules changed during this action.
        TryAppendInteractionTrace_Func(_actionType, _dyData);
    }

    /// <summary>
    /// Clamping in both FixedUpdate and LateUpdate catches spin added between input callbacks; each
    /// run is labelled with its own phase string in the trace.
    /// </summary>
    private void FixedUpdate()
    {
        ApplyDragAngularSafetyClampOnUpdate_Func("ContactFixed", "DraggingFixed");
    }

    private void LateUpdate()
    {
        ApplyDragAngularSafetyClampOnUpdate_Func("ContactLate", "DraggingLate");
    }

    /// <summary>
    /// While contacts suspend stand-up, the contact limit applies; otherwise the drag-active limit
    /// applies, with Dargging as the recorded action.
    /// </summary>
    private void ApplyDragAngularSafetyClampOnUpdate_Func(string contactPhase, string draggingPhase)
    {
        if (!isDraggingForAutoStandUp)
        {
            return;
        }

        if (!TryGetPropDefineData_Func(out var propDefineData))
        {
            return;
        }

        if (IsAutoStandUpSuspendedByContact_Func())
        {
            ClampDragContactAngularVelocitySafety_Func(propDefineData);
            return;
        }

        ClampDragAngularVelocitySafety_Func(propDefineData.GetDragActiveMaxAngularSpeedDeg, draggingPhase, ActionType.Dargging);
    }

    /// <summary>
    /// MouseDown starts a new press and clears the drop latch and last target. DragBegin only marks
    /// a drag and clears the target, so the latch stays as set for the current press.
    /// </summary>
    private void TryBeginInteractionTrace_Func(ActionType _actionType)
    {
        if (_actionType == ActionType.MouseDown)
        {
            this.interactionTraceDragActive = false;
            this.interactionTraceDropLogged = false;
            this.interactionTraceLastTargetKey = null;
            this.interactionTraceLastTargetName = null;
            return;
        }

        if (_actionType == ActionType.DragBegin)
        {
            this.interactionTraceDragActive = true;
            this.interactionTraceLastTargetKey = null;
            this.interactionTraceLastTargetName = null;
        }
    }

    /// <summary>
    /// MouseDown logs a selection. Only DragEnd or MouseUp can log a drop, and only once per press,
    /// after which any pending trace event log is flushed.
    /// </summary>
    private void TryAppendInteractionTrace_Func(ActionType _actionType, DynamicData _dyData)
    {
        if (IngameSystem_Manager.Instance == null)
        {
            return;
        }

        if (_actionType == ActionType.MouseDown)
        {
            IngameSystem_Manager.Instance.OnInteractionPropSelectEventLog_Func(this);
            return;
        }

        if (_actionType != ActionType.DragEnd && _actionType != ActionType.MouseUp)
        {
            return;
        }

        // A drag that logs at DragEnd sets this latch, so the MouseUp that follows doesn't log a
        // second drop.
        if (this.interactionTraceDropLogged)
        {
            return;
        }

        // DragEnd가 없는 일반 클릭은 MouseUp까지 Drag로 잡혀도 Drop 후보로 기록하지 않는다.
        if (_actionType == ActionType.MouseUp &&
            this.interactionTraceDragActive &&
            !IngameSystem_Manager.Instance.GetIsCurrentStageClosingForEventLog)
        {
            return;
        }

        // Set before the target is read and the log is sent, so a re-entrant action cannot log the
        // same drop twice.
        this.interactionTraceDropLogged = true;
        this.interactionTraceDragActive = false;

        var targetKey = TryGetInteractionTraceTargetKey_Func(_dyData);
        var targetName = TryGetInteractionTraceTargetName_Func(_dyData);
        var dropResult = GetInteractionTraceDropResult_Func();

        IngameSystem_Manager.Instance.OnInteractionPropDropEventLog_Func(
            this,
            targetKey,
            targetName,
            dropResult);

        IngameSystem_Manager.Instance.TryFlushPendingInteractionTraceEventLog_Func();
    }

    /// <summary>
    /// Prefers the trigger payload's explicit key, then the trigger host's own key, then the last
    /// target remembered from trigger or collision callbacks, else an empty string.
    /// </summary>
    private string TryGetInteractionTraceTargetKey_Func(DynamicData _dyData)
    {
        if (_dyData != null &&
            PropDynamicDataContract.TryReadTriggerPayload_Func(this.transform, _dyData, out var iTrigger, out var triggerKey))
        {
            if (!Evmeno_Library.IsNullOrWhiteSpace_Func(triggerKey))
            {
                return triggerKey;
            }

            if (iTrigger != null)
            {
                return iTrigger.GetKey;
            }
        }

        return !Evmeno_Library.IsNullOrWhiteSpace_Func(interactionTraceLastTargetKey)
            ? interactionTraceLastTargetKey
            : string.Empty;
    }

    /// <summary>
    /// Prefers the triggering host's transform name and falls back to the remembered name or an
    /// empty string.
    /// </summary>
    private string TryGetInteractionTraceTargetName_Func(DynamicData _dyData)
    {
        if (_dyData != null &&
            PropDynamicDataContract.TryReadTriggerPayload_Func(this.transform, _dyData, out var iTrigger, out _))
        {
            if (iTrigger != null && iTrigger.GetTrf != null)
            {
                return iTrigger.GetTrf.name;
            }
        }

        return !Evmeno_Library.IsNullOrWhiteSpace_Func(interactionTraceLastTargetName)
            ? interactionTraceLastTargetName
            : string.Empty;
    }

    /// <summary>
    /// The name is always overwritten, with null when the host has no transform, but the key
    /// changes only when a non-blank key is found. A new target can therefore pair with an older
    /// key.
    /// </summary>
    private void SetInteractionTraceLastTarget_Func(IModuleHost _moduleHost, string _triggerKey)
    {
        this.interactionTraceLastTargetName = _moduleHost != null && _moduleHost.GetTrf != null
            ? _moduleHost.GetTrf.name
            : null;

        if (!Evmeno_Library.IsNullOrWhiteSpace_Func(_triggerKey))
        {
            this.interactionTraceLastTargetKey = _triggerKey;
            return;
        }

        if (_moduleHost != null && !Evmeno_Library.IsNullOrWhiteSpace_Func(_moduleHost.GetKey))
        {
            this.interactionTraceLastTargetKey = _moduleHost.GetKey;
        }
    }

    /// <summary>
    /// The stage closing takes precedence and gives Clear. Without a result container or a positive
    /// state result, the drop counts as NoReaction.
    /// </summary>
    private string GetInteractionTraceDropResult_Func()
    {
        if (IngameSystem_Manager.Instance != null &&
            IngameSystem_Manager.Instance.GetIsCurrentStageClosingForEventLog)
        {
            return "Clear";
        }

        if (this.propResultContainer == null)
        {
            return "NoReaction";
        }

        if (!this.propResultContainer.IsStateResult_Func())
        {
            return "NoReaction";
        }

        return "StateChanged";
    }

    /// <summary>
    /// Matches only on MouseDown with stage ID 1, for an object named Box or a duplicate following
    /// Unity's "Box (n)" naming.
    /// </summary>
    private bool IsStage002BoxOpenEventLogTarget_Func(ActionType _actionType)
    {
        if (_actionType != ActionType.MouseDown)
        {
            return false;
        }

        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 1)
        {
            return false;
        }

        var propName = this.GetPropName;
        return propName == "Box" || propName.StartsWith("Box (", System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Sends BoxOpened and BoxOpenResult with the same value token, then latches the flag until the
    /// next activation.
    /// </summary>
    private void TryAppendStage002BoxOpenEventLog_Func(bool _wasOpened)
    {
        if (IngameSystem_Manager.Instance == null)
        {
            return;
        }

        var targetKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(this.GetPropKey)
            ? this.GetPropKey
            : this.GetPropName;
        var valueToken = _wasOpened ? "AlreadyOpened" : "Opened";

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "BoxOpened",
            targetKey,
            "Open",
            valueToken);

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "BoxOpenResult",
            targetKey,
            valueToken,
            valueToken);

        this.stage002BoxOpenedLogged = true;
    }

    /// <summary>
    /// Fires at most once per activation, on release of an object named Radish or "Radish (n)"
    /// while the stage ID is 2.
    /// </summary>
    private bool IsStage003RoutePartialEventLogTarget_Func(ActionType _actionType)
    {
        if (_actionType != ActionType.MouseUp && _actionType != ActionType.DragEnd)
        {
            return false;
        }

        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 2)
        {
            return false;
        }

        if (this.stage003RoutePartialLogged)
        {
            return false;
        }

        var propName = this.GetPropName;
        return propName == "Radish" || propName.StartsWith("Radish (", System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Fires once per activation when the object named Leaf enters a trigger with stage ID 2. The
    /// target token prefers the other collider's Prop_Script name, then the collider's transform
    /// name, then Unknown. The route state is also logged as Complete.
    /// </summary>
    private void TryAppendStage003RouteFormedEventLog_Func(Collider2D _col)
    {
        if (this.stage003RouteFormedLogged)
        {
            return;
        }

        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 2)
        {
            return;
        }

        if (this.GetPropName != "Leaf")
        {
            return;
        }

        var colliderTarget = _col != null ? _col.transform.GetComponentInParent<Prop_Script>() : null;
        var targetToken = colliderTarget != null
            ? colliderTarget.GetPropName
            : _col != null
                ? _col.transform.name
                : string.Empty;

        if (Evmeno_Library.IsNullOrWhiteSpace_Func(targetToken))
        {
            targetToken = "Unknown";
        }

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "RouteFormed",
            this.GetPropName,
            targetToken,
            "Formed");

        AppendStage003RouteStateEventLog_Func("Complete");
        this.stage003RouteFormedLogged = true;
    }

    /// <summary>
    /// Only the Partial state sets its latch; Complete is latched by the caller through
    /// stage003RouteFormedLogged.
    /// </summary>
    private void AppendStage003RouteStateEventLog_Func(string _state)
    {
        if (IngameSystem_Manager.Instance == null)
        {
            return;
        }

        var targetKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(this.GetPropKey)
            ? this.GetPropKey
            : this.GetPropName;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "RouteState",
            targetKey,
            _state,
            _state);

        if (_state == "Partial")
        {
            this.stage003RoutePartialLogged = true;
        }
    }

    /// <summary>
    /// For the RedBall_S5 object with stage ID 4, this sends three events. The applied event uses
    /// the trigger key when one is given, and the current-colour event uses the prop's own key or
    /// name.
    /// </summary>
    private void TryAppendStage005ColorEventLog_Func(PropColorType _appliedColorType, PropColorType _previousColorType, string _triggerKey)
    {
        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 4)
        {
            return;
        }

        if (!IsStage005ColorEventLogTarget_Func())
        {
            return;
        }

        var targetKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(this.GetPropKey)
            ? this.GetPropKey
            : this.GetPropName;
        var valueToken = GetStage005ColorToken_Func(_appliedColorType);
        var resultToken = GetStage005ColorApplyResult_Func(_appliedColorType, _previousColorType);
        var eventTargetKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(_triggerKey)
            ? _triggerKey
            : targetKey;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "ColorApplied",
            eventTargetKey,
            valueToken,
            resultToken);

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "CurrentBallColor",
            targetKey,
            valueToken,
            "Current");

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "ColorApplyResult",
            eventTargetKey,
            valueToken,
            resultToken);

        this.currentColorType = _appliedColorType;
    }

    private bool IsStage005ColorEventLogTarget_Func()
    {
        var propName = this.GetPropName;
        return propName == "RedBall_S5" || propName.StartsWith("RedBall_S5 (", System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Example: colour value 3 gives "PropColorType:3"; zero or negative gives "None".
    /// </summary>
    private static string GetStage005ColorToken_Func(PropColorType _propColorType)
    {
        var propColorTypeValue = (int)_propColorType;

        return propColorTypeValue <= 0
            ? "None"
            : "PropColorType:" + propColorTypeValue;
    }

    /// <summary>
    /// Example: applying 2 when the previous colour was 2 gives SameColor, applying 3 gives
    /// Changed, and applying 0 gives NotApplied whatever came before.
    /// </summary>
    private static string GetStage005ColorApplyResult_Func(PropColorType _appliedColorType, PropColorType _previousColorType)
    {
        var propColorTypeValue = (int)_appliedColorType;
        if (propColorTypeValue <= 0)
        {
            return "NotApplied";
        }

        return _previousColorType == _appliedColorType
            ? "SameColor"
            : "Changed";
    }

    /// <summary>
    /// Requires stage ID 6, a key of Bath or Towel and a trigger object named Bath or Towel; the
    /// key and the name are checked separately, not against each other.
    /// </summary>
    private bool IsStage007BathEventLogTarget_Func(IModuleHost _iTrigger, string _triggerKey)
    {
        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 6)
        {
            return false;
        }

        if (_triggerKey != "Bath" && _triggerKey != "Towel")
        {
            return false;
        }

        if (_iTrigger == null || _iTrigger.GetTrf == null)
        {
            return false;
        }

        var triggerName = _iTrigger.GetTrf.name;
        return triggerName == "Bath" || triggerName == "Towel";
    }

    /// <summary>
    /// Bath marks the ball wet and restarts the rub count. A towel rub without water logs Invalid.
    /// With water, each rub raises the count; example: the third unfinished rub logs "Pulse:3" with
    /// Progress and state Wet, and once the result container reports a result it logs Complete and
    /// Clean.
    /// </summary>
    private void TryAppendStage007BathEventLog_Func(IModuleHost _iTrigger, string _triggerKey)
    {
        if (IngameSystem_Manager.Instance == null)
        {
            return;
        }

        var ballKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(this.GetPropKey)
            ? this.GetPropKey
            : this.GetPropName;
        var eventTargetKey = _iTrigger != null && _iTrigger.GetTrf != null
            ? _iTrigger.GetTrf.name
            : _triggerKey;

        if (_triggerKey == "Bath")
        {
            var alreadyWet = this.stage007WaterApplied;
            this.stage007WaterApplied = true;
            this.stage007TowelRubPulseCount = 0;

            IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
                "WaterApplied",
                eventTargetKey,
                "Wet",
                alreadyWet ? "Reapplied" : "Applied");

            AppendStage007BallCleanStateEventLog_Func(ballKey, "Wet");
            AppendStage007RecoveredStateEventLog_Func(ballKey, "WaterApplied");
            return;
        }

        if (_triggerKey != "Towel")
        {
            return;
        }

        if (!this.stage007WaterApplied)
        {
            IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
                "TowelRubResult",
                eventTargetKey,
                "NoWater",
                "Invalid");

            AppendStage007BallCleanStateEventLog_Func(ballKey, "Dirty");
            AppendStage007RecoveredStateEventLog_Func(ballKey, "NoProgress");
            return;
        }

        this.stage007TowelRubPulseCount++;
        var isCompleted = this.propResultContainer != null && this.propResultContainer.IsStateResult_Func();
        var resultToken = isCompleted
            ? "Complete"
            : "Progress";
        var valueToken = isCompleted
            ? "Complete"
            : "Pulse:" + this.stage007TowelRubPulseCount;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "TowelRubResult",
            eventTargetKey,
            valueToken,
            resultToken);

        AppendStage007BallCleanStateEventLog_Func(
            ballKey,
            isCompleted
                ? "Clean"
                : "Wet");
        AppendStage007RecoveredStateEventLog_Func(ballKey, valueToken);
    }

    /// <summary>
    /// Logs only when the state differs from the last one logged, so repeated rubs in the same
    /// state add no BallCleanState events.
    /// </summary>
    private void AppendStage007BallCleanStateEventLog_Func(string _targetKey, string _state)
    {
        if (this.stage007LastBallCleanState == _state)
        {
            return;
        }

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "BallCleanState",
            _targetKey,
            _state,
            _state);

        this.stage007LastBallCleanState = _state;
    }

    /// <summary>
    /// Same rule as the clean state: each distinct consecutive value is logged once.
    /// </summary>
    private void AppendStage007RecoveredStateEventLog_Func(string _targetKey, string _state)
    {
        if (this.stage007LastRecoveredState == _state)
        {
            return;
        }

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "RecoveredState",
            _targetKey,
            _state,
            _state);

        this.stage007LastRecoveredState = _state;
    }

    /// <summary>
    /// Counts a pull on each DragBegin of the object named TissueCase while the stage ID is 7.
    /// </summary>
    private bool IsStage008TissuePullEventLogTarget_Func(ActionType _actionType)
    {
        if (_actionType != ActionType.DragBegin)
        {
            return false;
        }

        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 7)
        {
            return false;
        }

        return this.GetPropName == "TissueCase";
    }

    /// <summary>
    /// The counter runs across the whole activation. Example: the second pull logs "Pull:2".
    /// </summary>
    private void TryAppendStage008TissuePulledEventLog_Func()
    {
        if (IngameSystem_Manager.Instance == null)
        {
            return;
        }

        this.stage008TissuePullCount++;
        var targetKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(this.GetPropKey)
            ? this.GetPropKey
            : this.GetPropName;
        var valueToken = "Pull:" + this.stage008TissuePullCount;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "TissuePulled",
            targetKey,
            valueToken,
            "Pulled");
    }

    /// <summary>
    /// Called from OnAction_Func and from both trigger-enter paths, so only the data shape decides
    /// whether a wipe is found.
    /// </summary>
    private void TryAppendStage008BallWipeEventLog_Func(DynamicData _dyData)
    {
        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 7)
        {
            return;
        }

        if (IsStage008WipeTargetBall_Func())
        {
            if (!TryGetStage008WipeSourceKey_Func(_dyData, out var sourceKey))
            {
                return;
            }

            AppendStage008BallWipeEventLog_Func(this, sourceKey);
            return;
        }
    }

    /// <summary>
    /// Two payload shapes are accepted. "OnTriggerEnter2D" needs a trigger payload whose key is
    /// exactly Tissue and takes the host's key when present. "OnTriggerEnter2D_Func" needs a
    /// Collider2D at index 0 whose parent Prop_Script has the key Tissue or a name starting with
    /// Tissue.
    /// </summary>
    private bool TryGetStage008WipeSourceKey_Func(DynamicData _dyData, out string _sourceKey)
    {
        _sourceKey = null;

        if (_dyData == null)
        {
            return false;
        }

        if (Evmeno_Library.IsCompare_Func(_dyData.dataKey, "OnTriggerEnter2D"))
        {
            if (!PropDynamicDataContract.TryReadTriggerPayload_Func(this.transform, _dyData, out var iTrigger, out var triggerKey))
            {
                return false;
            }

            if (triggerKey != "Tissue")
            {
                return false;
            }

            _sourceKey = iTrigger != null && !Evmeno_Library.IsNullOrWhiteSpace_Func(iTrigger.GetKey)
                ? iTrigger.GetKey
                : triggerKey;

            return true;
        }

        if (Evmeno_Library.IsCompare_Func(_dyData.dataKey, "OnTriggerEnter2D_Func"))
        {
            if (!_dyData.TryGetValue(0, out DynamicValueCollider2D dyCol2D))
            {
                return false;
            }

            if (dyCol2D.value == null)
            {
                return false;
            }

            var tissueClass = dyCol2D.value.transform.GetComponentInParent<Prop_Script>();
            if (tissueClass == null)
            {
                return false;
            }

            if (tissueClass.GetPropKey != "Tissue" &&
                !tissueClass.GetPropName.StartsWith("Tissue", System.StringComparison.Ordinal))
            {
                return false;
            }

            _sourceKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(tissueClass.GetPropKey)
                ? tissueClass.GetPropKey
                : tissueClass.GetPropName;

            return true;
        }

        return false;
    }

    /// <summary>
    /// The pulse counter rises on every qualifying contact, even after completion, while the
    /// reported value switches to Complete once the result container reports a result.
    /// </summary>
    private void AppendStage008BallWipeEventLog_Func(Prop_Script _targetPropClass, string _sourceKey)
    {
        this.stage008WipePulseCount++;
        var targetKey = _targetPropClass.GetStage008TargetKey_Func();
        var isCompleted = _targetPropClass.propResultContainer != null
            && _targetPropClass.propResultContainer.IsStateResult_Func();
        var resultToken = isCompleted
            ? "Complete"
            : "Partial";
        var valueToken = isCompleted
            ? "Complete"
            : "Pulse:" + this.stage008WipePulseCount;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "BallWipeProgress",
            targetKey,
            valueToken,
            resultToken);

        AppendStage008BallWipeStateEventLog_Func(targetKey, _sourceKey, resultToken);
    }

    /// <summary>
    /// A prop counts as a wipe target when its key is Ball or its name is RedBall_S8 or RedBall, or
    /// a "(n)" duplicate of either.
    /// </summary>
    private bool IsStage008WipeTargetBall_Func()
    {
        var propName = this.GetPropName;
        return this.GetPropKey == "Ball"
            || propName == "RedBall_S8"
            || propName.StartsWith("RedBall_S8 (", System.StringComparison.Ordinal)
            || propName == "RedBall"
            || propName.StartsWith("RedBall (", System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Unlike the other logs, this prefers the object name over the prop key, with Unknown when
    /// both are blank.
    /// </summary>
    private string GetStage008TargetKey_Func()
    {
        var targetPropName = this.GetPropName;
        if (!Evmeno_Library.IsNullOrWhiteSpace_Func(targetPropName))
        {
            return targetPropName;
        }

        return Evmeno_Library.IsNullOrWhiteSpace_Func(this.GetPropKey)
            ? "Unknown"
            : this.GetPropKey;
    }

    /// <summary>
    /// Deduplication looks only at the state, so a new source with the same state is not logged
    /// again.
    /// </summary>
    private void AppendStage008BallWipeStateEventLog_Func(string _targetKey, string _sourceKey, string _state)
    {
        if (this.stage008LastBallWipeState == _state)
        {
            return;
        }

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            "BallWipeState",
            _targetKey,
            _sourceKey + ":" + _state,
            _state);

        this.stage008LastBallWipeState = _state;
    }

    /// <summary>
    /// Fails when the definition is missing or has no default physics data; callers then skip their
    /// physics changes.
    /// </summary>
    private bool TryGetPropDefaultPhysicsData_Func(out PropDefaultPhysicsDataGroup _defaultPhysicsData)
    {
        _defaultPhysicsData = null;

        if (!TryGetPropDefineData_Func(out var propDefineData))
        {
            return false;
        }

        _defaultPhysicsData = propDefineData.GetDefaultPhysicsData;
        return _defaultPhysicsData != null;
    }

    /// <summary>
    /// Counted only during a drag. A new contact also cancels any pending resume delay, since the
    /// count alone now keeps stand-up suspended.
    /// </summary>
    public void OnPhysicalContactEnterForAutoStandUp_Func(Collision2D _collision2D)
    {
        if (!isDraggingForAutoStandUp)
        {
            return;
        }

        autoStandUpContactCount += 1;
        autoStandUpResumeBlockedUntil = 0f;
        var angularVelocity = this.rigid != null ? this.rigid.angularVelocity : 0f;
        RedBallPropPhysicsTrace.RecordAutoStandUpContact_Func(
            "Enter",
            this,
            this.rigid,
            _collision2D,
            autoStandUpContactCount,
            autoStandUpResumeBlockedUntil,
            IsAutoStandUpSuspendedByContact_Func(),
            false,
            angularVelocity,
            angularVelocity);
    }

    /// <summary>
    /// Still counts down contacts that opened during a drag after the drag has ended. When the
    /// count reaches zero, suspension is extended by the definition's delay; example: at time 10
    /// with a delay of 0.3, stand-up stays blocked until 10.3, and negative delays act as 0.
    /// </summary>
    public void OnPhysicalContactExitForAutoStandUp_Func(Collision2D _collision2D)
    {
        if (!isDraggingForAutoStandUp && autoStandUpContactCount <= 0)
        {
            return;
        }

        if (0 < autoStandUpContactCount)
        {
            autoStandUpContactCount -= 1;
        }

        if (autoStandUpContactCount <= 0)
        {
            autoStandUpContactCount = 0;
            if (TryGetPropDefineData_Func(out var propDefineData))
            {
                autoStandUpResumeBlockedUntil = Time.time + Mathf.Max(0f, propDefineData.GetAutoStandUpContactResumeDelay);
            }
            else
            {
                autoStandUpResumeBlockedUntil = Time.time;
            }
        }

        var angularVelocity = this.rigid != null ? this.rigid.angularVelocity : 0f;
        RedBallPropPhysicsTrace.RecordAutoStandUpContact_Func(
            "Exit",
            this,
            this.rigid,
            _collision2D,
            autoStandUpContactCount,
            autoStandUpResumeBlockedUntil,
            IsAutoStandUpSuspendedByContact_Func(),
            false,
            angularVelocity,
            angularVelocity);
    }

    /// <summary>
    /// Requires definition data, a rigidbody, a Global rule mode, a non-Off definition mode and no
    /// manual stand-up module. While contacts suspend it during Dargging, only the contact clamp is
    /// applied.
    /// </summary>
    private void TryAutoStandUp_Func(ActionType _actionType)
    {
        if (!TryGetPropDefineData_Func(out var propDefineData))
        {
            return;
        }

        if (this.rigid == null)
        {
            return;
        }

        var hasLocalAutoStandUpFallback = this.autoStandUpGlobalRuleMode == GlobalRuleMode.Global
            && propDefineData.GetAutoStandUpMode != Prop_Script.AutoStandUpMode.Off;
        var shouldApplyAutoStandUp = hasLocalAutoStandUpFallback && !hasManualRigidStandUpModule;

        if (!shouldApplyAutoStandUp)
        {
            return;
        }

        if (_actionType == ActionType.Dargging)
        {
            if (IsAutoStandUpSuspendedByContact_Func())
            {
                ClampDragContactAngularVelocitySafety_Func(propDefineData);
                return;
            }

            if (shouldApplyAutoStandUp)
            {
                TryStartAutoStandUpRoutine_Func(propDefineData);
            }
        }
        else if (
            shouldApplyAutoStandUp
            && propDefineData.GetAutoStandUpMode == Prop_Script.AutoStandUpMode.MouseDownAndDragging
            && (_actionType == ActionType.MouseDown || _actionType == ActionType.DragBegin)
        )
        {
            TryStartAutoStandUpRoutine_Func(propDefineData);
        }
    }

    /// <summary>
    /// A body that is already upright within the threshold just has its spin zeroed. Otherwise it
    /// is woken so the torque applied by the coroutine takes effect.
    /// </summary>
    private void TryStartAutoStandUpRoutine_Func(PropDefineDataGroup _propDefineData)
    {
        if (_propDefineData == null)
        {
            return;
        }

        if (this.rigid == null)
        {
            return;
        }

        if (this.autoStandUpRoutine != null)
        {
            return;
        }

        if (ActionModule_RigidStandUp_Script.IsUpright_Func(
                this.rigid,
                _propDefineData.GetAutoStandUpAlignAxis,
                _propDefineData.GetAutoStandUpThresholdDeg,
                _propDefineData.GetAutoStandUpStopAngularVelDeg))
        {
            this.rigid.angularVelocity = 0f;
            return;
        }

        this.rigid.WakeUp();
        this.autoStandUpRoutine = StartCoroutine(AutoStandUpRoutine_Func());
    }

    /// <summary>
    /// Walks DataBase_Manager to the prop definition data and fails when any step is missing.
    /// </summary>
    private bool TryGetPropDefineData_Func(out PropDefineDataGroup _propDefineData)
    {
        _propDefineData = null;

        var defineData = DataBase_Manager.Instance;
        if (defineData == null || defineData.GetDefine == null)
        {
            return false;
        }

        var define = defineData.GetDefine;
        if (define == null)
        {
            return false;
        }

        _propDefineData = define.GetPropData;
        return _propDefineData != null;
    }

    /// <summary>
    /// Suspended while any contact is open or until the resume time has passed.
    /// </summary>
    private bool IsAutoStandUpSuspendedByContact_Func()
    {
        if (0 < autoStandUpContactCount)
        {
            return true;
        }

        return Time.time < autoStandUpResumeBlockedUntil;
    }

    /// <summary>
    /// Without a drag module nothing is tracked, so the contact handlers and per-frame clamps stay
    /// inactive for this prop.
    /// </summary>
    private void BeginDragSafetyTracking_Func(bool _isResetContactState)
    {
        if (autoStandUpDragModule == null)
        {
            return;
        }

        if (_isResetContactState)
        {
            autoStandUpContactCount = 0;
            autoStandUpResumeBlockedUntil = 0f;
        }

        isDraggingForAutoStandUp = true;
    }

    /// <summary>
    /// Resets every drag safety field; only Deactivate_Func calls this.
    /// </summary>
    private void ClearDragSafetyTracking_Func()
    {
        isDraggingForAutoStandUp = false;
        autoStandUpContactCount = 0;
        autoStandUpResumeBlockedUntil = 0f;
    }

    /// <summary>
    /// Applies only to Dargging with no contact suspension; the suspended case is clamped with the
    /// contact limit in TryAutoStandUp_Func and the per-frame methods.
    /// </summary>
    private void TryClampDragActiveAngularVelocitySafety_Func(ActionType _actionType)
    {
        if (_actionType != ActionType.Dargging)
        {
            return;
        }

        if (IsAutoStandUpSuspendedByContact_Func())
        {
            return;
        }

        if (!TryGetPropDefineData_Func(out var propDefineData))
        {
            return;
        }

        ClampDragAngularVelocitySafety_Func(propDefineData.GetDragActiveMaxAngularSpeedDeg, "Dragging", _actionType);
    }

    /// <summary>
    /// Applies the release limit on every pending release, after the optional scaling in
    /// OnAction_Func.
    /// </summary>
    private void TryClampDragReleaseAngularVelocitySafety_Func(ActionType _actionType)
    {
        if (!TryGetPropDefineData_Func(out var propDefineData))
        {
            return;
        }

        ClampDragAngularVelocitySafety_Func(propDefineData.GetDragReleaseSafetyMaxAngularSpeedDeg, "Release", _actionType);
    }

    /// <summary>
    /// Trace records are written only when the clamp actually changed the angular velocity.
    /// </summary>
    private void ClampDragAngularVelocitySafety_Func(float _maxAngularSpeedDeg, string _phase, ActionType _actionType)
    {
        if (!TryClampAngularVelocitySafety_Func(_maxAngularSpeedDeg, out var beforeAngularVelocity, out var afterAngularVelocity))
        {
            return;
        }

        RedBallPropPhysicsTrace.RecordDragAngularSafetyClamp_Func(
            _phase,
            this,
            this.rigid,
            _actionType,
            autoStandUpContactCount,
            IsAutoStandUpSuspendedByContact_Func(),
            beforeAngularVelocity,
            afterAngularVelocity,
            _maxAngularSpeedDeg);
    }

    /// <summary>
    /// Uses the separate contact limit and logs it as an AngularSafetyClamp contact record, with no
    /// Collision2D attached.
    /// </summary>
    private void ClampDragContactAngularVelocitySafety_Func(PropDefineDataGroup _propDefineData)
    {
        if (_propDefineData == null)
        {
            return;
        }

        var maxAngularSpeedDeg = _propDefineData.GetDragContactMaxAngularSpeedDeg;
        if (!TryClampAngularVelocitySafety_Func(maxAngularSpeedDeg, out var beforeAngularVelocity, out var afterAngularVelocity))
        {
            return;
        }

        RedBallPropPhysicsTrace.RecordAutoStandUpContact_Func(
            "AngularSafetyClamp",
            this,
            this.rigid,
            null,
            autoStandUpContactCount,
            autoStandUpResumeBlockedUntil,
            IsAutoStandUpSuspendedByContact_Func(),
            true,
            beforeAngularVelocity,
            afterAngularVelocity,
            maxAngularSpeedDeg);
    }

    /// <summary>
    /// Keeps the sign and caps the magnitude. Example: max 180 turns -300 into -180, while 120 is
    /// left as is. A max of zero or less turns the clamp off, and true is returned only when a
    /// value changed.
    /// </summary>
    private bool TryClampAngularVelocitySafety_Func(float _maxAngularSpeedDeg, out float _beforeAngularVelocity, out float _afterAngularVelocity)
    {
        _beforeAngularVelocity = 0f;
        _afterAngularVelocity = 0f;

        if (this.rigid == null)
        {
            return false;
        }

        if (_maxAngularSpeedDeg <= 0f)
        {
            return false;
        }

        _beforeAngularVelocity = this.rigid.angularVelocity;
        if (Mathf.Abs(_beforeAngularVelocity) <= _maxAngularSpeedDeg)
        {
            _afterAngularVelocity = _beforeAngularVelocity;
            return false;
        }

        this.rigid.angularVelocity = Mathf.Sign(_beforeAngularVelocity) * _maxAngularSpeedDeg;
        _afterAngularVelocity = this.rigid.angularVelocity;
        return true;
    }

    /// <summary>
    /// Applies PD stand-up torque once per physics step until the body is upright, the duration
    /// runs out or the rigidbody disappears, then caps the final spin and clears the routine
    /// handle.
    /// </summary>
    private IEnumerator AutoStandUpRoutine_Func()
    {
        var elapsed = 0f;
        var wait = new WaitForFixedUpdate();

        if (!TryGetPropDefineData_Func(out var propDefineData))
        {
            autoStandUpRoutine = null;
            yield break;
        }

        // 물리 업데이트는 Unity가 고정 Update(FixedUpdate)에서 별도로 한 번씩 호출함.
        while (elapsed < propDefineData.GetAutoStandUpDuration)
        {
            if (this.rigid == null)
            {
                break;
            }

            // While suspended during a drag, elapsed time does not advance, so contact pauses
            // don't use up the duration; after the drag ends, suspended steps do count.
            if (IsAutoStandUpSuspendedByContact_Func())
            {
                ClampDragContactAngularVelocitySafety_Func(propDefineData);
                yield return wait;
                if (!isDraggingForAutoStandUp)
                {
                    elapsed += Time.fixedDeltaTime;
                }
                continue;
            }

            if (ActionModule_RigidStandUp_Script.IsUpright_Func(
                    this.rigid,
                    propDefineData.GetAutoStandUpAlignAxis,
                    propDefineData.GetAutoStandUpThresholdDeg,
                    propDefineData.GetAutoStandUpStopAngularVelDeg))
            {
                // Reaching upright zeroes the spin so the body doesn't overshoot past the target
                // angle.
                this.rigid.angularVelocity = 0f;
                break;
            }

            ActionModule_RigidStandUp_Script.ApplyStandUpTorque_Func(
                this.rigid,
                propDefineData.GetAutoStandUpAlignAxis,
                propDefineData.GetAutoStandUpThresholdDeg,
                propDefineData.GetAutoStandUpKp,
                propDefineData.GetAutoStandUpKd,
                propDefineData.GetAutoStandUpMaxTorque,
                propDefineData.GetAutoStandUpMaxAngularSpeedDeg,
                propDefineData.GetAutoStandUpStopAngularVelDeg);

            yield return wait;
            elapsed += Time.fixedDeltaTime;
        }

        ActionModule_RigidStandUp_Script.ClampAngularVelocity_Func(
            this.rigid,
            propDefineData.GetAutoStandUpMaxAngularSpeedDeg);
        autoStandUpRoutine = null;
    }

    /// <summary>
    /// The last target is recorded and the bath check made before the container lookup, so the
    /// trace keeps the target even when no TriggerEnter modules exist. The bath log runs after
    /// dispatch so it sees the towel result the modules produced.
    /// </summary>
    public virtual void OnTriggerEnter_Func(IModuleHost _iTrigger, string _triggerKey = null)
    {
        SetInteractionTraceLastTarget_Func(_iTrigger, _triggerKey);
        var isStage007BathEventLogTarget = IsStage007BathEventLogTarget_Func(_iTrigger, _triggerKey);

        if (!this.hostModuleRouter.TryGet_Func(ActionType.TriggerEnter, out var propCompoContainer))
        {
            return;
        }

        var dyData = PropDynamicDataContract.CreateTriggerEnter_Func(_iTrigger, _triggerKey);
        propCompoContainer.OnAction_Func(ActionType.TriggerEnter, dyData);
        TryAppendStage008BallWipeEventLog_Func(dyData);

        if (isStage007BathEventLogTarget)
        {
            TryAppendStage007BathEventLog_Func(_iTrigger, _triggerKey);
        }
    }

    /// <summary>
    /// Exits are only forwarded to modules; no trace or stage log uses them.
    /// </summary>
    public virtual void OnTriggerExit_Func(IModuleHost _iTrigger, string _triggerKey = null)
    {
        if (!this.hostModuleRouter.TryGet_Func(ActionType.TriggerExit, out var propCompoContainer))
        {
            return;
        }

        var dyData = PropDynamicDataContract.CreateTriggerExit_Func(_iTrigger, _triggerKey);
        propCompoContainer.OnAction_Func(ActionType.TriggerExit, dyData);
    }

    /// <summary>
    /// Observation listeners are notified even when no CollusionEnter container exists; only the
    /// target tracking and module dispatch depend on it.
    /// </summary>
    public void OnCollisionEnter2D_Func(Collision2D _collision2D)
    {
        if (PropCollisionPowerUtility.TryBuildObservation_Func(this, this.rigid, this.collision2D, _collision2D, null, out var observationData))
        {
            this.collisionPowerObservationObs.Notify_Func(observationData);
        }

        if (!this.hostModuleRouter.TryGet_Func(ActionType.CollusionEnter, out var propCompoContainer))
        {
            return;
        }

        // A collider without a Prop_Script parent is recorded by its transform name as both key
        // and name.
        if (_collision2D != null && _collision2D.transform != null)
        {
            var colliderTarget = _collision2D.transform.GetComponentInParent<Prop_Script>();
            if (colliderTarget != null)
            {
                SetInteractionTraceLastTarget_Func(colliderTarget, null);
            }
            else
            {
                this.interactionTraceLastTargetKey = _collision2D.transform.name;
                this.interactionTraceLastTargetName = _collision2D.transform.name;
            }
        }

        var dyData = PropDynamicDataContract.CreateCollisionEnter_Func(_collision2D);
        propCompoContainer.OnAction_Func(ActionType.CollusionEnter, dyData);
    }

    public void OnCollisionExit2D_Func(Collision2D _col)
    {
    }

    /// <summary>
    /// Same flow as the collision handler but for trigger colliders, then checks the stage-008 wipe
    /// and the stage-003 route logs.
    /// </summary>
    public void OnTriggerEnter2D_Func(Collider2D _col)
    {
        if (PropCollisionPowerUtility.TryBuildObservation_Func(this, this.rigid, this.collision2D, null, _col, out var observationData))
        {
            this.collisionPowerObservationObs.Notify_Func(observationData);
        }

        if (!this.hostModuleRouter.TryGet_Func(ActionType.TriggerEnter, out var propCompoContainer))
        {
            return;
        }

        if (_col != null)
        {
            var colliderTarget = _col.transform.GetComponentInParent<Prop_Script>();
            if (colliderTarget != null)
            {
                SetInteractionTraceLastTarget_Func(colliderTarget, null);
            }
            else
            {
                this.interactionTraceLastTargetKey = _col.transform.name;
                this.interactionTraceLastTargetName = _col.transform.name;
            }
        }

        var dyData = PropDynamicDataContract.CreateColliderTriggerEnter_Func(_col);
        propCompoContainer.OnAction_Func(ActionType.TriggerEnter, dyData);
        TryAppendStage008BallWipeEventLog_Func(dyData);
        TryAppendStage003RouteFormedEventLog_Func(_col);
    }

    /// <summary>
    /// Forwards the animation key to AniDone modules; nothing happens without that container.
    /// </summary>
    public void OnAniDone_Func(string _key)
    {
        if (!this.hostModuleRouter.TryGet_Func(ActionType.AniDone, out var propCompoContainer))
        {
            return;
        }

        var dyData = PropDynamicDataContract.CreateAnimationDone_Func(_key);
        propCompoContainer.OnAction_Func(ActionType.AniDone, dyData);
    }

    /// <summary>
    /// The previous colour is read before the result container changes state, so the log can tell
    /// Changed from SameColor.
    /// </summary>
    public void OnPropColor_Func(PropColorType _propColorType, string _triggerKey = null, float _duration = -1f)
    {
        var previousColorType = this.currentColorType;
        var dyData = PropDynamicDataContract.CreatePropColorForResult_Func(_propColorType, _duration);
        this.propResultContainer?.OnAction_Func(ActionType.PropColorChange, dyData);
        TryAppendStage005ColorEventLog_Func(_propColorType, previousColorType, _triggerKey);
    }

    public void OnActionResult_Func(DynamicData _dyData)
    {
        this.propResultContainer.OnAction_Func(ActionType.None, _dyData);
    }

    /// <summary>
    /// A Back message is dropped when the in-game system marks this prop as the outgoing transition
    /// prop; other messages go to DyDataCall modules.
    /// </summary>
    public virtual void OnSendDyData_Func(DynamicData _dydata)
    {
        if (_dydata != null
            && Evmeno_Library.IsCompare_Func(_dydata.dataKey, "Back")
            && IngameSystem_Manager.Instance.IsOutgoingTransitionProp_Func(this))
        {
            return;
        }

        if (!this.hostModuleRouter.TryGet_Func(ActionType.DyDataCall, out var propCompoContainer))
        {
            return;
        }

        propCompoContainer.OnAction_Func(ActionType.DyDataCall, _dydata);
    }

    /// <summary>
    /// Clears linear velocity only; angular velocity keeps its value.
    /// </summary>
    public void OnVelocityStop_Func()
    {
        this.rigid.linearVelocity = default;
    }

    /// <summary>
    /// With a null target it returns the container's result, or false without a container. Another
    /// prop as target always gives false, and this prop without a container gives true.
    /// </summary>
    public bool IsStateResult_Func(Prop_Script _targetPropClass)
    {
        if (_targetPropClass != null)
        {
            if (this != _targetPropClass)
            {
                return false;
            }
            else
            {
                if (this.propResultContainer == null)
                {
                    return true;
                }
            }
        }
        else
        {
            if (this.propResultContainer == null)
            {
                return false;
            }
        }

        return this.propResultContainer.IsStateResult_Func();
    }

    public void SetInputable_Func(bool _isInputable)
    {
        this.inputControllerClass?.SetInputable_Func(_isInputable);
    }

    /// <summary>
    /// Stops stand-up work and clears drag tracking before hiding. Modules are deactivated only
    /// outside initialisation.
    /// </summary>
    public virtual void Deactivate_Func(bool _isInit = false)
    {
        if (this.autoStandUpRoutine != null)
        {
            StopCoroutine(this.autoStandUpRoutine);
        }

        this.autoStandUpRoutine = null;
        ClearDragSafetyTracking_Func();

        if (!_isInit)
        {
            this.hostModuleRouter.DeactivateAll_Func(_isInit);
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// DragProp adds the 4096 mask value to each child collider's excludeLayers, and Obstacle
    /// clears excludeLayers to 0 when the IsContain_Func check with 0 fails. The child collider
    /// lookup uses Unity's default, which skips inactive children.
    /// </summary>
    public void CheckDragProp_Func()
    {
        if (this.isObstacle)
        {
            this.obstacleType = ObstacleType.Obstacle;
        }

        var colArr = this.transform.GetComponentsInChildren<Collider2D>();

        foreach (var col in colArr)
        {
            if (this.obstacleType == ObstacleType.DragProp)
            {
                if (!LayerMask_C.IsContain_Func(col.excludeLayers, 4096))
                {
                    col.excludeLayers = col.excludeLayers | 4096;
                }
            }
            else if (this.obstacleType == ObstacleType.Obstacle)
            {
                if (!LayerMask_C.IsContain_Func(col.excludeLayers, 0))
                {
                    col.excludeLayers = 0;
                }
            }
        }
    }

    #endregion

    #region 디버그기능

    /// <summary>
    /// Simulates an animation-done signal with the given key.
    /// </summary>
    public void CallAni_Func(string _key)
    {
        this.OnAniDone_Func(_key);
    }

    /// <summary>
    /// Builds an event-key message and passes it through OnSendDyData_Func, so the Back filter also
    /// applies here.
    /// </summary>
    public void CallEvtToDyData_Func(string _key)
    {
        CallEvtToDyData_Func(_key, null);
    }

    public void CallEvtToDyData_Func(string _key, string _value)
    {
        var dyData = PropDynamicDataContract.CreateEventKey_Func(_key, _value);
        OnSendDyData_Func(dyData);
    }

    #endregion

    /// <summary>
    /// DragBegin and Dargging mark a release velocity as pending.
    /// </summary>
    private static bool IsDragVelocityPendingAction_Func(ActionType _actionType)
    {
        return _actionType == ActionType.DragBegin || _actionType == ActionType.Dargging;
    }

    /// <summary>
    /// These actions start or continue drag safety tracking; only Dargging keeps the contact state.
    /// </summary>
    private static bool IsDragSafetyTrackingAction_Func(ActionType _actionType)
    {
        return _actionType == ActionType.MouseDown
            || _actionType == ActionType.DragBegin
            || _actionType == ActionType.Dargging;
    }

    /// <summary>
    /// Either of these ends the drag, so a DragEnd followed by MouseUp runs release handling only
    /// on the first.
    /// </summary>
    private static bool IsDragReleaseAction_Func(ActionType _actionType)
    {
        return _actionType == ActionType.DragEnd || _actionType == ActionType.MouseUp;
    }

    #region IModuleComponent 구현

    void IModuleComponent.Init_Func(Prop_Script _propClass) { }
    void IModuleComponent.Activate_Func() { }
    /// <summary>
    /// Lets this prop act as a module. Only the five press and drag input types are mapped, and
    /// each goes back through OnAction_Func by way of the input model.
    /// </summary>
    void IModuleComponent.OnAction_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        switch (_actionType.GetInputType())
        {
            case InputType.MouseDown:  ((InputController_Script.IInputModel)this).OnMouseDown_Func(); break;
            case InputType.DragBegin:  ((InputController_Script.IInputModel)this).OnDragBegin_Func(); break;
            case InputType.Dargging:   ((InputController_Script.IInputModel)this).OnDragging_Func(); break;
            case InputType.DragEnd:    ((InputController_Script.IInputModel)this).OnDragEnd_Func(); break;
            case InputType.MouseUp:    ((InputController_Script.IInputModel)this).OnMouseUp_Func(); break;
        }
    }
    void IModuleComponent.Deactivate_Func(bool _isInit = false) { }

    #endregion

    #region InputController_Script.IInputModel 구현

    /// <summary>
    /// Each input callback becomes the matching ActionType on the shared OnAction_Func pipeline.
    /// </summary>
    void InputController_Script.IInputModel.OnMouseDown_Func() { this.OnAction_Func(ActionType.MouseDown); }
    void InputController_Script.IInputModel.OnDragBegin_Func() { this.OnAction_Func(ActionType.DragBegin); }
    void InputController_Script.IInputModel.OnDragging_Func() { this.OnAction_Func(ActionType.Dargging); }
    void InputController_Script.IInputModel.OnDragEnd_Func() { this.OnAction_Func(ActionType.DragEnd); }
    void InputController_Script.IInputModel.OnMouseUp_Func() { this.OnAction_Func(ActionType.MouseUp); }
    void InputController_Script.IInputModel.OnMouseEnter_Func() { this.OnAction_Func(ActionType.MouseEnter); }
    void InputController_Script.IInputModel.OnMouseExit_Func() { this.OnAction_Func(ActionType.MouseExit); }

    #endregion

    #region IDynamicValue 구현
    /// <summary>
    /// The dynamic key is the literal interface name produced by nameof.
    /// </summary>
    string IDynamicValue.GetDyKey => nameof(IModuleHost);

    #endregion
}
