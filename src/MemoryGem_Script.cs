/*
 * A collectible prop that can be gathered once per stage, either by a mouse press or when its
 * curve animation starts. Collecting freezes its physics and disables its colliders. On the first
 * pickup for a stage it also grants one Piece, marks that stage's memory as owned and logs an
 * event. The curve manager moves it through the ICurveElem members, and on arrival the in-game UI
 * is notified and the prop deactivates. Activation and SetActive keep the gem hidden once the
 * current stage's gem is acquired.
 */
using System.Collections.Generic;
using UnityEngine;
using VirtuosoChallenge;

public class MemoryGem_Script : Prop_Script, Evmeno.CurveSystem.ICurveElem
{
    private Evmeno.CurveSystem.CurvedClass curvedClass;
    private bool isCollecting;
    private bool isCurveStarted;

    /// <summary>
    /// Stays true from the first collection step until Deactivate_Func clears both flags.
    /// </summary>
    public bool IsCollecting => isCollecting || isCurveStarted;

    public override void Init_Func()
    {
        base.Init_Func();
        // Built once per instance; the arrival callback passed here runs when the curve finishes.
        curvedClass = new Evmeno.CurveSystem.CurvedClass(this,
            CallDel_OnCurveArrived_Func,
            CurveSystem_Manager.Instance, 90f);
    }

    public override void Activate_Func(Evmeno.DynamicData.DynamicData _dyData = null, PropColorType _colorType = default)
    {
        // Flags are reset before the acquired-gem check, so an early deactivation still leaves
        // clean state for reuse.
        isCollecting = false;
        isCurveStarted = false;
        collectStageId = -1;

        Rigidbody2D _rigid = GetRigid;
        if (_rigid != null)
        {
            _rigid.simulated = true;
        }

        // Includes inactive children, so every collider disabled during collection is re-enabled.
        Collider2D[] _colliderArr = GetComponentsInChildren<Collider2D>(true);
        for (int i = 0; i < _colliderArr.Length; i++)
        {
            _colliderArr[i].enabled = true;
        }

        // Physics is restored first, but base activation is skipped entirely when this stage's gem
        // is already owned.
        if (IngameSystem_Manager.Instance.IsAcquiredMemoryGemForCurrentStage)
        {
            Deactivate_Func(false);
            return;
        }

        base.Activate_Func(_dyData, _colorType);
    }

    public override void OnAction_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        base.OnAction_Func(_actionType, _dyData);

