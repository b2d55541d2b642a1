/*
 * Runs a hidden puzzle in which ovens must be opened in the order set by answerOrder, tracking
 * progress in progressIndex and openedOvenSet. Oven components ask GetBool_Func, with keys such as
 * "CanPress.TopLeft", whether a press is allowed, correct, wrong or aimed at the still-locked
 * final oven. They then report what happened through OnSendDyData_Func. A correct open advances
 * the index and opens that oven's inside props. A wrong open blocks all input until its matching
 * "done" message arrives; then a coroutine waits, sends a close message to every opened oven and
 * resets progress to zero. Activation pre-opens the first answer oven, and finishing the whole
 * order unlocks the red ball reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using Evmeno.InputSystem;
using UnityEngine;

[AddComponentMenu("빨간공/Stage/Hidden/H1 Oven Stage")]
public class H1_OvenStage_Script : StageSystem_Script, IGetBool, ICatch_C, IReceiveDyData
{
    /// <summary>
    /// Bool query keys. Every one is matched as the key plus "." plus a position name; KeyCanPress
    /// is also accepted on its own.
    /// </summary>
    private const string KeyCanPress = "CanPress";
    private const string KeyIsCorrectOven = "IsCorrectOven";
    private const string KeyIsWrongOven = "IsWrongOven";
    private const string KeyIsLockedRewardOven = "IsLockedRewardOven";
    private const string KeyIsOvenClosed = "IsOvenClosed";
    private const string KeyIsLastOpenedWrong = "IsLastOpenedWrong";

    /// <summary>
    /// Dynamic data keys take the form prefix + "." + position name, e.g.
    /// "H1_Oven.CorrectOpen.Center". The first three are received here; PrefixClose is only sent
    /// out to oven props.
    /// </summary>
    private const string PrefixCorrectOpen = "H1_Oven.CorrectOpen";
    private const string PrefixWrongOpen = "H1_Oven.WrongOpen";
    private const string PrefixWrongOpenDone = "H1_Oven.WrongOpenDone";
    private const string PrefixClose = "H1_Oven.Close";
    /// <summary>
    /// Used when stage data for the reset delay cannot be read.
    /// </summary>
    private const float DefaultWrongOpenResetDelaySec = 0.45f;
    /// <summary>
    /// Bit 12 of a layer mask, toggled in each oven collider's excludeLayers.
    /// </summary>
    private const int PhysicsBlockerLayerBit = 1 << 12;

    /// <summary>
    /// Fallback answer order. Its last entry is the final reward oven, which stays locked until it
    /// is the expected one.
    /// </summary>
    private static readonly OvenScreenPosition[] DefaultAnswerOrderArr =
    {
        OvenScreenPosition.TopLeft,     // 01 왼쪽 상단
        OvenScreenPosition.Center,      // 02 중앙
        OvenScreenPosition.MiddleRight, // 03 오른쪽 중간
        OvenScreenPosition.BottomLeft,  // 04 왼쪽 하단
        OvenScreenPosition.TopCenter,   // 05 중앙 상단
        OvenScreenPosition.BottomRight, // 06 오른쪽 하단
        OvenScreenPosition.MiddleLeft,  // 07 왼쪽 중간
        OvenScreenPosition.BottomCenter,// 08 중앙 하단
        OvenScreenPosition.TopRight     // 09 오른쪽 상단
    };

    /// <summary>
    /// A null or empty array falls back to DefaultAnswerOrderArr, so the order used is never empty.
    /// </summary>
    [SerializeField] private OvenScreenPosition[] answerOrder = DefaultAnswerOrderArr;
    [SerializeField] private OvenSlot[] ovenSlotArr;
    [SerializeField] private H1_OvenInsideProp_Script[] insidePropArr;
    [SerializeField] private H1_OvenRewardProp_Script redBallRewardProp;
    [SerializeField] private InputController_Script[] firstHintBreadInputArr;
    [SerializeField] private InputController_Script redBallInputController;

    /// <summary>다음에 열어야 하는 정답 index</summary>
    private int progressIndex = 0;
    /// <summary>
    /// True from a wrong open until the reset coroutine finishes. While it is set,
    /// CanAcceptOvenInput_Func refuses every press.
    /// </summary>
    private bool isResetClosing = false;
    /// <summary>
    /// Set when the first correct oven is open, either by activation or by a correct open at index
    /// 0.
    /// </summary>
    private bool isFirstHintBreadUnlocked = false;
    private bool isRedBallUnlocked = false;
    /// <summary>
    /// Together these name the wrong oven whose WrongOpenDone message is awaited. hasLastWrongOven
    /// guards against matching the None value.
    /// </summary>
    private bool hasLastWrongOven = false;
    private OvenScreenPosition lastWrongOven = OvenScreenPosition.None;

    /// <summary>
    /// Holds every oven opened in the current attempt, whether correct or wrong. It drives the
    /// "already open" checks and lists which ovens receive close messages.
    /// </summary>
    private readonly HashSet<OvenScreenPosition> openedOvenSet = new HashSet<OvenScreenPosition>();
    /// <summary>
    /// Non-null while a reset is pending. OnWrongOpenDone_Func refuses to start a second reset
    /// while it is set.
    /// </summary>
    private Coroutine wrongOpenResetCoroutine = null;

    GameObject ICatch_C.GetObj => gameObject;
    string ICatch_C.GetCatchName => "H1_OvenStage_Script";

    public override void Init_Func()
    {
        base.Init_Func();
    }

    public override void Activate_Func()
    {
        base.Activate_Func();
        // Runtime state is rebuilt after the base activation on every activation, not just the
        // first.
        ResetRuntimeState_Func();
    }

    public override void Deactivate_Func(bool _isInit = false)
    {
        // Stopping the reset and clearing the handle keeps it from running later; otherwise a
        // stale non-null handle would block OnWrongOpenDone_Func from starting a new reset.
        if (wrongOpenResetCoroutine != null)
        {
            StopCoroutine(wrongOpenResetCoroutine);
            wrongOpenResetCoroutine = null;
        }

        base.Deactivate_Func(_isInit);
    }

    private void ResetRuntimeState_Func()
    {
        // Missing references only produce warnings; the reset continues regardless.
        ValidateStagePropRefs_Func();

        progressIndex = 0;
        isResetClosing = false;
        isFirstHintBreadUnlocked = false;
        isRedBallUnlocked = false;
        hasLastWrongOven = false;
        lastWrongOven = OvenScreenPosition.None;
        openedOvenSet.Clear();

        // Cancels a reset left pending from a wrong open, so it cannot close ovens or zero
        // progress after this fresh start.
        if (wrongOpenResetCoroutine != null)
        {
            StopCoroutine(wrongOpenResetCoroutine);
            wrongOpenResetCoroutine = null;
        }

        // Passing false adds bit 12 to excludeLayers on every non-trigger oven collider, so those
        // colliders ignore that layer.
        SetOvenPhysicsBlocker_Func(false);
        // All ovens are made pressable first. InitializeFirstOpenedOven_Func then disables only
        // the pre-opened one, so this order matters.
        SetAllOvenInput_Func(true);
        InitAllInsideProps_Func();
        redBallRewardProp?.InitLocked_Func();
        InitializeFirstOpenedOven_Func();
    }

    #region IGetBool

    /// <summary>
    /// Returns false for an empty key or any key that matches no prefix. A key with an unparsable
    /// position logs a warning and falls through the remaining checks.
    /// </summary>
    public bool GetBool_Func(string _key = null)
    {
        if (string.IsNullOrWhiteSpace(_key))
        {
            LogWarning_Func("bool key가 비어 있음");
            return false;
        }

        // The bare key asks only whether any oven can be pressed right now, not whether a
        // particular one can.
        if (Evmeno_Library.IsCompare_Func(_key, KeyCanPress))
            return CanAcceptOvenInput_Func();

        OvenScreenPosition targetPosition;
        // Example with the default order right after activation: progressIndex is 1 and TopLeft is
        // open. "CanPress.TopLeft" is false because that oven is already open, and
        // "CanPress.TopRight" is false because the final oven is locked. "CanPress.Center" is
        // true.
        if (TryParsePositionKey_Func(_key, KeyCanPress, out targetPosition))
            return CanAcceptOvenInput_Func() && IsKnownOvenPosition_Func(targetPosition) && !IsOvenOpened_Func(targetPosition) && !IsFinalRewardOvenLockedBeforeTurn_Func(targetPosition);

        // IsExpectedPosition_Func already requires a known, unopened oven, so no further checks
        // are needed here.
        if (TryParsePositionKey_Func(_key, KeyIsCorrectOven, out targetPosition))
            return CanAcceptOvenInput_Func() && IsExpectedPosition_Func(targetPosition);

        // The locked final oven is reported through IsLockedRewardOven, never as a wrong oven.
        if (TryParsePositionKey_Func(_key, KeyIsWrongOven, out targetPosition))
            return CanAcceptOvenInput_Func() && IsKnownOvenPosition_Func(targetPosition) && !IsOvenOpened_Func(targetPosition) && !IsExpectedPosition_Func(targetPosition) && !IsFinalRewardOvenLockedBeforeTurn_Func(targetPosition);

        if (TryParsePositionKey_Func(_key, KeyIsLockedRewardOven, out targetPosition))
            return CanAcceptOvenInput_Func() && IsKnownOvenPosition_Func(targetPosition) && !IsOvenOpened_Func(targetPosition) && IsFinalRewardOvenLockedBeforeTurn_Func(targetPosition);

        // Unlike the other per-oven keys, this ignores the input gate, so it stays accurate during
        // a reset and after completion.
        if (TryParsePositionKey_Func(_key, KeyIsOvenClosed, out targetPosition))
            return IsKnownOvenPosition_Func(targetPosition) && !IsOvenOpened_Func(targetPosition);

        // Only true between a wrong open and the reset that clears it.
        if (TryParsePositionKey_Func(_key, KeyIsLastOpenedWrong, out targetPosition))
            return hasLastWrongOven && lastWrongOven == targetPosition;

        LogWarning_Func("알 수 없는 bool key: " + _key);
        return false;
    }

    #endregion

    #region IReceiveDyData

    /// <summary>
    /// Routes each key to its handler by prefix. Keys using PrefixClose, or any other prefix, only
    /// produce a warning.
    /// </summary>
    public void OnSendDyData_Func(DynamicData _dydata)
    {
        if (_dydata == null)
        {
            LogWarning_Func("동적데이터가 null");
            return;
        }

        string dataKey = _dydata.dataKey;
        if (string.IsNullOrWhiteSpace(dataKey))
        {
            LogWarning_Func("동적데이터 key가 비어 있음");
            return;
        }

        OvenScreenPosition position;
        if (TryParseDyDataPosition_Func(dataKey, PrefixCorrectOpen, out position))
        {
            OnCorrectOpen_Func(position);
            return;
        }

        // Because "." is appended before matching, "H1_Oven.WrongOpen." never matches a
        // WrongOpenDone key, so the order of these checks does not matter.
        if (TryParseDyDataPosition_Func(dataKey, PrefixWrongOpen, out position))
        {
            OnWrongOpen_Func(position);
            return;
        }

        if (TryParseDyDataPosition_Func(dataKey, PrefixWrongOpenDone, out position))
        {
            OnWrongOpenDone_Func(position);
            return;
        }

        LogWarning_Func("알 수 없는 동적데이터 key: " + dataKey);
    }

    #endregion

    /// <summary>
    /// Accepts only the currently expected, unopened oven. IsExpectedPosition_Func already rejects
    /// opened ovens, so the Add check below is a second guard.
    /// </summary>
    private void OnCorrectOpen_Func(OvenScreenPosition _position)
    {
        if (!IsExpectedPosition_Func(_position))
        {
            LogWarning_Func(string.Format("정답 스킵 수신 위치가 현재 정답이 아님: {0} / expected={1}", _position, GetExpectedPosition_Func()));
            return;
        }

        if (!openedOvenSet.Add(_position))
        {
            LogWarning_Func(string.Format("이미 열린 오븐 정답 스킵 수신: {0}", _position));
            return;
        }

        // A correct open cancels any recorded wrong oven, so a later WrongOpenDone for it will be
        // ignored.
        hasLastWrongOven = false;
        lastWrongOven = OvenScreenPosition.None;
        progressIndex++;

        // Inside props are opened as extractable only on correct opens.
        OpenInsidePropsByOven_Func(_position, true);
        SetOvenInput_Func(_position, false);

        // progressIndex reaches 1 here only when index 0 is opened through this path, for example
        // after a wrong reset, since activation sets it to 1 directly.
        if (progressIndex == 1)
        {
            isFirstHintBreadUnlocked = true;
        }

        // With the default order, this fires when progressIndex reaches 9. From then on
        // CanAcceptOvenInput_Func returns false.
        if (IsPuzzleComplete_Func())
        {
            UnlockRedBall_Func();
        }
    }

    /// <summary>
    /// Does not check isResetClosing or whether the oven is already open; a second wrong open
    /// simply replaces lastWrongOven.
    /// </summary>
    private void OnWrongOpen_Func(OvenScreenPosition _position)
    {
        if (!IsKnownOvenPosition_Func(_position))
        {
            LogWarning_Func(string.Format("알 수 없는 오븐 위치의 오답 스킵 수신: {0}", _position));
            return;
        }

        // A press on the locked final oven is dropped silently, with no state change and no reset.
        if (IsFinalRewardOvenLockedBeforeTurn_Func(_position)) return;

        openedOvenSet.Add(_position);
        OpenInsidePropsByOven_Func(_position, false);
        SetOvenInput_Func(_position, false);

        lastWrongOven = _position;
        hasLastWrongOven = true;
        // Blocks all further presses until the reset started by the matching WrongOpenDone has
        // finished.
        isResetClosing = true;
    }

    /// <summary>
    /// Only the most recent wrong oven's done message starts the reset; any other is ignored with a
    /// warning.
    /// </summary>
    private void OnWrongOpenDone_Func(OvenScreenPosition _position)
    {
        if (!hasLastWrongOven || lastWrongOven != _position)
        {
            LogWarning_Func(string.Format("마지막 오답과 다른 오답 스킵 완료 수신: {0} / last={1} / has={2}", _position, lastWrongOven, hasLastWrongOven));
            return;
        }

        if (wrongOpenResetCoroutine != null) return;

        float resetDelaySec = GetWrongOpenResetDelaySec_Func();
        wrongOpenResetCoroutine = StartCoroutine(CoCloseOpenedOvensAfterWrong_Func(resetDelaySec));
    }

    /// <summary>
    /// With a delay of zero or less, it still waits one frame before closing.
    /// </summary>
    private IEnumerator CoCloseOpenedOvensAfterWrong_Func(float _openDelaySec)
    {
        if (_openDelaySec > 0.0f) yield return new WaitForSeconds(_openDelaySec);
        else yield return null;

        // Close messages are sent before the reset, because the reset clears openedOvenSet, which
        // is the list of ovens to close.
        SendCloseToOpenedOvens_Func();
        // The handle is cleared before the progress reset so that the next wrong open can schedule
        // a new reset.
        wrongOpenResetCoroutine = null;
        ResetPuzzleProgressAfterWrong_Func();
    }

    /// <summary>
    /// Reads the delay from stage data. A thrown exception or missing data falls back to 0.45
    /// seconds, and a negative value is clamped, e.g. -1 becomes 0 and the coroutine waits one
    /// frame.
    /// </summary>
    private float GetWrongOpenResetDelaySec_Func()
    {
        H1_OvenHiddenStageDataGroup stageData = null;

        try
        {
            if (DataBase_Manager.Instance != null && DataBase_Manager.Instance.GetStage != null)
                stageData = DataBase_Manager.Instance.GetStage.GetH1OvenHiddenStageData;
        }
        catch (Exception _exception)
        {
            LogWarning_Func("Wrong oven reset delay data load failed. Use fallback. message=" + _exception.Message);
        }

        if (stageData == null) return DefaultWrongOpenResetDelaySec;
        return Mathf.Max(0.0f, stageData.WrongOpenResetDelaySec);
    }

    /// <summary>
    /// Sends each opened oven a key such as "H1_Oven.Close.Center". The pre-opened first oven is in
    /// the set too, so it is closed as well.
    /// </summary>
    private void SendCloseToOpenedOvens_Func()
    {
        foreach (OvenScreenPosition position in openedOvenSet)
        {
            OvenSlot slot;
            if (!TryGetSlot_Func(position, out slot) || slot.OvenProp == null)
            {
                LogWarning_Func(string.Format("닫기 명령 대상 오븐 없음: {0}", position));
                continue;
            }

            DynamicData closeData = DynamicData.Get(BuildDyDataKey_Func(PrefixClose, position));
            slot.OvenProp.OnSendDyData_Func(closeData);
        }
    }

    /// <summary>
    /// Unlike activation, this does not pre-open the first oven: progress is 0 and the expected
    /// oven becomes answerArr[0].
    /// </summary>
    private void ResetPuzzleProgressAfterWrong_Func()
    {
        progressIndex = 0;
        SetAllOvenInput_Func(true);
        openedOvenSet.Clear();
        isResetClosing = false;
        hasLastWrongOven = false;
        lastWrongOven = OvenScreenPosition.None;
    }

    /// <summary>
    /// Puts the first answer oven straight into its opened state: marked opened, progress set to 1,
    /// inside props extractable, input off and the open pose snapped on without playing the
    /// animation.
    /// </summary>
    private void InitializeFirstOpenedOven_Func()
    {
        OvenScreenPosition[] answerArr = GetAnswerOrderArr_Func();
        if (answerArr == null || answerArr.Length == 0)
        {
            LogWarning_Func("정답 순서가 비어 있어 첫 오븐 시작 열림 처리를 건너뜀");
            return;
        }

        OvenScreenPosition firstPosition = answerArr[0];
        if (!IsKnownOvenPosition_Func(firstPosition))
        {
            LogWarning_Func(string.Format("첫 오븐 시작 열림 대상이 알려진 오븐이 아님: {0}", firstPosition));
            return;
        }

        openedOvenSet.Add(firstPosition);
        // The length was checked above to be at least 1, so this always evaluates to 1.
        progressIndex = Mathf.Min(1, answerArr.Length);
        isFirstHintBreadUnlocked = true;

        OpenInsidePropsByOven_Func(firstPosition, true);
        SetOvenInput_Func(firstPosition, false);
        SetOvenOpenVisualImmediate_Func(firstPosition);
    }

    private void UnlockRedBall_Func()
    {
        // The flag is set even if the reward prop reference is missing.
        isRedBallUnlocked = true;

        if (redBallRewardProp == null)
        {
            LogWarning_Func("빨간공 보상 프랍 참조 없음");
            return;
        }

        redBallRewardProp.Unlock_Func();
    }

    private void InitAllInsideProps_Func()
    {
        if (insidePropArr == null) return;

        foreach (H1_OvenInsideProp_Script insideProp in insidePropArr)
        {
            insideProp?.InitInsideOvenState_Func();
        }
    }

    /// <summary>
    /// Every inside prop whose OvenPosition matches is opened, so one oven can hold several props.
    /// </summary>
    private void OpenInsidePropsByOven_Func(OvenScreenPosition _position, bool _isExtractable)
    {
        if (insidePropArr == null) return;

        foreach (H1_OvenInsideProp_Script insideProp in insidePropArr)
        {
            if (insideProp == null || insideProp.OvenPosition != _position) continue;

            insideProp.OnOvenOpened_Func(_isExtractable);
        }
    }

    private void ValidateStagePropRefs_Func()
    {
        if (insidePropArr == null || insidePropArr.Length == 0)
        {
            LogWarning_Func("오븐 내부 프랍 참조 없음. MCP/프리팹 연결을 먼저 수행해야 함");
        }

        if (redBallRewardProp == null)
        {
            LogWarning_Func("빨간공 보상 프랍 참조 없음. MCP/프리팹 연결을 먼저 수행해야 함");
        }
    }

    /// <summary>
    /// Searches each slot's oven prop, including inactive children, and skips triggers. Each solid
    /// collider is force-enabled; true clears bit 12 from excludeLayers and false sets it (e.g.
    /// mask 0 becomes 4096).
    /// </summary>
    private void SetOvenPhysicsBlocker_Func(bool _isEnabled)
    {
        if (ovenSlotArr == null) return;

        foreach (OvenSlot slot in ovenSlotArr)
        {
            if (slot == null || slot.OvenProp == null) continue;

            foreach (Collider2D ovenCollider in slot.OvenProp.GetComponentsInChildren<Collider2D>(true))
            {
                if (ovenCollider == null || ovenCollider.isTrigger) continue;

                ovenCollider.enabled = true;
                if (_isEnabled)
                    ovenCollider.excludeLayers = ovenCollider.excludeLayers & ~PhysicsBlockerLayerBit;
                else
                    ovenCollider.excludeLayers = ovenCollider.excludeLayers | PhysicsBlockerLayerBit;
            }
        }
    }

    /// <summary>
    /// Each slot is resolved again by position. If two slots share a position, only the first one
    /// found is changed.
    /// </summary>
    private void SetAllOvenInput_Func(bool _isInputable)
    {
        if (ovenSlotArr == null) return;

        foreach (OvenSlot slot in ovenSlotArr)
        {
            if (slot == null) continue;

            SetOvenInput_Func(slot.Position, _isInputable);
        }
    }

    /// <summary>
    /// Looks for the input controller in three places in turn: the prop's own reference, then a
    /// component on the prop, then its children. The collider is looked up the same way. Disabling
    /// the collider as well as the controller removes both paths for a press.
    /// </summary>
    private void SetOvenInput_Func(OvenScreenPosition _position, bool _isInputable)
    {
        OvenSlot slot;
        if (!TryGetSlot_Func(_position, out slot) || slot.OvenProp == null) return;

        Prop_Script ovenProp = slot.OvenProp;

        InputController_Script inputController = ovenProp.GetInputControllerClass;
        if (inputController == null)
            inputController = ovenProp.GetComponent<InputController_Script>();
        if (inputController == null)
            inputController = ovenProp.GetComponentInChildren<InputController_Script>(true);

        inputController?.SetInputable_Func(_isInputable);

        Collider2D inputCollider = ovenProp.GetCollision2D;
        if (inputCollider == null && inputController != null)
            inputCollider = inputController.GetComponent<Collider2D>();
        if (inputCollider == null)
            inputCollider = ovenProp.GetComponent<Collider2D>();

        if (inputCollider != null)
            inputCollider.enabled = _isInputable;
    }

    private bool CanAcceptOvenInput_Func()
    {
        if (isResetClosing) return false;
        if (IsPuzzleComplete_Func()) return false;
        return true;
    }

    /// <summary>
    /// With the default order, this is complete once progressIndex is 9 or more.
    /// </summary>
    private bool IsPuzzleComplete_Func()
    {
        return progressIndex >= GetAnswerOrderArr_Func().Length;
    }

    /// <summary>
    /// The last oven in the answer order counts as locked unless it is the expected one. With the
    /// default order, TopRight unlocks when progressIndex is 8.
    /// </summary>
    private bool IsFinalRewardOvenLockedBeforeTurn_Func(OvenScreenPosition _position)
    {
        if (!IsFinalRewardOven_Func(_position)) return false;
        return !IsExpectedPosition_Func(_position);
    }

    private bool IsFinalRewardOven_Func(OvenScreenPosition _position)
    {
        OvenScreenPosition[] answerArr = GetAnswerOrderArr_Func();
        if (answerArr == null || answerArr.Length == 0) return false;
        return answerArr[answerArr.Length - 1] == _position;
    }

    private bool IsExpectedPosition_Func(OvenScreenPosition _position)
    {
        if (!IsKnownOvenPosition_Func(_position)) return false;
        if (IsOvenOpened_Func(_position)) return false;
        return GetExpectedPosition_Func() == _position;
    }

    /// <summary>
    /// Returns None when progressIndex is out of range, e.g. 9 of 9 after completion, so no
    /// position can be expected.
    /// </summary>
    private OvenScreenPosition GetExpectedPosition_Func()
    {
        OvenScreenPosition[] answerArr = GetAnswerOrderArr_Func();
        if (progressIndex < 0 || answerArr.Length <= progressIndex) return OvenScreenPosition.None;
        return answerArr[progressIndex];
    }

    private OvenScreenPosition[] GetAnswerOrderArr_Func()
    {
        if (answerOrder != null && answerOrder.Length > 0) return answerOrder;
        return DefaultAnswerOrderArr;
    }

    /// <summary>오븐이 열린 상태인지 반환</summary>
    private bool IsOvenOpened_Func(OvenScreenPosition _position)
    {
        return openedOvenSet.Contains(_position);
    }

    /// <summary>
    /// None is never a known oven; any other position needs a matching slot.
    /// </summary>
    private bool IsKnownOvenPosition_Func(OvenScreenPosition _position)
    {
        if (_position == OvenScreenPosition.None) return false;

        OvenSlot slot;
        return TryGetSlot_Func(_position, out slot);
    }

    /// <summary>
    /// A linear search that returns the first non-null slot whose position matches.
    /// </summary>
    private bool TryGetSlot_Func(OvenScreenPosition _position, out OvenSlot _slot)
    {
        _slot = null;
        if (ovenSlotArr == null) return false;

        foreach (OvenSlot slot in ovenSlotArr)
        {
            if (slot == null || slot.Position != _position) continue;

            _slot = slot;
            return true;
        }

        return false;
    }

    /// <summary>
    /// The key must start with the prefix plus "." (case-sensitive). The rest is parsed
    /// case-insensitively, e.g. "CanPress.topleft" gives TopLeft. Enum.TryParse also accepts
    /// numeric text, and a result of None counts as a failure.
    /// </summary>
    private bool TryParsePositionKey_Func(string _key, string _prefix, out OvenScreenPosition _position)
    {
        _position = OvenScreenPosition.None;
        string prefix = _prefix + ".";
        if (!_key.StartsWith(prefix, StringComparison.Ordinal)) return false;

        string positionName = _key.Substring(prefix.Length);
        if (!Enum.TryParse(positionName, true, out _position) || _position == OvenScreenPosition.None)
        {
            LogWarning_Func("위치 key 파싱 실패: " + _key);
            _position = OvenScreenPosition.None;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same parsing as TryParsePositionKey_Func; only the warning text differs.
    /// </summary>
    private bool TryParseDyDataPosition_Func(string _dataKey, string _prefix, out OvenScreenPosition _position)
    {
        _position = OvenScreenPosition.None;
        string prefix = _prefix + ".";
        if (!_dataKey.StartsWith(prefix, StringComparison.Ordinal)) return false;

        string positionName = _dataKey.Substring(prefix.Length);
        if (!Enum.TryParse(positionName, true, out _position) || _position == OvenScreenPosition.None)
        {
            LogWarning_Func("동적데이터 위치 파싱 실패: " + _dataKey);
            _position = OvenScreenPosition.None;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds the inverse of the parsing above, using the enum name of the position.
    /// </summary>
    private string BuildDyDataKey_Func(string _prefix, OvenScreenPosition _position)
    {
        return _prefix + "." + _position.ToString();
    }

    /// <summary>
    /// Uses the first Animation in the oven's children and its first clip whose name contains
    /// "Open", ignoring case. The clip is placed at its final frame, sampled once to apply that
    /// pose, and disabled again so it does not continue playing.
    /// </summary>
    private void SetOvenOpenVisualImmediate_Func(OvenScreenPosition _position)
    {
        OvenSlot slot;
        if (!TryGetSlot_Func(_position, out slot) || slot.OvenProp == null)
        {
            LogWarning_Func(string.Format("시작 열림 비주얼 대상 오븐 없음: {0}", _position));
            return;
        }

        Animation ovenAnimation = slot.OvenProp.GetComponentInChildren<Animation>(true);
        if (ovenAnimation == null)
        {
            LogWarning_Func(string.Format("시작 열림 비주얼 Animation 없음: {0}", _position));
            return;
        }

        AnimationState openState = null;
        foreach (AnimationState state in ovenAnimation)
        {
            if (state == null || state.clip == null) continue;
            if (state.clip.name.IndexOf("Open", StringComparison.OrdinalIgnoreCase) < 0) continue;

            openState = state;
            break;
        }

        if (openState == null)
        {
            LogWarning_Func(string.Format("시작 열림 비주얼 Open 클립 없음: {0}", _position));
            return;
        }

        ovenAnimation.Stop();
        openState.enabled = true;
        openState.weight = 1.0f;
        openState.time = openState.length;
        // Sample applies the enabled state at its current time, which is the clip's end.
        ovenAnimation.Sample();
        openState.enabled = false;
    }

    private void LogWarning_Func(string _message)
    {
    }
}



/// <summary>오븐 위치와 실제 오븐 프랍의 연결 정보</summary>
[Serializable]
public class OvenSlot
{
    /// <summary>
    /// Links a screen position to an oven prop. Lookups by position use the first matching slot.
    /// </summary>
    [SerializeField] private OvenScreenPosition position;
    [SerializeField] private Prop_Script ovenProp;

    public OvenScreenPosition Position => position;
    public Prop_Script OvenProp => ovenProp;
}
