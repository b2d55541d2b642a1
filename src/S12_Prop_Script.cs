/*
 * Stage 12 prop that tracks its own paint color, offsets its sorting order from creation data, and
 * holds itself still while its paint is locked. Activate_Func picks the starting color and
 * remembers a positive gravity scale. OnStage012PaintColor_Func overwrites the color.
 * SetStage012PaintLock_Func toggles a lock that blocks input on each collected input controller,
 * ends a drag on this prop and clears its motion; unlocking restores the constraints saved at lock
 * time. GetCreatedSortingOrderDyData_Func builds the data that OnSendDyData_Func later turns into
 * a sorting offset, and each step writes a record through S12_RuntimeTrace.
 */
using System.Collections.Generic;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using Evmeno.InputSystem;
using UnityEngine;

public class S12_Prop_Script : Prop_Script, IPropColorProvider, ICatch_C
{
    /// <summary>
    /// Used both as the DynamicData key and as the key OnSendDyData_Func checks to recognise
    /// sorting-order data.
    /// </summary>
    public const string CreatedSortingOrderDyDataKey = "CreatedSortingOrder";

    private const string CreatedIndexDyDataKey = "CreatedIndex";
    private const string SortingOrderStepDyDataKey = "SortingOrderStep";
    private const string SortingOrderBaseOffsetDyDataKey = "SortingOrderBaseOffset";
    /// <summary>
    /// Substring that must appear in the GameObject name for IsStage012FinalAnswerShape_Func to
    /// match.
    /// </summary>
    private const string FinalAnswerShapeKeyword = "Circle";

    [SerializeField] private PropColorType defaultColorType = PropColorType.White;

    /// <summary>
    /// Color reported by GetPropColor_Func; set on activation and on each paint call whose color is
    /// not None.
    /// </summary>
    private PropColorType currentStage012ColorType = PropColorType.White;
    private bool isStage012PaintLocked = false; // 프랍이 링크되어 색이 고정되어 있는 동안 true
    /// <summary>
    /// Last positive gravity scale seen at activation; the physics hold falls back to it, or to 1,
    /// when the body's gravity is zero or negative.
    /// </summary>
    private float defaultStage012GravityScale = 1f;
    /// <summary>
    /// Captured only when a lock actually changes state, so a repeated lock request cannot
    /// overwrite the values an unlock will restore.
    /// </summary>
    private RigidbodyConstraints2D prevConstraints; // 잠금 전 constraints 저장용
    /// <summary>
    /// Cached controller list; rebuilt only while it is null or empty.
    /// </summary>
    private InputController_Script[] stage012InputControllerArr;

    #region IPropColorProvider

    public PropColorType GetPropColor_Func()
    {
        return currentStage012ColorType;
    }

    #endregion

    /// <summary>
    /// True only when the current color is Red and the object's name contains the keyword.
    /// </summary>
    public bool IsStage012FinalAnswerRedBall_Func()
    {
        return currentStage012ColorType == PropColorType.Red && IsStage012FinalAnswerShape_Func();
    }

    /// <summary>
    /// Packs a creation index, step and base offset under fixed keys; a prop receiving it through
    /// OnSendDyData_Func computes base + index × step.
    /// </summary>
    public static DynamicData GetCreatedSortingOrderDyData_Func(int _createdIndex, int _sortingOrderStep, int _sortingOrderBaseOffset)
    {
        DynamicData dyData = DynamicData.Get(CreatedSortingOrderDyDataKey);
        dyData.SetValue_Func(_createdIndex, CreatedIndexDyDataKey);
        dyData.SetValue_Func(_sortingOrderStep, SortingOrderStepDyDataKey);
        dyData.SetValue_Func(_sortingOrderBaseOffset, SortingOrderBaseOffsetDyDataKey);

        return dyData;
    }