        if (_actionType == EventDriven.ActionType.MouseDown)
        {
            TryCollectImmediately_Func();
        }
    }

    private void TryCollectImmediately_Func()
    {
        // A press followed by a curve start both reach here, and only the first call does any
        // work.
        if (isCollecting)
        {
            return;
        }

        isCollecting = true;
        SetInputable_Func(false);

        Rigidbody2D _rigid = GetRigid;
        if (_rigid != null)
        {
            _rigid.linearVelocity = Vector2.zero;
            _rigid.angularVelocity = 0f;
            _rigid.simulated = false;
        }

        Collider2D[] _colliderArr = GetComponentsInChildren<Collider2D>(true);
        for (int i = 0; i < _colliderArr.Length; i++)
        {
            _colliderArr[i].enabled = false;
        }

        collectStageId = IngameSystem_Manager.Instance.GetCurrentStageID;

        // The reward is granted only when the stage's memory is not yet owned, so recollecting on
        // a replay earns nothing.
        if (!UserSystem_Manager.Instance.stage.IsMemoryHave_Func(collectStageId))
        {
            UserSystem_Manager.Instance.GetWealth.OnEarn_Func(WealthType.Piece, 1, true, true);
            UserSystem_Manager.Instance.stage.SetMemoryHave_Func(collectStageId);

            // Ownership is checked again after setting it, so the event is logged only if the mark
            // took effect.
            if (UserSystem_Manager.Instance.stage.IsMemoryHave_Func(collectStageId) &&
                EventLog_Manager.Instance.IsEventLogAvailable)
            {
                EventLogData _memoryPieceAcquireEventLogData = memoryPieceAcquireEventLogKey.GetData;
                if (_memoryPieceAcquireEventLogData != null)
                {
                    // The param3 and param4 parameters both receive the stage id as a string.
                    EventLog_Manager.Instance.OnLogEvent_Func(_memoryPieceAcquireEventLogData,
                        new Evmeno.SDK.ParamData(_memoryPieceAcquireEventLogData.param1, GetMemoryPieceCount_Func()),
                        new Evmeno.SDK.ParamData(_memoryPieceAcquireEventLogData.param2,
                            IngameSystem_Manager.Instance != null ? IngameSystem_Manager.Instance.GetCurrentStageEventLogPlayTimeSec_Func() : 0f),
                        new Evmeno.SDK.ParamData(_memoryPieceAcquireEventLogData.param3, collectStageId.ToString()),
                        new Evmeno.SDK.ParamData(_memoryPieceAcquireEventLogData.param4, collectStageId.ToString()));
                }
            }
        }
    }

    public override void SetActive_Func(bool _isActive)
    {
        // A request to show the gem is turned into a request to hide it.
        if (_isActive && IngameSystem_Manager.Instance.IsAcquiredMemoryGemForCurrentStage)
        {
            base.SetActive_Func(false);
            return;
        }

        base.SetActive_Func(_isActive);
    }

    public void CallAni_OnCruve_Func()
    {
        // Collection always runs first, so a curve started without a press still applies the
        // reward and freezes physics.
        TryCollectImmediately_Func();

        if (isCurveStarted)
        {
            return;
        }

        isCurveStarted = true;

        Vector2 _fromPos = UI_Ingame_Manager.Instance.GetStageSelectBtnPos;
        CurveSystem_Manager.Instance.OnCurve_Func(this, _fromPos);
    }

    /// <summary>
    /// Runs when the curve reaches its target.
    /// </summary>
    private void CallDel_OnCurveArrived_Func()
    {
        UI_Ingame_Manager.Instance.OnMemoryGem_Func();
        Deactivate_Func(false);
    }

    /// <summary>
    /// Counts stage entries flagged isMemoryHave, skipping null entries; a null list gives 0, and
    /// entries [owned, null, owned] give 2.
    /// </summary>
    private int GetMemoryPieceCount_Func()
    {
        int _count = 0;
        List<UserStageItemData> _userStageItemDataList = UserSystem_Manager.Instance.stage.GetData.userStageItemDataList;
        if (_userStageItemDataList == null)
        {
            return _count;
        }

        for (int i = 0; i < _userStageItemDataList.Count; i++)
        {
            if (_userStageItemDataList[i] != null && _userStageItemDataList[i].isMemoryHave)
            {
                _count++;
            }
        }

        return _count;
    }

    /// <summary>
    /// Called when the curve system ends the animation early.
    /// </summary>
    void Evmeno.CurveSystem.ICurveElem.OnForcedDeactivate_Func()
    {
        Deactivate_Func(false);
    }

    string Evmeno.CurveSystem.ICurveElem.GetCurveGroupKey => "MemoryGem_Script";
    Evmeno.CurveSystem.CurvedClass Evmeno.CurveSystem.ICurveElem.GetCurvedClass => curvedClass;
    Transform Evmeno.CurveSystem.ICurveElem.GetCurveTrf => transform;
    bool Evmeno.CurveSystem.ICurveElem.IsAutoCurve => true;

    public override void Deactivate_Func(bool _isInit = false)
    {
        // Cleared before base deactivation, so IsCollecting already reads false during it.
        isCollecting = false;
        isCurveStarted = false;
        collectStageId = -1;
        base.Deactivate_Func(_isInit);
    }
    /// <summary>
    /// A value of -1 means no collection is in progress.
    /// </summary>
    private int collectStageId = -1;
    private readonly EventLogKey memoryPieceAcquireEventLogKey =
        new EventLogKey("EventLog_Collection_MemoryPiece_Acquire");
}
