using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.InputSystem;
using EventDriven;
using UnityEngine;

/// <summary>
/// 출입문 캐릭터 프리팹 공용 스크립트입니다.
/// 초인종이 눌리면 검사 애니메이션을 재생하고, 문 앞 프롭이 목표와 맞는지에 따라 결과 애니메이션을 재생합니다.
/// </summary>
public class S14_DoorChar_Script : Character_Script, InputController_Script.IGetInputController, IGetTrf, IGetRigid, IGetSrdr, IGetCollider2D
{
    #region Variables
    // 초인종 상호작용 진행 상태입니다.
    private enum BellInteractionState
    {
        /// <summary>
        /// Values are spaced by 10; only None counts as idle in IsBellInteractionPlaying.
        /// </summary>
        None = 0,
        NoFood = 10,
        Inspecting = 20,
        WaitingResult = 30
    }

    // 초인종 검사 애니메이션의 완료 키와 이름입니다.
    private const string InspectDoneKey = "In";
    /// <summary>
    /// The clip name differs from its completion key; OnAniDone_Func matches on InspectDoneKey.
    /// </summary>
    private const string InspectAniName = "14_Mouse_In";

    // 문 앞 프롭이 없을 때 재생할 애니메이션 이름입니다.
    private const string NoFoodAniName = "14_Mouse_No";

    // 문 앞 프롭이 정답이 아닐 때 재생할 애니메이션 이름입니다.
    private const string NopeAniName = "14_Mouse_Nope";

    // 문 앞 프롭이 정답일 때 재생할 애니메이션 이름입니다.
    private const string YesAniName = "14_Mouse_Yes";

    // 쥐 캐릭터 애니메이션에서 키프레임으로 호출하는 프롭 동작 키입니다.
    private const string LiftPropKey = "들어올림";
    /// <summary>
    /// Event keys from animation keyframes must match these strings exactly.
    /// </summary>
    private const string PropChangeKey = "PropChange";
    private const string PutDownPropKey = "내려놓기";
    private const string PropDropKey = "PropDrop";

    // 결과 애니메이션의 완료 키입니다.
    private const string NoFoodDoneKey = "No";
    private const string NopeDoneKey = "Nope";
    private const string YesDoneKey = "Yes";

    // 출입구 진입 구간과 캐릭터 손에 홀드 중일 때의 프롭 정렬 그룹 순서입니다.
    private const int EnteringPropSortingGroupOrder = 22;
    private const int HoldingPropSortingGroupOrder = 31;
    private const int DroppedPropSortingGroupOrder = 46;

    // 출입문 쥐가 잡고 있는 프롭과 중력 설정 액션입니다.
    [SerializeField]
    private Prop_Script catchedPropClass;
    [SerializeField]
    private ActionModule_RigidGravitySet_Script rigidGravitySetScript;

    // 출발 프롭의 트리거를 감지하는 전담 스크립트입니다.
    [SerializeField]
    private PropTrigger_Script propTriggerScript;

    // 출입문 앞에 들어온 프롭을 관리하는 전담 스크립트입니다.
    [SerializeField]
    private S14_TakePropCallbackInDoor_Script takePropCallbackInDoorScript;
    
    // 캐릭터 스프라이트의 부모를 변경시키는 전담 스크립트입니다.
    [SerializeField]
    private ActionModule_SetParent_Script setParentScript;

    // 출입문 쥐의 애니메이션 컴포넌트입니다.
    [SerializeField]
    private Animation doorAnimation;

    // 초인종 클릭 → 검사 → 결과 분기(빈손/정답/오답)의 진행 상태입니다.
    private BellInteractionState bellInteractionState = BellInteractionState.None;
    private Prop_Script lockedBellPropClass;
    private InputController_Script lockedBellInputControllerClass;
    #endregion

    #region Get, Set
    /// <summary>
    /// Any state other than None blocks new bell presses.
    /// </summary>
    private bool IsBellInteractionPlaying => bellInteractionState != BellInteractionState.None;

    public Transform TargetTrf => catchedPropClass.transform;

    public Rigidbody2D GetRigid => catchedPropClass.GetRigid;

    public SpriteRenderer GetSrdr_Func(bool _isOptional = false)
    {
        return catchedPropClass.GetSrdr;
    }

    public Collider2D GetCollider2D => catchedPropClass.GetCollision2D;

