/*
 * Runs the stage's conveyor rail: a coroutine started on activation slides each prop in
 * propListOnRail to the right while the rail flag is on, and trigger callbacks add props to that
 * list and remove them from it. The bake-start and bake-done dynamic-data messages each toggle the
 * rail, so props stop while baking and move again afterward. The first bake outcome of a cycle is
 * latched in firstBakeResultKey and then applied to the props inside the bake machine's trigger
 * ranges. It can also swap a matching prop for a memory gem once per run, sends stage-detail event
 * logs, and plays the camera and dialogue sequence on clear.
 */
using System.Collections;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using UnityEngine;
using UnityEngine.Rendering;
using VirtuosoChallenge;

public class S15_Stage_Script : StageSystem_Script, IReceiveDyData, ICatch_C, IModuleHost, IDynamicValue
{
    [SerializeField]
    private ModuleComponentContainer dyDataModuleCompoContainer;

    /// <summary>
    /// Used three ways: as world units per second in Move_Func, as the rail animation speed, and
    /// times 100 as the push force given to a prop leaving the rail.
    /// </summary>
    [SerializeField]
    private float moveSpeed = 0.1f;

    /// <summary>
    /// Props the rail is carrying right now. Init_Func replaces any serialized contents with a new
    /// empty list.
    /// </summary>
    [SerializeField]
    private System.Collections.Generic.List<Prop_Script> propListOnRail;

    [SerializeField]
    private Animation railAnim;

    [SerializeField]
    private Character_Script charClass;

    [SerializeField]
    private Animation formMachineAni;

    [SerializeField]
    private Transform memoryGemSpawnPointTrf;

    [SerializeField]
    private Sprite memoryGemFormSprite;

    [SerializeField]
    private string memoryGemFormKey = string.Empty;

    [SerializeField]
    private PropColorType memoryGemColorType = PropColorType.Violet;

    /// <summary>
    /// Changed only by OnRailControl_Func, which flips it. Activate_Func sets it false first so
    /// that its own toggle call turns the rail on.
    /// </summary>
    private bool isRailActivate = false;

    /// <summary>
    /// Limits memory gem creation to one per activation and is cleared in Activate_Func.
    /// </summary>
    private bool isMemoryGemCreatedThisRun = false;

    private S15_FormMachineProp_Script formMachinePropClass;

    private S15_PaintingMachineProp_Script paintingMachinePropClass;

    /// <summary>
    /// Only one gravity scale is kept, for the memory gem currently on the rail, so it can be
    /// restored when the gem leaves.
    /// </summary>
    private bool isMemoryGemRailGravityScaleCached = false;

    private float memoryGemRailGravityScale = 0f;

    /// <summary>
    /// Empty means no bake result has been accepted yet in the current bake cycle.
    /// </summary>
    private string firstBakeResultKey = string.Empty;

    public string GetDyKey { get; }

    public string GetKey { get; }

    public Transform GetTrf { get; }

    GameObject ICatch_C.GetObj => gameObject;

    string ICatch_C.GetCatchName => "S15_Rail";





    public override void Init_Func()
    {
        base.Init_Func();

        propListOnRail = new System.Collections.Generic.List<Prop_Script>();
        // Machine lookups stay cached once found; the call in Activate_Func only retries ones
        // still null.
        RefreshMachineCache_Func();
        dyDataModuleCompoContainer.Init_Func(null);
    }


    public override void Activate_Func()
    {
        base.Activate_Func();

        dyDataModuleCompoContainer.Activate_Func();
        // Clears the per-run state so a reactivated stage starts with no latched bake result, no
        // gem made and no cached gravity.
        isRailActivate = false;
        isMemoryGemCreatedThisRun = false;
        isMemoryGemRailGravityScaleCached = false;
        memoryGemRailGravityScale = 0f;
        firstBakeResultKey = string.Empty;
        RefreshMachineCache_Func();

        // The flag was just set false, so this toggle turns the rail on and starts its animation.
        OnRailControl_Func();
        Coroutine_C.StartCoroutine_Func(Move_Func());
    }