    public override void Activate_Func(DynamicData _dyData = null, PropColorType _colorType = default)
    {
        // None means no color was requested, so the serialized default is stored; base still
        // receives the raw argument, including None.
        currentStage012ColorType = _colorType != PropColorType.None ? _colorType : defaultColorType;
        base.Activate_Func(_dyData, _colorType);

        Rigidbody2D currentRigid = GetRigid;
        // Only a positive gravity scale is remembered, so a body activated with gravity 0 keeps
        // the previous value, which is 1 on first use.
        if (currentRigid != null && currentRigid.gravityScale > 0f)
        {
            defaultStage012GravityScale = currentRigid.gravityScale;
        }

        S12_RuntimeTrace.RecordProp_Func(
            RuntimeTraceLogKind.State,
            "PropActivated",
            "Stage012 prop activated with stage color state.",
            S12_RuntimeTrace.Field_Func("propPath", S12_RuntimeTrace.GetTracePath_Func(this)),
            S12_RuntimeTrace.Field_Func("defaultColorType", defaultColorType.ToString()),
            S12_RuntimeTrace.Field_Func("currentColorType", currentStage012ColorType.ToString()),
            S12_RuntimeTrace.Field_Func("defaultGravityScale", defaultStage012GravityScale));
    }

    public override void OnSendDyData_Func(DynamicData _dydata)
    {
        // Sorting data is consumed here and not passed to base; any other key, or null, falls
        // through to base.
        if (_dydata != null && _dydata.IsCompareKey_Func(CreatedSortingOrderDyDataKey))
        {
            int createdIndex = _dydata.GetValue_Func<int>(CreatedIndexDyDataKey, 0);
            int sortingOrderStep = _dydata.GetValue_Func<int>(SortingOrderStepDyDataKey, 2);
            int sortingOrderBaseOffset = _dydata.GetValue_Func<int>(SortingOrderBaseOffsetDyDataKey, 0);
            // The step is clamped to at least 2, also when the key is missing and the default of 2
            // applies. Example: index 3, step 1, base 10 gives step 2 and offset 10 + 3×2 = 16.
            sortingOrderStep = Mathf.Max(2, sortingOrderStep);
            int sortingOrderDefaultOffset = sortingOrderBaseOffset + (createdIndex * sortingOrderStep);
            ApplySortingGroupDefaultOrderOffset_Func(sortingOrderDefaultOffset);
            return;
        }

        base.OnSendDyData_Func(_dydata);
    }

    public void OnStage012PaintColor_Func(PropColorType _propColorType, float _duration = -1f)
    {
        // None leaves both the stored color and the visual unchanged.
        if (_propColorType == PropColorType.None)
        {
            return; // 색 없음(실 풀림 등) → 칠하지 않음
        }

        currentStage012ColorType = _propColorType;
        OnPropColor_Func(_propColorType, null, _duration);

        S12_RuntimeTrace.RecordProp_Func(
            RuntimeTraceLogKind.Marker,
            "PaintColorApplied",
            "Stage012 prop paint color applied.",
            S12_RuntimeTrace.Field_Func("propPath", S12_RuntimeTrace.GetTracePath_Func(this)),
            S12_RuntimeTrace.Field_Func("colorType", currentStage012ColorType.ToString()),
            S12_RuntimeTrace.Field_Func("duration", _duration));
    }