    /// <summary>
    /// Looked up on every read rather than cached.
    /// </summary>
    public InputController_Script GetInputControllerClass => catchedPropClass.GetComponent<InputController_Script>();
    #endregion

    #region Func
    // 출입문 쥐는 드래그를 막지 않습니다.
    public override bool IsBlockDrag => false;

    // 트리거된 프롭을 출입문 프롭 관리 스크립트에 넘깁니다.
    protected override void OnTriggerEnter_Func(Prop_Script _propClass, string _key = null)
    {
        // Replaces the base trigger handling completely; this door only records the prop and never
        // runs the base reaction.
        takePropCallbackInDoorScript.SetProp_Func(_propClass);
    }

    // 초인종 요청을 받아 검사 애니메이션을 시작합니다.
    public bool CallBell_Func()
    {
        // Presses during an inspection or result are rejected and logged, so a single judgement
        // runs at a time.
        if (IsBellInteractionPlaying)
        {
            OnStageDetailEventLog_Func("BellState", "Pressed", "Blocked_Busy");
            return false;
        }

        if (takePropCallbackInDoorScript == null)
        {
            OnStageDetailEventLog_Func("BellState", "Pressed", "Blocked_SetupError");
            return false;
        }

        // State is reset on a missing clip, so a broken setup does not leave the bell stuck.
        if (!TryGetDoorAnimationClip_Func(InspectAniName, out AnimationClip inspectClip))
        {
            ClearBellInteraction_Func();
            OnStageDetailEventLog_Func("BellState", "Pressed", "Blocked_MissingAnimation");
            return false;
        }

        // The state is set before playing so a completion callback fired during Play already sees
        // Inspecting.
        bellInteractionState = BellInteractionState.Inspecting;
        Evmeno_Library.Play_Func(doorAnimation, inspectClip);
        OnStageDetailEventLog_Func("BellState", "Pressed", "Inspecting");

        return true;
    }

    // 출입문 애니메이션 컴포넌트와 클립을 안전하게 확인합니다.
    private bool TryGetDoorAnimationClip_Func(string _clipName, out AnimationClip _clip)
    {
        _clip = null;

        // Falls back to an Animation on the same object and caches it.
        if (doorAnimation == null)
            doorAnimation = GetComponent<Animation>();

        if (doorAnimation == null)
            return false;

        _clip = doorAnimation.GetClip(_clipName);

        if (_clip == null)
            return false;

        return true;
    }

    // 클립이 있으면 출입문 애니메이션을 재생합니다.
    private bool TryPlayDoorAnimation_Func(string _clipName)
    {
        if (!TryGetDoorAnimationClip_Func(_clipName, out AnimationClip clip))
            return false;

        Evmeno_Library.Play_Func(doorAnimation, clip);
        return true;
    }

    // 부모 Character_Script의 콜백을 받고, 검사 완료 시 문 앞 프롭을 목표 결과와 비교합니다.
    public override void OnAniDone_Func(string _key)
    {
        // The inspect-done key branches on state: NoFood clears, Inspecting judges, anything else
        // goes to the base.
        if (Evmeno_Library.IsCompare_Func(_key, InspectDoneKey))
        {
            if (bellInteractionState == BellInteractionState.NoFood)
            {
                ClearNoFoodBellInteraction_Func();
                return;
            }

            if (bellInteractionState == BellInteractionState.Inspecting)
            {
                CallBellResultByCurrentProp_Func();
                return;
            }

            base.OnAniDone_Func(_key);
            return;
        }

        // Both the clip name and the short done key end the empty-hands result, whichever arrives.
        if (Evmeno_Library.IsCompare_Func(_key, NoFoodAniName))
        {
            ClearNoFoodBellInteraction_Func();
            return;
        }

        if (Evmeno_Library.IsCompare_Func(_key, NoFoodDoneKey))
        {
            ClearNoFoodBellInteraction_Func();
            return;
        }

        if (Evmeno_Library.IsCompare_Func(_key, NopeAniName)
            || Evmeno_Library.IsCompare_Func(_key, NopeDoneKey))
        {
            // The base handles the result before cleanup; the wrong prop's input is restored.
            base.OnAniDone_Func(_key);
            ClearBellInteraction_Func();
            return;
        }

        if (Evmeno_Library.IsCompare_Func(_key, YesAniName)
            || Evmeno_Library.IsCompare_Func(_key, YesDoneKey))
        {
            base.OnAniDone_Func(_key);
            // On success the prop's input stays disabled, because the door keeps the matched prop.
            ClearBellInteraction_Func(false);
            return;
        }
        
        base.OnAniDone_Func(_key);
    }