    private IEnumerator Move_Func()
    {
        while (true)
        {
            // Yields first, so each pass of the loop runs once per frame.
            yield return null;

            if (isRailActivate == true)
            {
                // 역순 루프로 OnTrigger에서 RemoveAt이 일어나도 Enumerator 오류 없이 안전하게 처리
                for (int i = propListOnRail.Count - 1; i >= 0; i--)
                {
                    Prop_Script propClass = propListOnRail[i];
                    // A destroyed prop compares equal to null in Unity, so it is dropped from the
                    // list instead of being moved.
                    if (propClass == null)
                    {
                        propListOnRail.RemoveAt(i);
                        continue;
                    }
                    // Moves in world space so the prop's rotation doesn't matter; with moveSpeed
                    // 0.1 a prop travels 0.1 units per second whatever the frame rate.
                    propClass.transform.Translate(Vector2.right * moveSpeed * Time.deltaTime, Space.World);
                }
            }
        }
    }

    public void OnSendDyData_Func(DynamicData _dydata)
    {
        if (_dydata.IsCompareKey_Func("굽기시작") == true)
        {
            OnStage15ProcessStepChangedEventLog_Func("Bake", "BakeMachine", "Started");
            // Clears the latch so the first bake result of this new cycle can be accepted by
            // TryAcceptFirstBakeResult_Func.
            firstBakeResultKey = string.Empty;
            for (int i = propListOnRail.Count - 1; i >= 0; i--)
            {
                Prop_Script propClass = propListOnRail[i];
                S15_Prop_Script stage15PropClass = propClass as S15_Prop_Script;
                if (stage15PropClass == null)
                    continue;

                stage15PropClass.OnBakeCycleStart_Func();
            }

            // The rail is normally running here, so this toggle stops it for the bake; the done
            // message below toggles it back on.
            OnRailControl_Func();
        }
        else if (_dydata.IsCompareKey_Func("굽기완료") == true)
        {
            OnStage15ProcessStepChangedEventLog_Func("Bake", "BakeMachine", "Done");
            OnRailControl_Func();
        }

        // Every message is forwarded to the modules, including keys neither branch matched.
        dyDataModuleCompoContainer.OnAction_Func(EventDriven.ActionType.DyDataCall, _dydata);
    }


    public void OnTriggerEnter2D_Func(Collider2D _col)
    {
        S15_Prop_Script propClass;
        // Only stage props of type S15_Prop_Script are taken onto the rail.
        if (Evmeno_Library.TryGetComponent_Func(_col.gameObject, out propClass, false, false) == false)
            return;
        // TryAddNew_Func gives false for a prop already in the list, so a repeat enter does not
        // log or reset it a second time.
        if (Evmeno_Library.TryAddNew_Func(propListOnRail, propClass) == false)
            return;

        propClass.SetStageClass_Func(this);
        // Props can't be dragged while on the rail; OnTriggerExit_Func gives input back.
        propClass.SetInputable_Func(false);
        OnStage15ProcessStepChangedEventLog_Func("Create", propClass.GetStage15EventLogKey_Func(), "EnteredRail");
        OnStage15CraftOutputStateEventLog_Func(propClass, "Created");

        // If the player is holding this prop, the drag is released so the rail can carry it.
        if (InputSystem_Manager.Instance.GetCurrentInputControllerClass == propClass.GetInputControllerClass)
        {
            InputSystem_Manager.Instance.OnMouseUp_Func();
        }
    }


    public void OnTriggerExit_Func(IModuleHost _iModuleHost, string _key = null)
    {
        Prop_Script propClass = _iModuleHost as Prop_Script;
        if (propClass == null)
            return;
        // A prop not on the rail list is ignored, so a stray exit changes nothing.
        if (Evmeno_Library.TryRemove_Func(propListOnRail, propClass) == false)
            return;

        Rigidbody2D rigid = propClass.GetRigid;
        if (rigid != null)
        {
            // Gives a memory gem back the gravity it lost in PrepareMemoryGemOnRail_Func, then
            // clears the single cache slot.
            if (propClass is MemoryGem_Script && isMemoryGemRailGravityScaleCached == true)
            {
                rigid.gravityScale = memoryGemRailGravityScale;
                isMemoryGemRailGravityScaleCached = false;
                memoryGemRailGravityScale = 0f;
            }

            // Pushes the prop on in the rail's direction; at moveSpeed 0.1 the force is 10.
            rigid.AddForce(Vector3.right * moveSpeed * 100f);
        }

        propClass.SetInputable_Func(true);
    }