    /// <summary>
    /// Locking disables input and holds the body still; unlocking restores the saved constraints
    /// and re-enables input. A repeated request leaves the stored constraints untouched, but a
    /// repeated lock reapplies the input block and physics hold so they stay in force.
    /// </summary>
    public void SetStage012PaintLock_Func(bool _isLock)
    {
        if (isStage012PaintLocked == _isLock)
        {
            if (_isLock)
            {
                SetStage012Inputable_Func(false);
                ApplyStage012PaintPhysicsHold_Func(GetRigid);
            }

            S12_RuntimeTrace.RecordProp_Func(
                RuntimeTraceLogKind.State,
                "PaintLockUnchanged",
                "Stage012 prop paint lock request matched current state.",
                S12_RuntimeTrace.Field_Func("propPath", S12_RuntimeTrace.GetTracePath_Func(this)),
                S12_RuntimeTrace.Field_Func("requestedLock", _isLock),
                S12_RuntimeTrace.Field_Func("isPaintLocked", isStage012PaintLocked));
            return;
        }

        Rigidbody2D currentRigid = GetRigid;
        // These before-values are read only for the trace record below.
        RigidbodyConstraints2D previousConstraints = currentRigid != null ? currentRigid.constraints : RigidbodyConstraints2D.None;
        float previousGravityScale = currentRigid != null ? currentRigid.gravityScale : 0f;

        if (_isLock)
        {
            SetStage012Inputable_Func(false); // 색이 고정된 프랍은 입력 불가
            if (currentRigid != null)
            {
                // Saved before the hold so unlock can restore them; the hold itself does not
                // change constraints.
                prevConstraints = currentRigid.constraints;
                ApplyStage012PaintPhysicsHold_Func(currentRigid);
            }
        }
        else
        {
            if (currentRigid != null)
            {
                currentRigid.constraints = prevConstraints; // 잠금 전 constraints 복원
            }

            SetStage012Inputable_Func(true);
        }

        // The flag is set after the changes, so the trace below reports the new state.
        isStage012PaintLocked = _isLock;

        S12_RuntimeTrace.RecordProp_Func(
            RuntimeTraceLogKind.Marker,
            "PaintLockChanged",
            "Stage012 prop paint lock changed.",
            S12_RuntimeTrace.Field_Func("propPath", S12_RuntimeTrace.GetTracePath_Func(this)),
            S12_RuntimeTrace.Field_Func("requestedLock", _isLock),
            S12_RuntimeTrace.Field_Func("previousConstraints", previousConstraints.ToString()),
            S12_RuntimeTrace.Field_Func("currentConstraints", currentRigid != null ? currentRigid.constraints.ToString() : string.Empty),
            S12_RuntimeTrace.Field_Func("previousGravityScale", previousGravityScale),
            S12_RuntimeTrace.Field_Func("currentGravityScale", currentRigid != null ? currentRigid.gravityScale : 0f),
            S12_RuntimeTrace.Field_Func("isPaintLocked", isStage012PaintLocked));
    }

    private void ApplyStage012PaintPhysicsHold_Func(Rigidbody2D _rigid)
    {
        if (_rigid == null)
        {
            return;
        }

        // Motion is cleared at the moment of locking; gravity is kept or restored rather than set
        // to zero, for the reason noted below.
        _rigid.linearVelocity = Vector2.zero;
        _rigid.angularVelocity = 0f;

        // 원본 중력으로 균형 판단 → 0으로 만들면 플레이어 측 Mass=0, NaN 에러 발생
        float gravityBeforeBalance = defaultStage012GravityScale;
        // A non-positive remembered value falls back to 1.
        if (gravityBeforeBalance <= 0f)
        {
            gravityBeforeBalance = 1f;
        }

        // Only zero or negative gravity is replaced; a positive current gravity is kept even if it
        // differs from the remembered one.
        if (_rigid.gravityScale <= 0f)
        {
            _rigid.gravityScale = gravityBeforeBalance;
        }

        // Wakes a sleeping body so the cleared velocity and any restored gravity take effect.
        _rigid.WakeUp();
    }