    // 키프레임 이벤트 키에 따라 프롭 정렬 그룹 순서를 바꿉니다.
    public override void CallEvtToDyData_Func(string _key)
    {
        // On lift, the prop at the door moves to the entering layer before base handling moves it.
        if (Evmeno_Library.IsCompare_Func(_key, LiftPropKey))
        {
            if (takePropCallbackInDoorScript.TryGetTriggeredProp_Func(out Prop_Script rootPropClass))
                SetPropSortingGroupOrder_Func(rootPropClass, EnteringPropSortingGroupOrder);
        }
        else if (Evmeno_Library.IsCompare_Func(_key, PropChangeKey))
        {
            SetPropSortingGroupOrder_Func(catchedPropClass, HoldingPropSortingGroupOrder);
        }

        base.CallEvtToDyData_Func(_key);

        // Holding is set again after the base, because base handling may reset the order.
        if (Evmeno_Library.IsCompare_Func(_key, PropChangeKey))
        {
            SetPropSortingGroupOrder_Func(catchedPropClass, HoldingPropSortingGroupOrder);
            return;
        }

        if (Evmeno_Library.IsCompare_Func(_key, PutDownPropKey))
        {
            SetPropSortingGroupOrder_Func(catchedPropClass, DroppedPropSortingGroupOrder);
        }
    }

    // 검사 완료 시 문 앞 프롭에 따라 빈손, 정답, 오답 결과를 처리합니다.
    private void CallBellResultByCurrentProp_Func()
    {
        // Absence is signalled by the null out value, so the bool result is not needed.
        takePropCallbackInDoorScript.TryGetTriggeredProp_Func(out Prop_Script triggeredPropClass);

        if (triggeredPropClass == null)
        {
            // NoFood is set before playing so the No completion, or a repeated In key, clears
            // correctly.
            bellInteractionState = BellInteractionState.NoFood;
            OnStageDetailEventLog_Func("DoorResponse", "NoProp", "NoFood");

            // 빈손 애니메이션을 재생하고, 재생할 수 없으면 바로 초기화합니다.
            if (!TryPlayDoorAnimation_Func(NoFoodAniName))
                ClearBellInteraction_Func();
            return;
        }

        // Set before judging so a repeated In completion cannot judge twice.
        bellInteractionState = BellInteractionState.WaitingResult;
        string judgeKey = GetPropEventLogKey_Func(triggeredPropClass);

        // 검사 완료 시점에 문 앞 프롭을 확인해 정답/오답을 처리합니다.
        if (IsCurrentPropTarget_Func(triggeredPropClass))
        {
            OnStageDetailEventLog_Func("DoorResponse", judgeKey, "Correct");
            OnStageDetailEventLog_Func("CharacterMatched", judgeKey, "True");

            lockedBellPropClass = triggeredPropClass;
            // Falls back to GetComponent when the prop exposes no controller.
            lockedBellInputControllerClass = triggeredPropClass.GetInputControllerClass != null ? triggeredPropClass.GetInputControllerClass : triggeredPropClass.GetComponent<InputController_Script>();

            // An active drag is released first so the player cannot keep moving a prop the door is
            // taking.
            ReleaseCurrentDragIfMatched_Func(triggeredPropClass, lockedBellInputControllerClass);
            lockedBellInputControllerClass?.SetInputable_Func(false);

            // Pins the judged prop so later triggers at the door cannot replace it during the
            // success animation.
            takePropCallbackInDoorScript.SetForcedProp_Func(triggeredPropClass);

            // Success is routed through dynamic data with the Yes key instead of playing the Yes
            // clip directly.
            base.CallEvtToDyData_Func(YesDoneKey);
        }
        else
        {
            string wrongJudgeKey = GetPropEventLogKey_Func(triggeredPropClass);
            OnStageDetailEventLog_Func("DoorResponse", wrongJudgeKey, "Wrong");
            OnStageDetailEventLog_Func("CharacterMatched", wrongJudgeKey, "False");

            if (!TryPlayDoorAnimation_Func(NopeAniName))
                ClearBellInteraction_Func();
        }
    }