    /// <summary>
    /// Toggles instead of setting, so callers have to pair their calls: activation turns it on,
    /// bake start turns it off, bake done turns it on again.
    /// </summary>
    public void OnRailControl_Func()
    {
        // 플래그를 토글하여 Move_Func 코루틴이 자동으로 이동 처리
        isRailActivate = !isRailActivate;

        if (isRailActivate == true)
        {
            // Plays the rail animation at moveSpeed so it matches how fast props move.
            Evmeno_Library.Play_Func(railAnim, false, false, moveSpeed);
        }
        else
        {
            railAnim.Stop();
        }
    }


    public void OnTriggerEnter_Func(IModuleHost _iModuleHost, string _key = null)
    {
    }


    public void OnCollisionExit2D_Func(Collision2D _col)
    {
    }


    public void OnCollisionEnter2D_Func(Collision2D _col)
    {
    }

    /// <summary>
    /// Accepts the first key of a cycle and after that only the same key. Example: after a fail is
    /// latched, a later success gets false while another fail gets true.
    /// </summary>
    public bool TryAcceptFirstBakeResult_Func(string _resultKey)
    {
        if (Evmeno_Library.IsNullOrWhiteSpace_Func(firstBakeResultKey) == true)
        {
            firstBakeResultKey = _resultKey;
            return true;
        }

        return firstBakeResultKey == _resultKey;
    }

    public bool TryHandleFirstBakeFailToRange_Func(S15_Prop_Script _triggeredPropClass, IModuleHost _bakeMachineHost)
    {
        // A result that doesn't match the latched one is skipped, yet the method still returns
        // true, as it does on every path.
        if (TryAcceptFirstBakeResult_Func("굽기실패") == false)
            return true;

        // Uses the stage's own child bake machine if one is found, and otherwise the host that
        // reported the fail.
        Transform bakeMachineTrf = GetBakeMachineTrf_Func();
        if (bakeMachineTrf == null && _bakeMachineHost != null)
            bakeMachineTrf = _bakeMachineHost.GetTrf;

        System.Collections.Generic.List<S15_Prop_Script> bakeRangePropList = GetBakeRangePropList_Func(_triggeredPropClass, bakeMachineTrf);
        for (int i = 0; i < bakeRangePropList.Count; i++)
            bakeRangePropList[i].TryApplyBakeFailFromCycle_Func(_bakeMachineHost);

        return true;
    }

    /// <summary>
    /// Same flow as the fail handler, but it takes the machine only from the stage's children.
    /// </summary>
    public bool TryHandleFirstBakeSuccessToRange_Func(S15_Prop_Script _triggeredPropClass)
    {
        if (TryAcceptFirstBakeResult_Func("굽기성공") == false)
            return true;

        System.Collections.Generic.List<S15_Prop_Script> bakeRangePropList = GetBakeRangePropList_Func(_triggeredPropClass, GetBakeMachineTrf_Func());
        for (int i = 0; i < bakeRangePropList.Count; i++)
            bakeRangePropList[i].TryApplyBakeSuccessFromCycle_Func();

        return true;
    }

