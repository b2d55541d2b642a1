/*
 * Drives the in-game stage lifecycle and its event logs. A stage is first prepared (its main or
 * hidden prefab instantiated at a spawn position, initialized and activated) while the running
 * stage stays alive as the outgoing one; StartPreparedStage_Func then swaps it in, releases input,
 * subscribes the back key, opens the in-game UI and logs a start with a per-stage attempt number.
 * Clearing blocks input and halts the back key until the clear UI shows, advances saved progress
 * for main stages and may deliver a diary. Each attempt logs at most one end event, whose trace
 * buffers a coroutine flushes a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VirtuosoChallenge;

public class IngameSystem_Manager : Evmeno.FrameWork.Manager_C, Evmeno.InputSystem.InputSystem_Manager.IInputBlock, Evmeno.BackKeySystem.BackKey_Manager.IBackKey, Evmeno.BackKeySystem.BackKey_Manager.IHalt {

    // ------------------------------------------------------------------
    const string BackKey_IngameToStageSelect = "Ingame_StageSelect";
    /// <summary>
    /// Hidden stages are logged as this offset plus the 1-based stage number, keeping their IDs
    /// apart from main stages.
    /// </summary>
    public const int HiddenStageEventLogOffset = 10000;

    public static IngameSystem_Manager Instance { get; private set; }

    [SerializeField] GameObject[] testStagePrefabArr;
    /// <summary>
    /// Stage slots: the running stage, a prepared stage that is instantiated and active but not
    /// begun, and the previous stage kept during a loading transition so its props can be
    /// recognised.
    /// </summary>
    StageSystem_Script currentStageClass;
    StageSystem_Script preparedStageClass;
    StageSystem_Script outgoingTransitionStageClass;
    int currentStageID;
    Vector2 stageSpawnPos;
    int preparedStageID;
    Vector2 preparedStageSpawnPos;
    int currentStageAttemptNo;
    /// <summary>
    /// Set once an end event has been handled for the current attempt; reset when the next stage
    /// starts.
    /// </summary>
    bool isCurrentStageEndLogged;
    /// <summary>
    /// True only while OnStageClear_Func runs the stage's clear and its end logging, so
    /// GetIsCurrentStageClosingForEventLog already reports closing then.
    /// </summary>
    bool isCurrentStageClearEventLogClosing;
    /// <summary>
    /// Reason for the next trace flush; repeated end logs before the flush overwrite it, and the
    /// single coroutine handle stops a second flush from being scheduled.
    /// </summary>
    string pendingInteractionTraceFlushReason;
    Coroutine interactionTraceFlushCoroutine;
    /// <summary>
    /// Starts at negative infinity so the collision-sound mute check is false before any stage is
    /// prepared: Time.time minus it is infinite.
    /// </summary>
    float lastPreparedStageCreatedTime = float.NegativeInfinity;
    /// <summary>
    /// Attempt counters keyed by the event-log stage ID value, so main and hidden versions of a
    /// stage count separately.
    /// </summary>
    readonly Dictionary<int, int> stageAttemptNoDic = new Dictionary<int, int>();
    readonly EventLogKey stageStartEventLogKey = new EventLogKey("EventLog_Stage_Start");
    readonly EventLogKey stageEndEventLogKey = new EventLogKey("EventLog_Stage_End");
    readonly EventLogKey stageRetryEventLogKey = new EventLogKey("EventLog_Stage_Retry");
    readonly EventLogKey interactionPropSelectEventLogKey = new EventLogKey("EventLog_Interaction_Prop_Select");
    readonly EventLogKey interactionPropDropEventLogKey = new EventLogKey("EventLog_Interaction_Prop_Drop");
    readonly EventLogKey stageDetailResultEventLogKey = new EventLogKey("EventLog_Stage_Detail_Result");
    /// <summary>
    /// One-shot entry source: consumed and reset to StageSelect each time a stage starts.
    /// </summary>
    string pendingStageEntrySource = "StageSelect";
    // ------------------------------------------------------------------

    public StageSystem_Script GetCurrentStageClass {
        get {
            return currentStageClass;
        }
    }

    string Evmeno.InputSystem.InputSystem_Manager.IInputBlock.GetBlockKey {
        get {
            return "Ingame";
        }
    }

    public int GetCurrentStageID {
        get {
            return currentStageID;
        }
    }

    public bool IsAcquiredMemoryGemForCurrentStage {
        get {
            return UserSystem_Manager.Instance.stage.IsMemoryHave_Func(GetCurrentStageID);
        }
    }

    public bool GetIsCurrentStageEndLogged {
        get {
            return isCurrentStageEndLogged;
        }
    }

    /// <summary>
    /// True while the clear sequence is logging or once the attempt's end has been logged.
    /// </summary>
    public bool GetIsCurrentStageClosingForEventLog {
        get {
            return isCurrentStageEndLogged || isCurrentStageClearEventLogClosing;
        }
    }

    public string GetKey {
        get {
            return "Ingame_Clear";
        }
    }

    /// <summary>
    /// Converts the 0-based stage ID to the 1-based number used in logs, e.g. main stage 0 gives 1
    /// and hidden stage 4 gives 10005.
    /// </summary>
    public static int GetEventLogStageIDValue_Func (int _stageID, bool _isHidden) {
        int stageNo = _stageID + 1;
        if (!_isHidden) {
            return stageNo;
        }
        return HiddenStageEventLogOffset + stageNo;
    }

    public static string GetEventLogStageID_Func (int _stageID, bool _isHidden) {
        return GetEventLogStageIDValue_Func(_stageID, _isHidden).ToString();
    }

    /// <summary>
    /// Linear search: the index of the first StageData whose Key matches is the stage ID. A blank
    /// key, a missing database or no match gives false with -1.
    /// </summary>
    public static bool TryResolveStageIDFromStageKey_Func (string _stageKey, out int _stageID) {
        _stageID = -1;
        if (Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(_stageKey)) {
            return false;
        }
        if (DataBase_Manager.Instance == null || DataBase_Manager.Instance.GetStage == null) {
            return false;
        }

        StageData[] stageDataArr = DataBase_Manager.Instance.GetStage.GetDataArr;
        for (int i = 0; i < stageDataArr.Length; i++) {
            StageData stageData = stageDataArr[i];
            if (stageData != null && Evmeno.Evmeno_Library.IsCompare_Func(stageData.Key, _stageKey)) {
                _stageID = i;
                return true;
            }
        }
        return false;
    }

    public static string ResolveEventLogStageIDFromStageKey_Func (string _stageKey, int _fallbackStageID = -1) {
        int resolvedStageID;
        // Falls back to _fallbackStageID when the key is not found; a negative result yields an
        // empty string, and the ID always uses main-stage numbering, e.g. a key at index 2 gives
        // "3".
        int stageID = TryResolveStageIDFromStageKey_Func(_stageKey, out resolvedStageID) ? resolvedStageID : _fallbackStageID;
        if (stageID < 0) {
            return string.Empty;
        }
        return GetEventLogStageID_Func(stageID, false);
    }

    public override void Init_Func (int _layer) {
        if (_layer == 0) {
            Instance = this;
        }
    }

    public void PrepareStage_Func (int _stageId, Vector2 _spawnPos, bool _isHidden = false, bool _isApplyStageEnterSpawnOffset = false) {
        // Only one stage can wait prepared; a previous one is deactivated first, even if this call
        // then fails.
        if (preparedStageClass != null) {
            preparedStageClass.Deactivate_Func(false);
            preparedStageClass = null;
        }

        StageData stageData;
        // Returns without touching the current stage when no StageData exists for the ID or the
        // chosen prefab is missing.
        if (!Evmeno.Evmeno_Library.TryGetItem_Func(DataBase_Manager.Instance.GetStage.GetDataArr, _stageId, out stageData)) {
            return;
        }

        StageSystem_Script baseStageClass = null;
        if (!_isHidden) {
            baseStageClass = stageData.mainStageClass;
        } else {
            baseStageClass = stageData.hiddonStageClass;
        }
        if (baseStageClass == null) {
            return;
        }

        // The running stage becomes the outgoing one so IsOutgoingTransitionProp_Func can
        // recognise its props until the swap.
        if (currentStageClass != null) {
            outgoingTransitionStageClass = currentStageClass;
            currentStageClass.SetGround_Func(false);
        } else {
            outgoingTransitionStageClass = null;
        }

        GameObject stageObj = Instantiate(baseStageClass.gameObject);
        lastPreparedStageCreatedTime = Time.time;
        stageObj.transform.position = _spawnPos;
        preparedStageClass = stageObj.GetComponent<StageSystem_Script>();
        preparedStageClass.Init_Func();

        Vector2 spawnOffset;
        // The offset is asked of the initialized stage at the base position; the stored spawn
        // position includes it.
        if (_isApplyStageEnterSpawnOffset && preparedStageClass.TryGetStageEnterSpawnOffset_Func(_spawnPos, out spawnOffset)) {
            _spawnPos += spawnOffset;
            stageObj.transform.position = _spawnPos;
        }

        preparedStageID = _stageId;
        preparedStageSpawnPos = _spawnPos;
        // currentStageID switches to the incoming stage already here, before it begins;
        // StartPreparedStage_Func assigns it again.
        currentStageID = _stageId;
        preparedStageClass.Activate_Func();
    }

    public void StartPreparedStage_Func() {
        // No-op when nothing is prepared, which also covers a PrepareStage_Func call that returned
        // early.
        if (preparedStageClass == null) {
            return;
        }

        SoundSystem_Manager.Instance.OnBgmVolumeControl_Func(false);
        DialogueSystem_Manager.Instance.CancelDialogue_Func();

        // The old stage is deactivated only at the swap; the outgoing reference is dropped and the
        // prepared stage is promoted.
        if (currentStageClass != null) {
            currentStageClass.Deactivate_Func(false);
        }
        outgoingTransitionStageClass = null;
        currentStageClass = preparedStageClass;
        preparedStageClass = null;

        // Releases the input block taken in OnStageClear_Func; the back key is subscribed only if
        // absent, so consecutive stages don't subscribe it twice.
        Evmeno.InputSystem.InputSystem_Manager.Instance.Unsubscribe_Block_Func(this);
        if (!BackKey_Manager.Instance.IsSubscribedKey_Func(BackKey_IngameToStageSelect)) {
            BackKey_Manager.Instance.Subscribe_Back_Func(this, BackKey_IngameToStageSelect);
        }

        UI_Ingame_Manager.Instance.Activate_Func();

        currentStageID = preparedStageID;
        stageSpawnPos = preparedStageSpawnPos;
        currentStageClass.OnBegin_Func();

        // The counter increments before the end flag is reset; e.g. the first entry of main stage
        // 0 uses key 1 and attempt 1, and a retry gives attempt 2.
        currentStageAttemptNo = GetNextStageAttemptNo_Func(GetCurrentStageEventLogStageIDValue_Func());
        isCurrentStageEndLogged = false;
        string entrySource = ConsumePendingStageEntrySource_Func();

        if (EventLog_Manager.Instance.IsEventLogAvailable) {
            EventLogData eventLogData = stageStartEventLogKey.GetData;
            if (eventLogData != null) {
                EventLog_Manager.Instance.OnLogEvent_Func(eventLogData,
                    new Evmeno.SDK.ParamData(eventLogData.param1, GetCurrentStageEventLogStageID_Func()),
                    new Evmeno.SDK.ParamData(eventLogData.param2, GetEventLogTotalPlayTimeSec_Func()),
                    new Evmeno.SDK.ParamData(eventLogData.param3, currentStageAttemptNo),
                    new Evmeno.SDK.ParamData(eventLogData.param4, entrySource));
            }
        }
    }

    public bool IsOutgoingTransitionProp_Func (Prop_Script _propClass) {
        // True only during a loading transition and only for props belonging to the outgoing
        // stage.
        return LoadingSystem_Manager.Instance.IsTransitioning_Func()
            && outgoingTransitionStageClass != null
            && outgoingTransitionStageClass.IsRuntimeStageProp_Func(_propClass);
    }

    public void OnStage_Func (int _stageID = -1) {
        if (_stageID == -1) {
            _stageID = UserSystem_Manager.Instance.stage.GetCurrentStageID;
        }

        // A matching prepared stage is reused; otherwise the stage is prepared at the last started
        // spawn position with no entry offset and started at once.
        if (preparedStageClass != null && preparedStageID == _stageID) {
            StartPreparedStage_Func();
            return;
        }

        PrepareStage_Func(_stageID, stageSpawnPos, false, false);
        StartPreparedStage_Func();
    }

    public Prop_Script OnCreateProp_Func (GameObject _basePropObj, Vector3 _spawnPos, PropColorType _colorType = default(PropColorType)) {
        // Delegates to the running stage, so a stage must have been started.
        return currentStageClass.OnCreateProp_Func(_basePropObj, _spawnPos, _colorType);
    }

    public bool IsStagePrefabCollisionSfxMuted_Func() {
        float muteSec = DataBase_Manager.Instance.GetStage.stagePrefabCollisionSfxMuteSec;
        if (muteSec <= 0f) {
            return false;
        }
        // E.g. mute 0.5 s, prepared at 10.0, now 10.3: 0.3 < 0.5, so muted; a non-positive mute
        // never mutes.
        return Time.time - lastPreparedStageCreatedTime < muteSec;
    }

    public void OnStageClear_Func() {
        // Order matters: the closing flag covers OnClear_Func and the end log, the mouse is
        // released before input is blocked, and the flag clears only after the end is marked
        // logged.
        isCurrentStageClearEventLogClosing = true;

        InputSystem_Manager.Instance.OnMouseUp_Func();
        InputSystem_Manager.Instance.Subscribe_Block_Func(this);

        currentStageClass.OnClear_Func();

        TryLogStageEndEventLog_Func("Clear");
        isCurrentStageClearEventLogClosing = false;

        // Only main stages advance progress, and only when the next ID exceeds the saved one and
        // exists; e.g. clearing stage 2 with saved 2 unlocks and selects 3, while replaying stage
        // 1 with saved 5 changes nothing.
        if (!currentStageClass.IsHidden) {
            int nextStageID = currentStageID + 1;
            if (UserSystem_Manager.Instance.stage.GetCurrentStageID < nextStageID && !DataBase_Manager.Instance.GetStage.IsOutOfStage_Func(nextStageID)) {
                UserSystem_Manager.Instance.stage.UnlockUpToStageIdIfNeeded_Func(nextStageID);
                UserSystem_Manager.Instance.stage.SetCurrentStageID_Func(nextStageID);
            }
            // The stage's diary, still unowned, arrives at the clear; input stays blocked until its popup opens.
            if (UI_Ingame_Manager.Instance.GetIsCurrentStageDiaryOpenable_Func() && DataBase_Manager.Instance.GetDiary.TryGetDiaryDataByStageKey_Func(DataBase_Manager.Instance.GetStage.GetDataArr[currentStageID].Key, out DiaryData diaryData) && UI_Ingame_Manager.Instance.TryReserveDiaryAcquire_Func(diaryData, out bool isFirstDiary)) {
                UI_Ingame_Manager.Instance.SetDiaryPieceInputBlock_Func(true);
                UI_Ingame_Manager.Instance.OnDiaryPieceArrived_Func(diaryData, isFirstDiary, false);
            }
        }

        // Halts the back key through the clear sequence; OnShowClearUI_Func releases it, and
        // HandleBackToStageSelect_Func refuses to leave while halted.
        BackKey_Manager.Instance.Subscribe_Halt_Func(this);
    }

    public void OnStageClearDone_Func() {
        if (currentStageClass == null) {
            return;
        }

        bool isShowClearUI;
        currentStageClass.OnStageClearDone_Func(out isShowClearUI);

        // No-op when OnStageClear_Func already logged the end for this attempt.
        TryLogStageEndEventLog_Func("Clear");

        if (!currentStageClass.IsHidden) {
            if (isShowClearUI) {
                OnShowClearUI_Func();
            }
        } else {
            UI_Ingame_Manager.Instance.OnBtnOff_Func(false);
            currentStageClass.OnAni_Func();
        }
    }

    /// <summary>
    /// C# picks this parameterless overload for calls without arguments; it forwards
    /// StageType.Main.
    /// </summary>
    public void OnShowClearUI_Func() {
        OnShowClearUI_Func(StageType.Main);
    }

    public void OnShowClearUI_Func (StageType _stageType = StageType.Main) {
        UI_Ingame_Manager.Instance.OnStageClear_Func(_stageType);
        BackKey_Manager.Instance.Unsubscribe_Halt_Func(this);
    }

    public void ClearCurrentStage_Func() {
        // Tears the stage down without logging an end event.
        if (currentStageClass == null) {
            return;
        }

        DialogueSystem_Manager.Instance.CancelDialogue_Func();
        currentStageClass.Deactivate_Func(false);
        currentStageClass = null;
        outgoingTransitionStageClass = null;
    }

    public void HandleBackToStageSelect_Func() {
        // Ignored while the back key is halted, e.g. during the clear sequence; otherwise the
        // attempt is closed with an Exit end event.
        if (BackKey_Manager.Instance.IsHalted_Func(null)) {
            return;
        }

        CloseCurrentStageEventLog_Func("Exit");
        DialogueSystem_Manager.Instance.CancelDialogue_Func();
        UI_StageSelect_Manager.Instance.Activate_FromIngame_Func();
    }

    public bool TryGetHiddenStage_Func (out bool _isCurrentStageHave) {
        // Unity's bool conversion also treats a destroyed stage object as no stage.
        if (!currentStageClass) {
            _isCurrentStageHave = false;
            return false;
        }

        _isCurrentStageHave = true;
        return currentStageClass.IsHidden;
    }

    public void Deactivate_Func (bool _isInit = false) {
        // With _isInit true only the references are cleared: no end log, deactivation, UI shutdown
        // or back-key removal.
        if (!_isInit) {
            CloseCurrentStageEventLog_Func("Exit");
            DialogueSystem_Manager.Instance.CancelDialogue_Func();

            if (currentStageClass != null) {
                currentStageClass.Deactivate_Func(false);
            }
            if (preparedStageClass != null) {
                preparedStageClass.Deactivate_Func(false);
            }

            UI_Ingame_Manager.Instance.Deactivate_Func();
            BackKey_Manager.Instance.Unsubscribe_Back_Func(this, BackKey_IngameToStageSelect);
        }

        currentStageClass = null;
        preparedStageClass = null;
        outgoingTransitionStageClass = null;
    }

    void Evmeno.BackKeySystem.BackKey_Manager.IBackKey.ActivateByBackSystem_Func() {
    }

    void Evmeno.BackKeySystem.BackKey_Manager.IBackKey.OnBackByBackSystem_Func (string _key) {
        // The back key opens the pause popup rather than leaving the stage directly.
        if (_key == BackKey_IngameToStageSelect) {
            UI_IngamePausePopup_Manager.Instance.Activate_Func();
        }
    }

    public void SetNextStageEntrySource_Func (string _entrySource) {
        pendingStageEntrySource = !Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(_entrySource) ? _entrySource : "StageSelect";
    }

    public void OnInteractionPropSelectEventLog_Func (Prop_Script _propClass) {
        if (_propClass == null) {
            return;
        }
        if (!EventLog_Manager.Instance.IsEventLogAvailable) {
            return;
        }

        EventLogData eventLogData = interactionPropSelectEventLogKey.GetData;
        if (eventLogData == null) {
            return;
        }

        // Falls back to the prop name when its key is blank; the drop log applies the same rule to
        // the target.
        string propKey = !Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(_propClass.GetPropKey) ? _propClass.GetPropKey : _propClass.GetPropName;
        // Sent with BufferOnly mode, unlike the start, end and retry events.
        EventLog_Manager.Instance.OnLogEvent_Func(eventLogData, Evmeno.SDK.EventLog.EventLogSendMode.BufferOnly,
            new Evmeno.SDK.ParamData(eventLogData.param1, GetCurrentStageEventLogStageID_Func()),
            new Evmeno.SDK.ParamData(eventLogData.param2, GetEventLogTotalPlayTimeSec_Func()),
            new Evmeno.SDK.ParamData(eventLogData.param3, currentStageAttemptNo),
            new Evmeno.SDK.ParamData(eventLogData.param4, propKey));
    }

    public void OnInteractionPropDropEventLog_Func (Prop_Script _propClass, string _targetKey, string _targetName, string _dropResult) {
        if (_propClass == null) {
            return;
        }
        if (!EventLog_Manager.Instance.IsEventLogAvailable) {
            return;
        }

        EventLogData eventLogData = interactionPropDropEventLogKey.GetData;
        if (eventLogData == null) {
            return;
        }

        string propKey = !Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(_propClass.GetPropKey) ? _propClass.GetPropKey : _propClass.GetPropName;
        string targetKey = !Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(_targetKey) ? _targetKey : _targetName;
        EventLog_Manager.Instance.OnLogEvent_Func(eventLogData, Evmeno.SDK.EventLog.EventLogSendMode.BufferOnly,
            new Evmeno.SDK.ParamData(eventLogData.param1, GetCurrentStageEventLogStageID_Func()),
            new Evmeno.SDK.ParamData(eventLogData.param2, GetEventLogTotalPlayTimeSec_Func()),
            new Evmeno.SDK.ParamData(eventLogData.param3, currentStageAttemptNo),
            new Evmeno.SDK.ParamData(eventLogData.param4, propKey),
            new Evmeno.SDK.ParamData(eventLogData.param5, targetKey),
            new Evmeno.SDK.ParamData(eventLogData.param6, _dropResult));
    }

    public void OnStageDetailEventLog_Func (string _detailKey, string _targetKey, string _value, string _result) {
        if (!EventLog_Manager.Instance.IsEventLogAvailable) {
            return;
        }

        // Only stages with a detail schema, and only detail keys that schema allows, are logged;
        // anything else is dropped silently.
        int stageID = currentStageID;
        string schemaKey;
        if (!RedBallStageDetailEventLogSchema.TryGetSchemaKey_Func(stageID, out schemaKey)) {
            return;
        }
        if (!RedBallStageDetailEventLogSchema.IsAllowedDetailKey_Func(stageID, schemaKey, _detailKey)) {
            return;
        }

        EventLogData eventLogData = stageDetailResultEventLogKey.GetData;
        if (eventLogData == null) {
            return;
        }

        EventLog_Manager.Instance.OnLogEvent_Func(eventLogData, Evmeno.SDK.EventLog.EventLogSendMode.BufferOnly,
            new Evmeno.SDK.ParamData(eventLogData.param1, GetCurrentStageEventLogStageID_Func()),
            new Evmeno.SDK.ParamData(eventLogData.param2, GetEventLogTotalPlayTimeSec_Func()),
            new Evmeno.SDK.ParamData(eventLogData.param3, currentStageAttemptNo),
            new Evmeno.SDK.ParamData(eventLogData.param4, schemaKey),
            new Evmeno.SDK.ParamData(eventLogData.param5, _detailKey),
            new Evmeno.SDK.ParamData(eventLogData.param6, _targetKey),
            new Evmeno.SDK.ParamData(eventLogData.param7, _value),
            new Evmeno.SDK.ParamData(eventLogData.param8, _result));
    }

    public float GetCurrentStageEventLogPlayTimeSec_Func() {
        return GetEventLogTotalPlayTimeSec_Func();
    }

    public void OnStageRetryEventLog_Func (string _retrySource) {
        // Marks the next entry as a retry even when logging is unavailable.
        SetNextStageEntrySource_Func("Retry");

        if (!EventLog_Manager.Instance.IsEventLogAvailable) {
            return;
        }

        EventLogData eventLogData = stageRetryEventLogKey.GetData;
        if (eventLogData != null) {
            EventLog_Manager.Instance.OnLogEvent_Func(eventLogData,
                new Evmeno.SDK.ParamData(eventLogData.param1, GetCurrentStageEventLogStageID_Func()),
                new Evmeno.SDK.ParamData(eventLogData.param2, GetEventLogTotalPlayTimeSec_Func()),
                new Evmeno.SDK.ParamData(eventLogData.param3, currentStageAttemptNo),
                new Evmeno.SDK.ParamData(eventLogData.param4, _retrySource));
        }

        // Runs after the retry event, so both carry the ending attempt's number; the end type
        // Reset maps to flush reason Reset.
        TryLogStageEndEventLog_Func("Reset");
    }

    void TryLogStageEndEventLog_Func (string _endType) {
        if (isCurrentStageEndLogged) {
            return;
        }
        // Flagged before the availability check, so the attempt counts as ended even when logging
        // is off and later calls become no-ops.
        isCurrentStageEndLogged = true;

        if (!EventLog_Manager.Instance.IsEventLogAvailable) {
            return;
        }

        EventLogData eventLogData = stageEndEventLogKey.GetData;
        if (eventLogData != null) {
            // Parameter order differs from the other stage events: end type third, attempt number
            // fourth.
            EventLog_Manager.Instance.OnLogEvent_Func(eventLogData,
                new Evmeno.SDK.ParamData(eventLogData.param1, GetCurrentStageEventLogStageID_Func()),
                new Evmeno.SDK.ParamData(eventLogData.param2, GetEventLogTotalPlayTimeSec_Func()),
                new Evmeno.SDK.ParamData(eventLogData.param3, _endType),
                new Evmeno.SDK.ParamData(eventLogData.param4, currentStageAttemptNo));
        }

        // The latest reason wins, and the coroutine starts only if none is pending, so only one
        // flush is scheduled at a time.
        pendingInteractionTraceFlushReason = GetInteractionTraceFlushReason_Func(_endType);
        if (interactionTraceFlushCoroutine == null) {
            interactionTraceFlushCoroutine = StartCoroutine(FlushInteractionTraceNextFrame_Cor());
        }
    }

    void CloseCurrentStageEventLog_Func (string _endType) {
        // Without a running stage there is no attempt to close, so nothing is logged.
        if (currentStageClass == null) {
            return;
        }

        TryLogStageEndEventLog_Func(_endType);
    }

    public bool TryFlushPendingInteractionTraceEventLog_Func() {
        if (Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(pendingInteractionTraceFlushReason)) {
            return false;
        }

        // The reason is cleared before the availability check, so a pending flush is dropped when
        // logging is unavailable; the result is true if either buffer flushed.
        string flushReason = pendingInteractionTraceFlushReason;
        pendingInteractionTraceFlushReason = null;

        if (!EventLog_Manager.Instance.IsEventLogAvailable) {
            return false;
        }

        bool isInteractionFlushed = EventLog_Manager.Instance.FlushInteractionTraceBuffer_Func(flushReason);
        bool isStageDetailFlushed = EventLog_Manager.Instance.FlushStageDetailTraceBuffer_Func(flushReason);
        return isInteractionFlushed || isStageDetailFlushed;
    }

    IEnumerator FlushInteractionTraceNextFrame_Cor() {
        // Waits one frame; the handle is cleared before flushing so a later end log can schedule a
        // new flush. A direct flush in the meantime leaves nothing for this one.
        yield return null;

        interactionTraceFlushCoroutine = null;
        TryFlushPendingInteractionTraceEventLog_Func();
    }

    /// <summary>
    /// Maps end types to flush reasons; Clear and any other type give StageEnd.
    /// </summary>
    string GetInteractionTraceFlushReason_Func (string _endType) {
        if (_endType == "Exit") {
            return "StageExit";
        }
        if (_endType == "Background") {
            return "Background";
        }
        if (_endType == "AppQuit") {
            return "AppQuit";
        }
        if (_endType == "Reset") {
            return "Reset";
        }
        return "StageEnd";
    }

    string ConsumePendingStageEntrySource_Func() {
        string entrySource = !Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(pendingStageEntrySource) ? pendingStageEntrySource : "StageSelect";
        pendingStageEntrySource = "StageSelect";
        return entrySource;
    }

    int GetNextStageAttemptNo_Func (int _stageID) {
        int attemptNo;
        if (!stageAttemptNoDic.TryGetValue(_stageID, out attemptNo)) {
            // Counters start at 1 for a stage's first attempt.
            attemptNo = 0;
        }
        attemptNo++;
        stageAttemptNoDic[_stageID] = attemptNo;
        return attemptNo;
    }

    public static float GetEventLogTotalPlayTimeSec_Func() {
        // Play time in seconds, clamped so a negative value logs as 0.
        return Mathf.Max(0f, (float)Evmeno.DateTime_C.GetTotalSec_Func(Evmeno.TimeSystem_Manager.Instance.GetPlayTime));
    }

    int GetCurrentStageEventLogStageIDValue_Func() {
        // Before any stage exists, currentStageID is numbered as a main stage.
        bool isHidden = currentStageClass != null && currentStageClass.IsHidden;
        return GetEventLogStageIDValue_Func(currentStageID, isHidden);
    }

    public string GetCurrentStageEventLogStageID_Func() {
        return GetCurrentStageEventLogStageIDValue_Func().ToString();
    }
}