    // 현재 트리거된 프롭이 이 출입문의 목표 프롭 결과 상태와 같은지 확인합니다.
    private bool IsCurrentPropTarget_Func(Prop_Script _propClass)
    {
        if (_propClass == null)
            return false;

        Prop_Script expectedPropClass = GetTargetProp;

        if (expectedPropClass == null)
            return false;

        // Currently always true, so every door compares prop states.
        if (!IsExchangeDoor_Func())
            return false;

        // Matches by result state against the target, not by object identity.
        return _propClass.IsStateResult_Func(expectedPropClass);
    }

    // 전환 출입문 여부입니다. 모든 출입문을 통과시킵니다.
    private bool IsExchangeDoor_Func()
    {
        return true;
    }

    // 프롭의 정렬 그룹 순서를 지정합니다.
    private void SetPropSortingGroupOrder_Func(Prop_Script _propClass, int _sortingOrder)
    {
        if (_propClass == null)
            return;

        _propClass.SetSortingGroupOrder_Func(_sortingOrder);
    }

    // 정답이 확정된 드래그는 직접 배치 전에 해제하고, 프롭의 속도를 멈춥니다.
    private void ReleaseCurrentDragIfMatched_Func(Prop_Script _propClass, InputController_Script _inputControllerClass)
    {
        if (_propClass == null || _inputControllerClass == null)
            return;

        InputSystem_Manager inputManager = InputSystem_Manager.Instance;

        if (inputManager == null)
            return;

        // Only the drag on this prop is ended; another object's drag is left alone.
        if (inputManager.GetCurrentInputControllerClass != _inputControllerClass)
            return;

        if (inputManager.IsDragging)
            inputManager.OnDragEnd_Func();

        // Checked again because OnDragEnd_Func may already have released the controller.
        if (inputManager.GetCurrentInputControllerClass == _inputControllerClass)
            inputManager.OnMouseUp_Func();

        Rigidbody2D targetRigid = _propClass.GetRigid;

        if (targetRigid != null)
        {
            // Stops leftover fling velocity so the prop does not drift once it is handed over.
            targetRigid.linearVelocity = Vector2.zero;
            targetRigid.angularVelocity = 0.0f;
        }
    }

    // 빈손 결과가 끝나면 캐시된 프롭을 비우고 상호작용을 초기화합니다.
    private void ClearNoFoodBellInteraction_Func()
    {
        takePropCallbackInDoorScript?.ClearCachedProp_Func();

        ClearBellInteraction_Func();
    }

    // 잠근 프롭의 입력을 필요하면 복원하고 초인종 상호작용 상태를 초기화합니다.
    private void ClearBellInteraction_Func(bool _isRestoreLockedPropInputable = true)
    {
        // Restoring input is the default; only the success path passes false to keep the prop
        // locked.
        if (_isRestoreLockedPropInputable && lockedBellInputControllerClass != null)
            lockedBellInputControllerClass.SetInputable_Func(true);

        lockedBellPropClass = null;
        lockedBellInputControllerClass = null;
        // The forced prop is always released here, even when input is not restored.
        takePropCallbackInDoorScript?.ClearForcedProp_Func();
        bellInteractionState = BellInteractionState.None;
    }

    // 출입문 상세 로그를 기록합니다.
    private void OnStageDetailEventLog_Func(string _detailKey, string _value, string _result)
    {
        if (IngameSystem_Manager.Instance == null)
            return;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(
            _detailKey,
            GetStageDetailEventLogTargetKey_Func(),
            _value,
            _result);
    }

    // 스테이지 14에서 이 출입문 자체가 기록하는 판정 주체 이름입니다.
    private string GetStageDetailEventLogTargetKey_Func()
    {
        string keyName = GetKey;

        // The default key equal to the base class name is treated as unset, falling back to the
        // object name.
        if (!Evmeno_Library.IsNullOrWhiteSpace_Func(keyName) && keyName != nameof(Character_Script))
            return keyName;

        return gameObject != null ? gameObject.name : string.Empty;
    }

    // 판정 로그에서 프롭을 식별하는 키는 프롭 키를 우선 사용하고, 없으면 표시 이름으로 대체합니다.
    private static string GetPropEventLogKey_Func(Prop_Script _propClass)
    {
        if (_propClass == null)
            return "NoProp";

        if (!Evmeno_Library.IsNullOrWhiteSpace_Func(_propClass.GetPropKey))
            return _propClass.GetPropKey;

        // May return an empty display name; no object-name fallback, unlike stage 13 logging.
        return _propClass.GetPropName;
    }
    #endregion
}