    /// <summary>
    /// Gathers the props in each trigger range under the bake machine. Example: ranges A={p1,p2}
    /// and B={p3} with p3 triggered give {p3}; if p3 is in neither range, all of {p1,p2,p3} are
    /// used; with no machine or no props at all, only the triggered prop is used.
    /// </summary>
    private System.Collections.Generic.List<S15_Prop_Script> GetBakeRangePropList_Func(S15_Prop_Script _triggeredPropClass, Transform _bakeMachineTrf)
    {
        System.Collections.Generic.List<S15_Prop_Script> bakeRangePropList = new System.Collections.Generic.List<S15_Prop_Script>();
        System.Collections.Generic.List<S15_Prop_Script> fallbackPropList = new System.Collections.Generic.List<S15_Prop_Script>();

        if (_bakeMachineTrf != null)
        {
            ConditionCompo_OnTrigger_Script[] triggerCompoArr = _bakeMachineTrf.GetComponentsInChildren<ConditionCompo_OnTrigger_Script>(true);
            for (int i = 0; i < triggerCompoArr.Length; i++)
            {
                System.Collections.Generic.List<Prop_Script> rangePropList = triggerCompoArr[i].GetPropList_Func();
                if (rangePropList == null)
                    continue;

                System.Collections.Generic.List<S15_Prop_Script> stage15RangePropList = new System.Collections.Generic.List<S15_Prop_Script>();
                for (int j = 0; j < rangePropList.Count; j++)
                {
                    S15_Prop_Script stage15PropClass = rangePropList[j] as S15_Prop_Script;
                    if (stage15PropClass == null)
                        continue;

                    Evmeno_Library.TryAddNew_Func(stage15RangePropList, stage15PropClass);
                    Evmeno_Library.TryAddNew_Func(fallbackPropList, stage15PropClass);
                }

                // Only ranges that hold the triggered prop add their props to the main result.
                if (rangePropList.Contains(_triggeredPropClass) == true)
                {
                    for (int j = 0; j < stage15RangePropList.Count; j++)
                        Evmeno_Library.TryAddNew_Func(bakeRangePropList, stage15RangePropList[j]);
                }
            }
        }

        // When no range held the triggered prop, every prop seen in any range is used.
        if (Evmeno_Library.IsHave_Func(bakeRangePropList, 1) == false)
            bakeRangePropList.AddRange(fallbackPropList);

        if (Evmeno_Library.IsHave_Func(bakeRangePropList, 1) == false)
            Evmeno_Library.TryAddNew_Func(bakeRangePropList, _triggeredPropClass);

        return bakeRangePropList;
    }

    private Transform GetBakeMachineTrf_Func()
    {
        // Checks the grouped path first, then a direct child.
        Transform bakeMachineTrf = transform.Find("Machine_Group/BakeMachine");
        if (bakeMachineTrf == null)
            bakeMachineTrf = transform.Find("BakeMachine");

        return bakeMachineTrf;
    }


    public bool TryCreateMemoryGem_Func(S15_Prop_Script _propClass)
    {
        if (_propClass == null)
            return false;
        // The prop must match the configured form key, sprite and color before a gem is made.
        if (_propClass.IsMemoryGemRecipe_Func(memoryGemFormKey, memoryGemFormSprite, memoryGemColorType) == false)
            return false;

        return CreateMemoryGemOnRail_Func(_propClass);
    }


    public bool TryHandleInstantiate_Func(ActionModule_Instantiate_Script _moduleClass, Prop_Script _instantiatePropClass, Transform _parentTrf)
    {
        // Returns false for every call.
        return false;
    }





    private bool IsStage015EventLogAvailable_Func()
    {
        // Event logs are sent only when the ingame manager exists and the current stage ID equals
        // 14.
        return IngameSystem_Manager.Instance != null && IngameSystem_Manager.Instance.GetCurrentStageID == 14;
    }

    /// <summary>
    /// Blank arguments are swapped for fixed defaults so each log field has a value.
    /// </summary>
    public void OnStage15ProcessStepChangedEventLog_Func(string _step, string _targetKey, string _result)
    {
        if (IsStage015EventLogAvailable_Func() == false)
            return;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("ProcessStepChanged",
            Evmeno_Library.IsNullOrWhiteSpace_Func(_targetKey) == false ? _targetKey : "Stage015Craft",
            Evmeno_Library.IsNullOrWhiteSpace_Func(_step) == false ? _step : "Unknown",
            Evmeno_Library.IsNullOrWhiteSpace_Func(_result) == false ? _result : "Changed");
    }