    private void SetStage012Inputable_Func(bool _isInputable)
    {
        // The prop's own inputable flag is set first, then each controller individually.
        SetInputable_Func(_isInputable);

        InputController_Script[] inputControllerArr = GetStage012InputControllerArr_Func();
        if (inputControllerArr == null)
        {
            S12_RuntimeTrace.RecordProp_Func(
                RuntimeTraceLogKind.State,
                "InputableChanged",
                "Stage012 prop inputable change requested but no input controller was found.",
                S12_RuntimeTrace.Field_Func("propPath", S12_RuntimeTrace.GetTracePath_Func(this)),
                S12_RuntimeTrace.Field_Func("requestedInputable", _isInputable),
                S12_RuntimeTrace.Field_Func("controllerCount", 0),
                S12_RuntimeTrace.Field_Func("appliedCount", 0));
            return;
        }

        int appliedCount = 0;
        // Null entries are skipped and not counted in appliedCount.
        for (int i = 0; i < inputControllerArr.Length; i++)
        {
            if (inputControllerArr[i] == null)
            {
                continue;
            }

            SetStage012InputableWithDragCancel_Func(inputControllerArr[i], _isInputable);
            appliedCount++;
        }

        S12_RuntimeTrace.RecordProp_Func(
            RuntimeTraceLogKind.State,
            "InputableChanged",
            "Stage012 prop inputable changed for paint lock.",
            S12_RuntimeTrace.Field_Func("propPath", S12_RuntimeTrace.GetTracePath_Func(this)),
            S12_RuntimeTrace.Field_Func("requestedInputable", _isInputable),
            S12_RuntimeTrace.Field_Func("controllerCount", inputControllerArr.Length),
            S12_RuntimeTrace.Field_Func("appliedCount", appliedCount),
            S12_RuntimeTrace.Field_Func("firstInputable", inputControllerArr.Length > 0 && inputControllerArr[0] != null ? inputControllerArr[0].GetIsInputable.ToString() : "null"));
    }

    private void SetStage012InputableWithDragCancel_Func(InputController_Script _inputController, bool _isInputable)
    {
        if (_inputController == null)
        {
            return;
        }

        // 비입력화면 현재 선택된 대상이 이 프랍이면 드래그를 취소한다.
        // SetInputable_Func는 드래그를 끊지 않고 입력만 차단하므로, 끊지 않으면 놓기/복구 시 MouseUp이 구부리기/이동을 발동한다.
        if (!_isInputable && InputSystem_Manager.Instance != null && _inputController == InputSystem_Manager.Instance.GetCurrentInputControllerClass)
        {
            // A drag end is sent only while a drag is active; the mouse-up is sent either way.
            if (InputSystem_Manager.Instance.IsDragging)
            {
                InputSystem_Manager.Instance.OnDragEnd_Func();
            }

            InputSystem_Manager.Instance.OnMouseUp_Func();
        }

        _inputController.SetInputable_Func(_isInputable);
    }

    /// <summary>
    /// Builds a list without duplicates from the prop's assigned controller, a controller on this
    /// object, and all child controllers including inactive ones, in that order. The result is
    /// cached, so controllers added later are not picked up unless the list was empty.
    /// </summary>
    private InputController_Script[] GetStage012InputControllerArr_Func()
    {
        if (stage012InputControllerArr != null && stage012InputControllerArr.Length > 0)
        {
            return stage012InputControllerArr;
        }

        List<InputController_Script> inputControllerList = new List<InputController_Script>();

        if (GetInputControllerClass != null)
        {
            inputControllerList.Add(GetInputControllerClass);
        }

        InputController_Script selfController = GetComponent<InputController_Script>();
        if (selfController != null && !inputControllerList.Contains(selfController))
        {
            inputControllerList.Add(selfController);
        }

        InputController_Script[] controllerArr = GetComponentsInChildren<InputController_Script>(true);
        for (int i = 0; i < controllerArr.Length; i++)
        {
            if (controllerArr[i] != null && !inputControllerList.Contains(controllerArr[i]))
            {
                inputControllerList.Add(controllerArr[i]);
            }
        }

        stage012InputControllerArr = inputControllerList.ToArray();
        return stage012InputControllerArr;
    }

    /// <summary>
    /// Matches on the GameObject name, case-sensitively, so a name containing only "circle" does
    /// not count.
    /// </summary>
    private bool IsStage012FinalAnswerShape_Func()
    {
        return name.Contains(FinalAnswerShapeKeyword);
    }
}