    public void OnStage15CraftOutputStateEventLog_Func(S15_Prop_Script _propClass, string _result)
    {
        if (IsStage015EventLogAvailable_Func() == false || _propClass == null)
            return;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("CraftOutputState",
            _propClass.GetStage15EventLogKey_Func(),
            _propClass.GetStage15CraftOutputStateValue_Func(),
            Evmeno_Library.IsNullOrWhiteSpace_Func(_result) == false ? _result : "Changed");
    }

    public void OnStage15MachineHitResultEventLog_Func(S15_Prop_Script _propClass, string _machineKey, string _result)
    {
        if (IsStage015EventLogAvailable_Func() == false || _propClass == null)
            return;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("MachineHitResult",
            Evmeno_Library.IsNullOrWhiteSpace_Func(_machineKey) == false ? _machineKey : "FormMachine",
            _propClass.GetStage15CraftOutputStateValue_Func(),
            Evmeno_Library.IsNullOrWhiteSpace_Func(_result) == false ? _result : "Hit");
    }

    /// <summary>
    /// Overload for when there is no prop and the value is given as a string.
    /// </summary>
    public void OnStage15MachineHitResultEventLog_Func(string _machineKey, string _value, string _result)
    {
        if (IsStage015EventLogAvailable_Func() == false)
            return;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("MachineHitResult",
            Evmeno_Library.IsNullOrWhiteSpace_Func(_machineKey) == false ? _machineKey : "FormMachine",
            Evmeno_Library.IsNullOrWhiteSpace_Func(_value) == false ? _value : "Unknown",
            Evmeno_Library.IsNullOrWhiteSpace_Func(_result) == false ? _result : "Invalid");
    }

    public void OnStage15BakeResultEventLog_Func(S15_Prop_Script _propClass, string _result)
    {
        if (IsStage015EventLogAvailable_Func() == false || _propClass == null)
            return;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("BakeResult",
            _propClass.GetStage15EventLogKey_Func(),
            _propClass.GetStage15CraftOutputStateValue_Func(),
            Evmeno_Library.IsNullOrWhiteSpace_Func(_result) == false ? _result : "Unknown");
    }

    public void OnStage15PaintResultEventLog_Func(S15_Prop_Script _propClass, string _result)
    {
        if (IsStage015EventLogAvailable_Func() == false || _propClass == null)
            return;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("PaintResult",
            _propClass.GetStage15EventLogKey_Func(),
            _propClass.GetStage15CraftOutputStateValue_Func(),
            Evmeno_Library.IsNullOrWhiteSpace_Func(_result) == false ? _result : "Painted");
    }

    /// <summary>
    /// Makes a gem only if none was made this run and, when both managers exist, the user doesn't
    /// already own this stage's memory.
    /// </summary>
    private bool CreateMemoryGemOnRail_Func(S15_Prop_Script _propClass)
    {
        if (_propClass == null)
            return false;
        if (isMemoryGemCreatedThisRun == true)
            return false;
        if (IngameSystem_Manager.Instance != null && UserSystem_Manager.Instance != null)
        {
            int stageID = IngameSystem_Manager.Instance.GetCurrentStageID;
            if (UserSystem_Manager.Instance.stage.IsMemoryHave_Func(stageID) == true)
                return false;
        }

        Vector3 spawnPos = _propClass != null ? _propClass.transform.position : memoryGemSpawnPointTrf != null ? memoryGemSpawnPointTrf.position : transform.position;
        // The gem appears where the prop that triggered it stands.
        Prop_Script createdPropClass = IngameSystem_Manager.Instance.OnCreateProp_Func(memoryGem.gameObject, spawnPos, new PropColorType());
        MemoryGem_Script memoryGemClass = createdPropClass as MemoryGem_Script;
        if (memoryGemClass == null)
            return true;

        // Retires the source prop before the gem joins the rail, so the rail carries the gem in
        // the prop's place.
        ReplacePropWithMemoryGem_Func(_propClass);
        Evmeno_Library.TryAddNew_Func(propListOnRail, createdPropClass);
        // Stops the gem and removes its gravity so the rail carries it like the other props.
        PrepareMemoryGemOnRail_Func(memoryGemClass);

        memoryGemClass.SetInputable_Func(true);
        isMemoryGemCreatedThisRun = true;
        return true;
    }

    private void RefreshMachineCache_Func()
    {
        if (formMachinePropClass == null)
            formMachinePropClass = GetComponentInChildren<S15_FormMachineProp_Script>(true);
        if (paintingMachinePropClass == null)
            paintingMachinePropClass = GetComponentInChildren<S15_PaintingMachineProp_Script>(true);
    }

    private void PrepareMemoryGemOnRail_Func(MemoryGem_Script _memoryGemClass)
    {
        if (_memoryGemClass == null)
            return;

        Rigidbody2D memoryGemRigid = _memoryGemClass.GetRigid;
        if (memoryGemRigid != null)
        {
            memoryGemRigid.linearVelocity = Vector2.zero;
            memoryGemRigid.angularVelocity = 0f;
            // Saves the gem's gravity for OnTriggerExit_Func; a later gem would overwrite this
            // single slot.
            memoryGemRailGravityScale = memoryGemRigid.gravityScale;
            isMemoryGemRailGravityScaleCached = true;
            memoryGemRigid.gravityScale = 0f;
        }

    }

    /// <summary>
    /// Takes the prop off the rail and releases any drag on it. It then stops and unsimulates its
    /// body and turns off all its colliders, even inactive ones, so it can't set off triggers
    /// again, and finally deactivates it.
    /// </summary>
    private void ReplacePropWithMemoryGem_Func(S15_Prop_Script _propClass)
    {
        if (_propClass == null)
            return;

        Evmeno_Library.TryRemove_Func(propListOnRail, _propClass);
        if (InputSystem_Manager.Instance != null && InputSystem_Manager.Instance.GetCurrentInputControllerClass == _propClass.GetInputControllerClass)
            InputSystem_Manager.Instance.OnMouseUp_Func();

        _propClass.SetInputable_Func(false);

        Rigidbody2D rigid = _propClass.GetRigid;
        if (rigid != null)
        {
            rigid.linearVelocity = Vector2.zero;
            rigid.angularVelocity = 0f;
            rigid.simulated = false;
        }

        Collider2D[] colliderArr = _propClass.GetComponentsInChildren<Collider2D>(true);
        for (int i = 0; i < colliderArr.Length; i++)
        {
            colliderArr[i].enabled = false;
        }

        _propClass.Deactivate_Func();
    }

    public void OnAniDone_Func(string _key)
    {
    }

    public void OnPropColor_Func(PropColorType _propColorType, string _triggerKey = null, float _duration = -1)
    {
    }

    public override void OnClear_Func()
    {
        base.OnClear_Func();

        // Stops the form machine animation when the stage is cleared.
        formMachineAni.Stop();
    }


    public override void OnStageClearDone_Func(out bool _isShowClearUI)
    {
        base.OnStageClearDone_Func(out _isShowClearUI);

        // Overrides whatever the base set, because the clear UI is shown later through the
        // dialogue callback.
        _isShowClearUI = false;

        DB_DialogueDataGroup.StoryData_S15 _dbData = DataBase_Manager.Instance.GetDialogue.storyDataS15;

        Vector2 currentCameraPos = CameraSystem_Manager.Instance.GetCameraPos_Func();
        // Moves the camera only sideways, to the character's x, and keeps its current height.
        Vector2 cameraTargetPos = new Vector2(charClass.transform.position.x, currentCameraPos.y);

        CameraSystem_Manager.Instance.OnMove_Func(cameraTargetPos, _dbData.clearCameraMoveTime, () =>
        {
            Vector2 pivotPos = charClass.GetDialPivotPos;
            DialogueSystem_Manager.Instance.OnDialogue_Func(pivotPos, _dbData.dialKey, null, (_groupID, _dialKey) =>
            {
                // After the dialogue ends, the clear UI is shown once the configured ending delay
                // has passed.
                Coroutine_C.Invoke_Func(IngameSystem_Manager.Instance.OnShowClearUI_Func, _dbData.endingDelay);
            }, true);
        }, Space.World, moveEase: _dbData.clearCameraEase);
    }
}
