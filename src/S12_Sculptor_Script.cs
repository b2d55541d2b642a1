/*
 * Runs a sculptor station as a small state machine that watches a platform trigger, turns a
 * recognised input prop into a configured output prop, and then prepares new clay before it can
 * sculpt again. Platform enter and exit events from the trigger, plus animation callbacks from the
 * owning character, drive the state changes: NoClay or WaitingTargetExit leads to PreparingClay,
 * which leads to ClayReady, then Sculpting, and back to a no-clay state. PropData entries map
 * input props to the prop to create, and a snapshot of the platform list decides whether a target
 * is present. On the create callback the output prop is spawned at the first free spot near
 * spawnTrf and is given a sorting slot. Every decision is also recorded through S12_RuntimeTrace.
 */
using System.Collections.Generic;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using UnityEngine;
using VirtuosoChallenge;

public class S12_Sculptor_Script : MonoBehaviour, IConditionComponent, ILogic_C, ICatch_C, IReceiveDyData
{
    /// <summary>
    /// One mapping row: any prop listed in propClassArr is sculpted into createPropClass.
    /// </summary>
    [System.Serializable]
    public class PropData
    {
        [SerializeField]
        private Prop_Script[] propClassArr;
        [SerializeField]
        private S12_Prop_Script createPropClass;
        /// <summary>
        /// Compares by reference against each listed prop and reports the single shared
        /// createPropClass of this row on the first match.
        /// </summary>
        public bool TryGetCreatePropClass_Func(Prop_Script _targetPropClass, out S12_Prop_Script _createPropClass)
        {
            _createPropClass = null;
            if (_targetPropClass == null)
                return false;
            if (propClassArr == null)
                return false;
            foreach (Prop_Script cPropClass in propClassArr)
            {
                // Destroyed or unassigned array slots fail the Unity null check and are skipped,
                // so they never match.
                if (!(cPropClass == null) && cPropClass == _targetPropClass)
                {
                    // Returns true on a match even when createPropClass is unassigned, so callers
                    // check the out value for null as well.
                    _createPropClass = createPropClass;
                    return true;
                }
            }

            return false;
        }

    }

    /// <summary>
    /// Ordered lifecycle: NoClay or WaitingTargetExit can start clay preparation, PreparingClay
    /// waits for the transition event, ClayReady accepts a target, and Sculpting waits for the
    /// create and craft-done callbacks.
    /// </summary>
    private enum SculptorState
    {
        NoClay,
        WaitingTargetExit,
        PreparingClay,
        ClayReady,
        Sculpting,
    }

    /// <summary>
    /// Why an evaluation ran. It is written to traces, and EvaluateNoClayPlatform_Func treats
    /// CreateExecuted differently from the other reasons.
    /// </summary>
    private enum SculptorEvaluateReason
    {
        TargetEnter,
        PlatformExit,
        ClayReadyRecheck,
        CreateSkipped,
        CreateExecuted,
    }

    /// <summary>
    /// One pass over the platform list: counts of props that resolve to a create prop and of those
    /// that don't, the last target found with its create prop, and a text dump for traces.
    /// </summary>
    private struct PlatformPropSnapshot
    {
        public int targetCount;
        public int nonTargetCount;
        public Prop_Script targetPropClass;
        public S12_Prop_Script createPropClass;
        public string debugText;

        public int PropCount
        {
            get { return targetCount + nonTargetCount; }
        }
    }

    /// <summary>
    /// Spine animation names played on the owning character; Transition prepares clay, Craft
    /// sculpts, and the two idle names are used while waiting.
    /// </summary>
    private const string SpineIdleAniStr = "Idle";
    private const string SpineTransitionAniStr = "Transition";
    private const string SpineCraftAniStr = "Craft";
    private const string SpineCraftIdleAniStr = "Craft_Idle";
    /// <summary>
    /// Animation-complete key that OnSendDyData_Func compares against to finish clay preparation.
    /// </summary>
    private const string AniKey_SculptorTransition = "Sculptor_Transition";
    /// <summary>
    /// Only written to the sculpt-start trace as the expected create event.
    /// </summary>
    private const string AniKey_CraftDone = "CraftDone";
    /// <summary>
    /// Trigger key sent to the input prop once the output prop is created.
    /// </summary>
    private const string TriggerKey_SculptorDone = "SculptorDone";
    /// <summary>
    /// Only recorded in the clay-ready trace.
    /// </summary>
    private const string ActivationPolicy_TargetEnterOrReadyRecheck = "target_enter_or_ready_recheck";

    /// <summary>
    /// Platform trigger whose prop list and enter/exit events drive the state machine; a null value
    /// leaves the sculptor without subscriptions or platform data.
    /// </summary>
    [SerializeField]
    private ConditionCompo_OnTrigger_Script propTriggerClass;
    /// <summary>
    /// Searched in array order, so the first row that lists a prop decides its output.
    /// </summary>
    [SerializeField]
    private PropData[] propDataArr;
    /// <summary>
    /// Centre of the spawn search; a null value makes the create callback skip creation and return
    /// to a no-clay evaluation.
    /// </summary>
    [SerializeField]
    private Transform spawnTrf;
    /// <summary>
    /// Sorting inputs for created props: the slot count is clamped to at least 1 and the step to at
    /// least 2 before use, while the base offset is passed unchanged.
    /// </summary>
    [SerializeField]
    private int maxCreatedPropSortingOrderSlotCount = 15;
    [SerializeField]
    private int createdPropSortingOrderBaseOffset = -72;
    [SerializeField]
    private int createdPropSortingOrderStep = 2;
    /// <summary>
    /// Input prop and create prop of the current sculpt, set by StartSculpting_Func and cleared
    /// after creation or on reset.
    /// </summary>
    private Prop_Script triggerPropClass;
    private S12_Prop_Script triggerCreatePropClass;
    private SculptorState currentState = SculptorState.NoClay;
    /// <summary>
    /// Number of S12_Prop_Script outputs created since the last Init or Activate; it picks the
    /// sorting slot and rotates the spawn column.
    /// </summary>
    private int createdPropSortingOrderSlotCount;
    /// <summary>
    /// Set by a successful create callback and consumed by CallAni_OnCraftAniDone_Func, which then
    /// runs the post-craft evaluation with the stored target-exit flag.
    /// </summary>
    private bool isPendingCraftDoneEvaluation;
    private bool pendingCraftDoneIsTriggerTargetExit;
    /// <summary>
    /// Guards InitCore_Func so that Awake and both Init_Func overloads run it only once.
    /// </summary>
    private bool isInitialized;

    public CompoConditionType GetConditionType
    {
        get { return CompoConditionType.S12_Sculptor; }
    }

    GameObject ICatch_C.GetObj
    {
        get { return gameObject; }
    }

    /// <summary>
    /// Fixed display name for this catch target.
    /// </summary>
    public string GetCatchName
    {
        get { return "조각가"; }
    }

    /// <summary>
    /// Thin wrapper so every trace in this class goes through the sculptor-specific recorder.
    /// </summary>
    private void RecordTrace_Func(
        RuntimeTraceLogKind _logKind,
        string _eventName,
        string _message,
        params RuntimeTraceFieldData[] _fieldArr
    )
    {
        S12_RuntimeTrace.RecordSculptor_Func(_logKind, _eventName, _message, _fieldArr);
    }

    /// <summary>
    /// Initialises on Awake so subscriptions exist even when no external Init_Func call arrives.
    /// </summary>
    void Awake()
    {
        EnsureInitCore_Func();
    }

    public void Init_Func()
    {
        EnsureInitCore_Func();
    }

    /// <summary>
    /// The prop argument is not used; this overload behaves like Init_Func().
    /// </summary>
    public void Init_Func(Prop_Script _propClass)
    {
        EnsureInitCore_Func();
    }

    /// <summary>
    /// The flag is set before InitCore_Func runs, so a re-entrant call made during initialisation
    /// returns at once.
    /// </summary>
    private void EnsureInitCore_Func()
    {
        if (isInitialized)
            return;
        isInitialized = true;
        InitCore_Func();
    }

    /// <summary>
    /// The order matters: subscribe first, reset every cached field to NoClay, then switch to
    /// ClayReady, which may begin sculpting at once if a target already sits on the platform.
    /// </summary>
    private void InitCore_Func()
    {
        createdPropSortingOrderSlotCount = 0;
        SubscribePlatformTrigger_Func();
        Deactivate_Func(true);
        SetInitialClayReady_Func();
    }

    /// <summary>
    /// Only restarts the created-prop slot counter; it does not touch the state.
    /// </summary>
    public void Activate_Func()
    {
        createdPropSortingOrderSlotCount = 0;
    }

    /// <summary>
    /// Intentionally empty; state changes come from the trigger events and animation callbacks
    /// instead.
    /// </summary>
    public void OnCondition_Func(EventDriven.ActionType _actionType, DynamicData _dyData = null)
    { }

    /// <summary>
    /// True only while Sculpting and a create prop is known, either cached or resolvable from the
    /// input prop through propDataArr.
    /// </summary>
    public bool IsLogicallyTrue_Func()
    {
        if (currentState != SculptorState.Sculpting)
            return false;

        if (triggerCreatePropClass != null)
            return true;

        return TryGetCreatePropByTarget_Func(triggerPropClass, out S12_Prop_Script cCreatePropClass) &&
               cCreatePropClass != null;
    }

    /// <summary>
    /// Needs a current input prop. It prefers the cached create prop, otherwise resolves one
    /// through propDataArr and caches it. It fails when neither yields a non-null create prop.
    /// </summary>
    private bool TryGetCreateProp_Func(out S12_Prop_Script _createPropClass)
    {
        _createPropClass = null;
        if (triggerPropClass == null)
            return false;

        if (triggerCreatePropClass != null)
        {
            _createPropClass = triggerCreatePropClass;
        }
        else if (TryGetCreatePropByTarget_Func(triggerPropClass, out _createPropClass))
        {
            triggerCreatePropClass = _createPropClass;
        }

        if (_createPropClass == null)
            return false;

        return true;
    }

    /// <summary>
    /// Scans every PropData row and stops at the first row that claims the prop, even if that row's
    /// create prop is null. It returns false for a null prop or a null propDataArr.
    /// </summary>
    private bool TryGetCreatePropByTarget_Func(Prop_Script _targetPropClass, out S12_Prop_Script _createPropClass)
    {
        _createPropClass = null;
        if (_targetPropClass == null)
            return false;
        if (propDataArr == null)
            return false;

        foreach (PropData cPropData in propDataArr)
        {
            if (cPropData == null)
                continue;
            if (cPropData.TryGetCreatePropClass_Func(_targetPropClass, out _createPropClass))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null when no trigger is assigned; callers check this with a plain reference
    /// comparison.
    /// </summary>
    private List<Prop_Script> GetPlatformPropList_Func()
    {
        if (propTriggerClass == null)
            return null;

        return propTriggerClass.GetTriggeredPropList;
    }

    /// <summary>
    /// Removes destroyed or hierarchy-inactive props from the list returned by the trigger, editing
    /// that list in place.
    /// </summary>
    private void PruneInactivePlatformPropList_Func()
    {
        List<Prop_Script> cPlatformPropList = GetPlatformPropList_Func();
        if ((object)cPlatformPropList == null)
            return;

        // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
        for (int i = cPlatformPropList.Count - 1; 0 <= i; i--)
        {
            Prop_Script cPropClass = cPlatformPropList[i];
            if (cPropClass == null || !cPropClass.gameObject.activeInHierarchy)
            {
                cPlatformPropList.RemoveAt(i);
            }
        }
    }

    private int GetPlatformPropCount_Func()
    {
        return GetPlatformPropSnapshot_Func().PropCount;
    }

    /// <summary>
    /// Prunes first, so a prop that was disabled while on the platform counts as absent.
    /// </summary>
    private bool IsPropOnPlatform_Func(Prop_Script _targetPropClass)
    {
        if (_targetPropClass == null)
            return false;

        PruneInactivePlatformPropList_Func();

        List<Prop_Script> cPlatformPropList = GetPlatformPropList_Func();
        if ((object)cPlatformPropList == null)
            return false;

        for (int i = 0; i < cPlatformPropList.Count; i++)
        {
            Prop_Script cPropClass = cPlatformPropList[i];
            if (cPropClass == null)
                continue;
            if (cPropClass == _targetPropClass)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Prunes, then classifies each remaining prop. An unassigned trigger or an empty list gives
    /// zero counts with an explanatory debugText.
    /// </summary>
    private PlatformPropSnapshot GetPlatformPropSnapshot_Func()
    {
        PruneInactivePlatformPropList_Func();

        PlatformPropSnapshot snapshot = new PlatformPropSnapshot();
        List<Prop_Script> cPlatformPropList = GetPlatformPropList_Func();
        if ((object)cPlatformPropList == null)
        {
            snapshot.debugText = "list=null";
            return snapshot;
        }
        if (cPlatformPropList.Count == 0)
        {
            snapshot.debugText = "list=empty";
            return snapshot;
        }

        List<string> debugList = new List<string>();
        for (int i = 0; i < cPlatformPropList.Count; i++)
        {
            Prop_Script cPropClass = cPlatformPropList[i];
            if (cPropClass == null)
            {
                debugList.Add(i + ": null");
                continue;
            }

            // A prop counts as a target only if its matching row also has a create prop; rows
            // without one count the prop as a non-target.
            bool isTarget = TryGetCreatePropByTarget_Func(cPropClass, out S12_Prop_Script cCreatePropClass) && cCreatePropClass != null;
            if (isTarget)
            {
                // Later targets overwrite earlier ones, so for a list of A(target), B(non-target),
                // C(target) the result is targetCount 2, nonTargetCount 1, and targetPropClass C.
                snapshot.targetCount++;
                snapshot.targetPropClass = cPropClass;
                snapshot.createPropClass = cCreatePropClass;
            }
            else
            {
                snapshot.nonTargetCount++;
            }

            debugList.Add(i + ": " + cPropClass.transform.GetPath_Func() + " / activeSelf=" +
                          cPropClass.gameObject.activeSelf + " / activeInHierarchy=" +
                          cPropClass.gameObject.activeInHierarchy + " / target=" + (isTarget && cCreatePropClass != null) +
                          " / create=" + (cCreatePropClass != null ? cCreatePropClass.name : "null"));
        }

        snapshot.debugText = string.Join(" || ", debugList);
        return snapshot;
    }

    /// <summary>
    /// Allowed only from NoClay or WaitingTargetExit. It plays the one-shot Transition animation
    /// and leaves the state at PreparingClay until the clay-ready event arrives.
    /// </summary>
    private bool TryStartClayPreparation_Func(SculptorEvaluateReason _reason)
    {
        if (currentState != SculptorState.NoClay && currentState != SculptorState.WaitingTargetExit)
            return false;

        PlatformPropSnapshot cPlatformSnapshot = GetPlatformPropSnapshot_Func();
        // Set before the animation call so that a failure can be rolled back to NoClay;
        // WaitingTargetExit is not restored in that case.
        currentState = SculptorState.PreparingClay;
        if (!TryPlaySculptorAnimation_Func(SpineTransitionAniStr, "ClayPrepareAnimationStarted"))
        {
            currentState = SculptorState.NoClay;
            return false;
        }

        RecordTrace_Func(
            RuntimeTraceLogKind.Marker,
            RuntimeTraceEvent.ClayPrepareStarted,
            "Stage012 sculptor started clay preparation and waits for transition animation event.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
            RuntimeTraceCore.Field_Func("readyEvent", AniKey_SculptorTransition),
            RuntimeTraceCore.Field_Func("targetCount", cPlatformSnapshot.targetCount),
            RuntimeTraceCore.Field_Func("nonTargetCount", cPlatformSnapshot.nonTargetCount),
            RuntimeTraceCore.Field_Func("candidateDebug", cPlatformSnapshot.debugText),
            RuntimeTraceCore.Field_Func("reason", _reason.ToString())
        );
        return true;
    }

    /// <summary>
    /// Decides what happens once clay has been used up: start preparing new clay, or wait in
    /// WaitingTargetExit until a target leaves. Calls made in any other state are traced and
    /// ignored.
    /// </summary>
    private void EvaluateNoClayPlatform_Func(SculptorEvaluateReason _reason, bool _isTargetExit)
    {
        if (currentState != SculptorState.NoClay && currentState != SculptorState.WaitingTargetExit)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.State,
                RuntimeTraceEvent.NoClayEvaluateIgnored,
                "Stage012 sculptor ignored no-clay platform evaluation because state is not no-clay based.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
                RuntimeTraceCore.Field_Func("state", currentState.ToString()),
                RuntimeTraceCore.Field_Func("isTargetExit", _isTargetExit),
                RuntimeTraceCore.Field_Func("reason", _reason.ToString())
            );
            return;
        }

        PlatformPropSnapshot cSnapshot = GetPlatformPropSnapshot_Func();
        // For the PlatformExit and CreateSkipped reasons, or any target exit, clay preparation
        // starts when a target left or no target remains. After CreateExecuted with the input
        // still on the platform, the code always waits, whatever targetCount is.
        if (_reason != SculptorEvaluateReason.CreateExecuted || _isTargetExit)
        {
            if (_isTargetExit || cSnapshot.targetCount <= 0)
            {
                currentState = SculptorState.NoClay;
                RecordTrace_Func(
                    RuntimeTraceLogKind.State,
                    RuntimeTraceEvent.NoClayPrepareRequested,
                    "Stage012 sculptor requested clay preparation from no-clay platform evaluation.",
                    RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                    RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
                    RuntimeTraceCore.Field_Func("targetCount", cSnapshot.targetCount),
                    RuntimeTraceCore.Field_Func("nonTargetCount", cSnapshot.nonTargetCount),
                    RuntimeTraceCore.Field_Func("isTargetExit", _isTargetExit),
                    RuntimeTraceCore.Field_Func("candidateDebug", cSnapshot.debugText),
                    RuntimeTraceCore.Field_Func("reason", _reason.ToString())
                );
                TryStartClayPreparation_Func(_reason);
                return;
            }
        }

        // Reached when targets remain, or after a craft whose input stayed put; the craft-idle
        // pose is used only right after creation.
        currentState = SculptorState.WaitingTargetExit;
        if (_reason == SculptorEvaluateReason.CreateExecuted)
        {
            TryPlaySculptorCraftIdleAnimation_Func();
        }
        else
        {
            TryPlaySculptorIdleAnimation_Func();
        }

        RecordTrace_Func(
            RuntimeTraceLogKind.State,
            RuntimeTraceEvent.WaitingTargetExit,
            "Stage012 sculptor waits for target exit because target props remain after clay was consumed.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
            RuntimeTraceCore.Field_Func("targetCount", cSnapshot.targetCount),
            RuntimeTraceCore.Field_Func("nonTargetCount", cSnapshot.nonTargetCount),
            RuntimeTraceCore.Field_Func("candidateDebug", cSnapshot.debugText),
            RuntimeTraceCore.Field_Func("reason", _reason.ToString())
        );
    }

    /// <summary>
    /// Used whenever clay becomes ready. It picks the snapshot's last target already on the
    /// platform instead of waiting for a new enter event, and stays ClayReady when none is found.
    /// </summary>
    private bool TryStartSculptingFromPlatform_Func(SculptorEvaluateReason _reason)
    {
        if (currentState != SculptorState.ClayReady)
            return false;

        PlatformPropSnapshot cSnapshot = GetPlatformPropSnapshot_Func();
        if (cSnapshot.targetCount <= 0 || cSnapshot.targetPropClass == null || cSnapshot.createPropClass == null)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.State,
                RuntimeTraceEvent.SculptReadyNoTarget,
                "Stage012 sculptor stayed clay-ready because platform has no sculpt target.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
                RuntimeTraceCore.Field_Func("targetCount", cSnapshot.targetCount),
                RuntimeTraceCore.Field_Func("nonTargetCount", cSnapshot.nonTargetCount),
                RuntimeTraceCore.Field_Func("candidateDebug", cSnapshot.debugText),
                RuntimeTraceCore.Field_Func("reason", _reason.ToString())
            );
            return false;
        }

        RecordTrace_Func(
            RuntimeTraceLogKind.State,
            RuntimeTraceEvent.SculptReadyTargetSelected,
            "Stage012 sculptor selected an existing platform target while clay-ready.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
            RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(cSnapshot.targetPropClass)),
            RuntimeTraceCore.Field_Func("createPropName", cSnapshot.createPropClass.name),
            RuntimeTraceCore.Field_Func("targetCount", cSnapshot.targetCount),
            RuntimeTraceCore.Field_Func("nonTargetCount", cSnapshot.nonTargetCount),
            RuntimeTraceCore.Field_Func("candidateDebug", cSnapshot.debugText),
            RuntimeTraceCore.Field_Func("reason", _reason.ToString())
        );
        StartSculpting_Func(cSnapshot.targetPropClass, cSnapshot.createPropClass, _reason);
        return true;
    }

    /// <summary>
    /// Handles the end of the Transition animation. Events that arrive outside PreparingClay, such
    /// as duplicate or late ones, are only traced. Otherwise it moves to ClayReady and checks the
    /// platform right away.
    /// </summary>
    private void CompleteClayPreparationByAnimationEvent_Func(string _animationKey)
    {
        if (currentState != SculptorState.PreparingClay)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.State,
                RuntimeTraceEvent.ClayReadyEventIgnored,
                "Stage012 sculptor ignored transition animation done because state is not preparing clay.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
                RuntimeTraceCore.Field_Func("state", currentState.ToString()),
                RuntimeTraceCore.Field_Func("animationKey", _animationKey)
            );
            return;
        }

        currentState = SculptorState.ClayReady;
        RecordTrace_Func(
            RuntimeTraceLogKind.Marker,
            RuntimeTraceEvent.ClayReady,
            "Stage012 sculptor clay preparation completed by transition animation event.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
            RuntimeTraceCore.Field_Func("platformPropCount", GetPlatformPropCount_Func()),
            RuntimeTraceCore.Field_Func("animationKey", _animationKey),
            RuntimeTraceCore.Field_Func("activationPolicy", ActivationPolicy_TargetEnterOrReadyRecheck),
            RuntimeTraceCore.Field_Func("autoEvaluatePlatformOnReady", true)
        );
        // Idle plays only when no sculpt started; a started sculpt has already switched to the
        // Craft animation.
        if (!TryStartSculptingFromPlatform_Func(SculptorEvaluateReason.ClayReadyRecheck))
        {
            TryPlaySculptorIdleAnimation_Func();
        }
    }

    /// <summary>
    /// Animation-event entry point for clay-ready; it passes the same key that the dyData path
    /// checks.
    /// </summary>
    public void CallAni_OnClayReady_Func()
    {
        CompleteClayPreparationByAnimationEvent_Func(AniKey_SculptorTransition);
    }

    /// <summary>
    /// Does nothing unless a successful create callback armed the pending flag, so a stray
    /// craft-done event cannot reset the state.
    /// </summary>
    public void CallAni_OnCraftAniDone_Func()
    {
        if (!isPendingCraftDoneEvaluation)
            return;

        bool isTriggerTargetExit = pendingCraftDoneIsTriggerTargetExit;
        isPendingCraftDoneEvaluation = false;
        pendingCraftDoneIsTriggerTargetExit = false;

        // The state is still Sculpting at this point; it is forced to NoClay because
        // EvaluateNoClayPlatform_Func ignores any state other than NoClay or WaitingTargetExit.
        currentState = SculptorState.NoClay;
        EvaluateNoClayPlatform_Func(SculptorEvaluateReason.CreateExecuted, isTriggerTargetExit);
    }

    /// <summary>
    /// Skips the preparation animation on start-up and immediately tries to sculpt a target that is
    /// already on the platform.
    /// </summary>
    private void SetInitialClayReady_Func()
    {
        currentState = SculptorState.ClayReady;
        RecordTrace_Func(
            RuntimeTraceLogKind.State,
            RuntimeTraceEvent.InitialClayReady,
            "Stage012 sculptor starts with clay already prepared.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
            RuntimeTraceCore.Field_Func("platformPropCount", GetPlatformPropCount_Func())
        );
        TryStartSculptingFromPlatform_Func(SculptorEvaluateReason.ClayReadyRecheck);
    }

    /// <summary>
    /// Every dyData message traces the platform state, but only an animation-complete message whose
    /// key matches Sculptor_Transition advances the state machine.
    /// </summary>
    public void OnSendDyData_Func(DynamicData _dydata)
    {
        PlatformPropSnapshot cSnapshot = GetPlatformPropSnapshot_Func();
        RecordTrace_Func(
            RuntimeTraceLogKind.State,
            RuntimeTraceEvent.PlatformStateReceived,
            "Stage012 sculptor received dyData and recorded platform state.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
            RuntimeTraceCore.Field_Func("state", currentState.ToString()),
            RuntimeTraceCore.Field_Func("targetCount", cSnapshot.targetCount),
            RuntimeTraceCore.Field_Func("nonTargetCount", cSnapshot.nonTargetCount),
            RuntimeTraceCore.Field_Func("candidateDebug", cSnapshot.debugText),
            RuntimeTraceCore.Field_Func("dyDataKey", _dydata != null ? _dydata.dataKey : string.Empty)
        );

        if (TryReadAnimationDoneKey_Func(_dydata, out string cAnimationKey) &&
            cAnimationKey.IsCompare_Func(AniKey_SculptorTransition))
        {
            CompleteClayPreparationByAnimationEvent_Func(cAnimationKey);
        }
    }

    /// <summary>
    /// Trigger events are shared, so this filters out enter and exit notifications from any trigger
    /// other than propTriggerClass.
    /// </summary>
    public bool IsUsingTrigger_Func(ConditionCompo_OnTrigger_Script _triggerClass)
    {
        return propTriggerClass != null && propTriggerClass == _triggerClass;
    }

    /// <summary>
    /// Removing each handler before adding it keeps a repeated subscription from registering the
    /// handler twice, since removing a handler that is not registered does nothing.
    /// </summary>
    private void SubscribePlatformTrigger_Func()
    {
        if (propTriggerClass == null)
            return;

        propTriggerClass.OnPropEntered -= NotifyPlatformTriggerEnter_Func;
        propTriggerClass.OnPropExited -= NotifyPlatformTriggerExit_Func;
        propTriggerClass.OnPropEntered += NotifyPlatformTriggerEnter_Func;
        propTriggerClass.OnPropExited += NotifyPlatformTriggerExit_Func;
    }

    /// <summary>
    /// Unsubscribes so the trigger stops calling into a destroyed sculptor.
    /// </summary>
    private void OnDestroy()
    {
        if (propTriggerClass == null)
            return;

        propTriggerClass.OnPropEntered -= NotifyPlatformTriggerEnter_Func;
        propTriggerClass.OnPropExited -= NotifyPlatformTriggerExit_Func;
    }

    /// <summary>
    /// Starts sculpting when a target prop enters while clay is ready. The entering prop itself
    /// becomes the input, not the snapshot's choice.
    /// </summary>
    public void NotifyPlatformTriggerEnter_Func(ConditionCompo_OnTrigger_Script _triggerClass, Prop_Script _propClass)
    {
        RecordTrace_Func(
            RuntimeTraceLogKind.State,
            RuntimeTraceEvent.PlatformEnterReceived,
            "Stage012 sculptor received platform prop enter before condition checks.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(_triggerClass)),
            RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_propClass)),
            RuntimeTraceCore.Field_Func("state", currentState.ToString()),
            RuntimeTraceCore.Field_Func("platformPropCount", GetPlatformPropCount_Func()),
            RuntimeTraceCore.Field_Func("rawTriggerCount", _triggerClass != null ? _triggerClass.GetCurrentCount_Func() : -1)
        );
        // The trace above runs before this filter, so enters from other triggers still show up in
        // the log.
        if (!IsUsingTrigger_Func(_triggerClass))
            return;

        if (_propClass == null)
            return;

        if (!TryGetCreatePropByTarget_Func(_propClass, out S12_Prop_Script cCreatePropClass) || cCreatePropClass == null)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.State,
                RuntimeTraceEvent.SculptRejectedNonTargetEnter,
                "Stage012 sculptor ignored platform enter because prop is not a sculpt target.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(_triggerClass)),
                RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_propClass)),
                RuntimeTraceCore.Field_Func("state", currentState.ToString())
            );
            return;
        }

        // Targets that enter during PreparingClay are not lost: the clay-ready recheck picks them
        // up from the platform list later.
        if (currentState != SculptorState.ClayReady)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.State,
                RuntimeTraceEvent.SculptRejectedNotReady,
                "Stage012 sculptor ignored target enter because clay is not ready.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(_triggerClass)),
                RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_propClass)),
                RuntimeTraceCore.Field_Func("state", currentState.ToString())
            );
            return;
        }

        // Guards against the entering prop being pruned, for example when it is already inactive,
        // so it is no longer counted on the platform.
        PlatformPropSnapshot cSnapshot = GetPlatformPropSnapshot_Func();
        if (cSnapshot.targetCount <= 0)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.Warning,
                RuntimeTraceEvent.SculptRejectedCondition,
                "Stage012 sculptor rejected target enter because platform has no sculpt target after pruning.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(_triggerClass)),
                RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_propClass)),
                RuntimeTraceCore.Field_Func("state", currentState.ToString()),
                RuntimeTraceCore.Field_Func("targetCount", cSnapshot.targetCount),
                RuntimeTraceCore.Field_Func("nonTargetCount", cSnapshot.nonTargetCount),
                RuntimeTraceCore.Field_Func("candidateDebug", cSnapshot.debugText)
            );
            return;
        }

        // Its create prop was already resolved above, so the cache is filled before the animation
        // starts.
        StartSculpting_Func(_propClass, cCreatePropClass, SculptorEvaluateReason.TargetEnter);
    }

    /// <summary>
    /// Re-evaluates the no-clay logic whenever a prop leaves the platform. Exits during Sculpting
    /// are deferred to the craft-done evaluation.
    /// </summary>
    public void NotifyPlatformTriggerExit_Func(ConditionCompo_OnTrigger_Script _triggerClass, Prop_Script _propClass)
    {
        if (!IsUsingTrigger_Func(_triggerClass))
            return;

        // Counts as a target exit whenever some row lists the prop, even if that row has no create
        // prop; a null prop gives false.
        bool isTargetExit = TryGetCreatePropByTarget_Func(_propClass, out S12_Prop_Script cExitCreatePropClass);
        RecordTrace_Func(
            RuntimeTraceLogKind.State,
            RuntimeTraceEvent.PlatformExitReceived,
            "Stage012 sculptor received platform prop exit.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(_triggerClass)),
            RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_propClass)),
            RuntimeTraceCore.Field_Func("state", currentState.ToString()),
            RuntimeTraceCore.Field_Func("platformPropCount", GetPlatformPropCount_Func()),
            RuntimeTraceCore.Field_Func("isTargetExit", isTargetExit)
        );

        // The prop list has already changed, but the craft-done path re-checks the input prop's
        // presence from its own snapshot taken at create time.
        if (currentState == SculptorState.Sculpting)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.State,
                RuntimeTraceEvent.PlatformExitDeferredDuringSculpting,
                "Stage012 sculptor deferred platform exit while sculpting; create callback will re-evaluate target exit.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(_triggerClass)),
                RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_propClass)),
                RuntimeTraceCore.Field_Func("isTargetExit", isTargetExit)
            );
            return;
        }

        // Outside Sculpting this call does work only in NoClay or WaitingTargetExit; in ClayReady
        // or PreparingClay it is traced and ignored.
        EvaluateNoClayPlatform_Func(
            SculptorEvaluateReason.PlatformExit,
            isTargetExit
        );
    }

    /// <summary>
    /// Caches the input and create props and enters Sculpting; the create callback later consumes
    /// the cache.
    /// </summary>
    private void StartSculpting_Func(Prop_Script _targetPropClass, S12_Prop_Script _createPropClass, SculptorEvaluateReason _reason)
    {
        triggerPropClass = _targetPropClass;
        triggerCreatePropClass = _createPropClass;
        currentState = SculptorState.Sculpting;

        // If the Craft animation cannot play, the cache is cleared and the state returns to
        // ClayReady so that a later enter or recheck can try again.
        if (!TryPlaySculptorAnimation_Func(SpineCraftAniStr, "CraftAnimationStarted"))
        {
            triggerPropClass = null;
            triggerCreatePropClass = null;
            currentState = SculptorState.ClayReady;
            return;
        }

        RecordTrace_Func(
            RuntimeTraceLogKind.Marker,
            RuntimeTraceEvent.SculptStarted,
            "Stage012 sculptor started sculpting from target enter and waits for craft animation event.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
            RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_targetPropClass)),
            RuntimeTraceCore.Field_Func("createPropName", _createPropClass != null ? _createPropClass.name : string.Empty),
            RuntimeTraceCore.Field_Func("createEvent", AniKey_CraftDone),
            RuntimeTraceCore.Field_Func("reason", _reason.ToString())
        );
    }

    /// <summary>
    /// Plays a one-shot animation (second argument false) on the single owning character and traces
    /// it. It fails when no character is resolved or the play call is refused.
    /// </summary>
    private bool TryPlaySculptorAnimation_Func(string _animationName, string _traceEventName)
    {
        if (!TryResolveOwnerCharacter_Func(out Character_Script cCharacterClass))
            return false;
        if (!cCharacterClass.TryPlaySpineAni_Func(_animationName, false))
            return false;

        RecordTrace_Func(
            RuntimeTraceLogKind.Marker,
            _traceEventName,
            "Stage012 sculptor animation started by state machine.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("characterPath", GetTracePath_Func(cCharacterClass)),
            RuntimeTraceCore.Field_Func("animationName", _animationName)
        );
        return true;
    }

    private bool TryPlaySculptorIdleAnimation_Func()
    {
        return TryPlaySculptorIdleAnimation_Func(SpineIdleAniStr, "IdleAnimationStarted");
    }

    private bool TryPlaySculptorCraftIdleAnimation_Func()
    {
        return TryPlaySculptorIdleAnimation_Func(SpineCraftIdleAniStr, "CraftIdleAnimationStarted");
    }

    /// <summary>
    /// Same as the one-shot helper but passes true as the second argument, which the idle and
    /// craft-idle poses use.
    /// </summary>
    private bool TryPlaySculptorIdleAnimation_Func(string _animationName, string _traceEventName)
    {
        if (!TryResolveOwnerCharacter_Func(out Character_Script cCharacterClass))
            return false;
        if (!cCharacterClass.TryPlaySpineAni_Func(_animationName, true))
            return false;

        RecordTrace_Func(
            RuntimeTraceLogKind.Marker,
            _traceEventName,
            "Stage012 sculptor returned to idle while waiting for a target.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("characterPath", GetTracePath_Func(cCharacterClass)),
            RuntimeTraceCore.Field_Func("animationName", _animationName)
        );
        return true;
    }

    /// <summary>
    /// Walks up from the parent and, at each ancestor, collects Character_Script components in all
    /// of its descendants, including inactive ones. It accepts the first level that yields exactly
    /// one.
    /// </summary>
    private bool TryResolveOwnerCharacter_Func(out Character_Script _characterClass)
    {
        _characterClass = null;
        Transform cScanTrf = transform.parent;
        while (cScanTrf != null)
        {
            Character_Script[] cCharacterClassArr = cScanTrf.GetComponentsInChildren<Character_Script>(true);
            // Zero or several matches moves the search one level higher. Every higher level
            // contains all lower descendants, so after two matches no higher level can yield
            // exactly one.
            if (cCharacterClassArr != null && cCharacterClassArr.Length == 1)
            {
                _characterClass = cCharacterClassArr[0];
                return _characterClass != null;
            }

            cScanTrf = cScanTrf.parent;
        }

        return false;
    }

    /// <summary>
    /// Animation callback where the output prop is actually created. It clears the sculpt cache and
    /// arms the craft-done evaluation, but leaves the state at Sculpting until that evaluation
    /// runs.
    /// </summary>
    public void CallAni_OnPropCreate_Func()
    {
        if (currentState != SculptorState.Sculpting)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.State,
                RuntimeTraceEvent.CreateSkippedNotSculpting,
                "Stage012 sculptor create callback skipped because state is not sculpting.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("state", currentState.ToString())
            );
            return;
        }

        // Failure to resolve a create prop ends the sculpt without output and re-evaluates as
        // CreateSkipped. This also happens for a repeated callback after the cache has been
        // cleared.
        if (!TryGetCreateProp_Func(out S12_Prop_Script cCreatePropClass))
        {
            currentState = SculptorState.NoClay;
            RecordTrace_Func(
                RuntimeTraceLogKind.Warning,
                RuntimeTraceEvent.CreateSkipped,
                "Stage012 sculptor create animation callback skipped because create prop was not resolved.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(triggerPropClass)),
                RuntimeTraceCore.Field_Func("triggerCount", propTriggerClass != null ? propTriggerClass.GetCurrentCount_Func() : -1)
            );
            EvaluateNoClayPlatform_Func(SculptorEvaluateReason.CreateSkipped, false);
            return;
        }

        Prop_Script cTriggerPropClass = triggerPropClass;
        if (spawnTrf == null)
        {
            currentState = SculptorState.NoClay;
            RecordTrace_Func(
                RuntimeTraceLogKind.Warning,
                RuntimeTraceEvent.CreateSkipped,
                "Stage012 sculptor create animation callback skipped because spawn transform was not assigned.",
                RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(cTriggerPropClass))
            );
            EvaluateNoClayPlatform_Func(SculptorEvaluateReason.CreateSkipped, false);
            return;
        }

        // Checked before the prop receives SculptorDone, so it reflects the platform as it stood
        // when crafting finished.
        bool wasCreateTargetOnPlatform = IsPropOnPlatform_Func(cTriggerPropClass);

        // Notifies the input prop with the SculptorDone key and no trigger object.
        cTriggerPropClass.OnTriggerEnter_Func(null, TriggerKey_SculptorDone);

        bool isTargetExitAfterCreate = !wasCreateTargetOnPlatform;

        triggerPropClass = null;
        triggerCreatePropClass = null;
        // These flags carry the input-still-present answer to CallAni_OnCraftAniDone_Func; a
        // missing input there means a target exit, so clay preparation starts.
        isPendingCraftDoneEvaluation = true;
        pendingCraftDoneIsTriggerTargetExit = isTargetExitAfterCreate;

        // When no free spot is found, cCreatePos falls back to the spawnTrf position and creation
        // still goes ahead.
        bool isCreatePosFound = TryFindEmptyCreatePosition_Func(out Vector2 cCreatePos);
        RecordTrace_Func(
            RuntimeTraceLogKind.Marker,
            RuntimeTraceEvent.CreateExecuted,
            "Stage012 sculptor create prop executed.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPropPath", GetTracePath_Func(cTriggerPropClass)),
            RuntimeTraceCore.Field_Func("createPropName", cCreatePropClass != null ? cCreatePropClass.name : string.Empty),
            RuntimeTraceCore.Field_Func("spawnX", cCreatePos.x),
            RuntimeTraceCore.Field_Func("spawnY", cCreatePos.y),
            RuntimeTraceCore.Field_Func("spawnZ", spawnTrf.position.z),
            RuntimeTraceCore.Field_Func("isCreatePosFound", isCreatePosFound)
        );
        // Creation goes through the game manager, which returns the created prop; only
        // S12_Prop_Script results get the log and sorting setup.
        Prop_Script cCreatedPropClass = IngameSystem_Manager.Instance.OnCreateProp_Func(
            cCreatePropClass.gameObject,
            cCreatePos
        );
        // The slot counter advances only on this branch, so non-S12 outputs leave both the sorting
        // slot and the spawn column unchanged.
        if (cCreatedPropClass is S12_Prop_Script)
        {
            TryAppendStage012SculptStateEventLog_Func(cTriggerPropClass, cCreatedPropClass);
            // The slot index saturates at the last slot: with the default 15 slots, counts 0 to 14
            // map to themselves and a count of 20 maps to 14.
            int clampedMaxCreatedPropSortingOrderSlotCount = Mathf.Max(1, maxCreatedPropSortingOrderSlotCount);
            int inputSlotIndex = Mathf.Min(
                createdPropSortingOrderSlotCount,
                clampedMaxCreatedPropSortingOrderSlotCount - 1
            );
            int cCreateSortingOrderStep = Mathf.Max(2, createdPropSortingOrderStep);
            DynamicData cCreatedPropDyData = S12_Prop_Script.GetCreatedSortingOrderDyData_Func(
                inputSlotIndex,
                cCreateSortingOrderStep,
                createdPropSortingOrderBaseOffset
            );
            cCreatedPropClass.OnSendDyData_Func(cCreatedPropDyData);
            createdPropSortingOrderSlotCount++;
        }
    }

    /// <summary>
    /// Writes a stage detail event of the form "Input:&lt;name&gt;;Output:&lt;name&gt;", only when
    /// the manager exists and reports a current stage ID of 11.
    /// </summary>
    private void TryAppendStage012SculptStateEventLog_Func(Prop_Script _inputPropClass, Prop_Script _createdPropClass)
    {
        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 11)
            return;
        if (_inputPropClass == null || _createdPropClass == null)
            return;

        // Uses the prop's own name when it is not null or whitespace, and otherwise the GameObject
        // name.
        string cInputPropName = !_inputPropClass.GetPropName.IsNullOrWhiteSpace_Func() ? _inputPropClass.GetPropName : _inputPropClass.gameObject.name;
        string cCreatedPropName = !_createdPropClass.GetPropName.IsNullOrWhiteSpace_Func() ? _createdPropClass.GetPropName : _createdPropClass.gameObject.name;
        string cResultValue = "Input:" + cInputPropName + ";Output:" + cCreatedPropName;

        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("SculptState", "Sculptor", cResultValue, "Created");
    }

    /// <summary>
    /// Searches rows upward from spawnTrf.y plus the configured minimum offset. In each row it
    /// tries the centre first, then columns on the right and left. It returns the first spot with
    /// no solid prop collider.
    /// </summary>
    private bool TryFindEmptyCreatePosition_Func(out Vector2 _createPos)
    {
        Stage012DataGroup cStage012Data = Stage012DataGroup.Instance;
        Vector2 cSpawnSourcePos = spawnTrf.position;

        int spawnRowCount = Mathf.Max(1, cStage012Data.SculptorCreateSpawnRowCount);
        float spawnHalfWidth = Mathf.Max(0f, cStage012Data.SculptorCreateSpawnHalfWidth);
        float spawnHSpacing = Mathf.Max(0.01f, cStage012Data.SculptorCreateSpawnHorizontalStep);
        float spawnVSpacing = Mathf.Max(0.01f, cStage012Data.SculptorCreateSpawnVerticalStep);
        // Number of side columns needed to reach the half-width. For example, half-width 1.0 and
        // step 0.4 gives ceil(2.5) = 3; a half-width of 0 still gives 1.
        int maxColumnCount = Mathf.Max(1, Mathf.CeilToInt(spawnHalfWidth / spawnHSpacing));
        int cycleColumnCount = maxColumnCount;
        // Rotates which side column is tried first after the centre, so successive creations
        // spread across columns rather than piling onto the nearest one.
        int columnSlotIndex = createdPropSortingOrderSlotCount % cycleColumnCount;
        float baseYPos = cSpawnSourcePos.y + cStage012Data.SculptorCreateSpawnMinYOffset;

        for (int rowIndex = 0; rowIndex < spawnRowCount; rowIndex++)
        {
            float rowYPos = baseYPos + (spawnVSpacing * rowIndex);

            for (int columnIndex = 0; columnIndex <= maxColumnCount; columnIndex++)
            {
                // Column 0 is always the centre; the others cycle from columnSlotIndex + 1. With 3
                // columns and slot index 1, the order is 2, 3, 1, which gives offsets 0.8,
                // min(1.0, 1.2) = 1.0, and 0.4.
                int cyclicColumnIndex = columnIndex == 0 ? 0 : ((columnSlotIndex + columnIndex - 1) % maxColumnCount) + 1;
                float offsetX = Mathf.Min(spawnHalfWidth, spawnHSpacing * cyclicColumnIndex);

                Vector2 rightCandidatePos = new Vector2(cSpawnSourcePos.x + offsetX, rowYPos);
                if (IsEmptyCreatePosition_Func(rightCandidatePos, cStage012Data))
                {
                    _createPos = rightCandidatePos;
                    return true;
                }

                // A zero offset would repeat the centre point, so the left candidate is tried only
                // for a positive offset.
                if (0f < offsetX)
                {
                    Vector2 leftCandidatePos = new Vector2(cSpawnSourcePos.x - offsetX, rowYPos);
                    if (IsEmptyCreatePosition_Func(leftCandidatePos, cStage012Data))
                    {
                        _createPos = leftCandidatePos;
                        return true;
                    }
                }
            }
        }

        // Falls back to the spawn point itself and reports failure; the caller traces this and
        // creates there anyway.
        _createPos = cSpawnSourcePos;
        return false;
    }

    /// <summary>
    /// A spot is free unless a non-trigger collider inside the check circle belongs to a
    /// Prop_Script or has one among its parents. Other colliders never block.
    /// </summary>
    private bool IsEmptyCreatePosition_Func(Vector2 _pos, Stage012DataGroup _stage012Data)
    {
        float checkRadius = Mathf.Max(0.01f, _stage012Data.SculptorCreateSpawnCheckRadius);
        LayerMask blockLayerMask = _stage012Data.SculptorCreateSpawnBlockLayerMask;
        // An empty mask in the stage data means every layer is searched.
        int searchLayerMask = blockLayerMask.value != 0 ? blockLayerMask.value : Physics2D.AllLayers;
        Collider2D[] hitColliderArr = Physics2D.OverlapCircleAll(_pos, checkRadius, searchLayerMask);
        for (int i = 0; i < hitColliderArr.Length; i++)
        {
            Collider2D cHitCollider = hitColliderArr[i];
            // Trigger colliders are skipped, so overlapping detection zones, including the
            // platform trigger, do not block a spot.
            if (cHitCollider == null || cHitCollider.isTrigger)
                continue;

            Prop_Script cBlockProp = cHitCollider.GetComponentInParent<Prop_Script>();
            if (cBlockProp == null)
                continue;

            return false;
        }

        return true;
    }

    /// <summary>
    /// Clears the sculpt cache and any pending craft-done evaluation and returns to NoClay. It does
    /// not reset the created-prop slot counter.
    /// </summary>
    public void Deactivate_Func(bool _isInit = false)
    {
        triggerPropClass = null;
        triggerCreatePropClass = null;
        currentState = SculptorState.NoClay;
        isPendingCraftDoneEvaluation = false;
        pendingCraftDoneIsTriggerTargetExit = false;
        RecordTrace_Func(
            RuntimeTraceLogKind.State,
            RuntimeTraceEvent.StateReset,
            "Stage012 sculptor cached trigger state reset.",
            RuntimeTraceCore.Field_Func("sculptorPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("isInit", _isInit)
        );
    }

    /// <summary>
    /// Accepts only dyData whose key is the animation-complete callback name and whose entry 0
    /// holds a string value, and returns that value as the finished animation's key.
    /// </summary>
    private bool TryReadAnimationDoneKey_Func(DynamicData _dyData, out string _animationKey)
    {
        _animationKey = string.Empty;
        if (_dyData == null)
            return false;
        if (!_dyData.dataKey.IsCompare_Func("CallDel_OnAnimationComplete_Func"))
            return false;

        if (!_dyData.TryGetValue(0, out DynamicValueStr cDyStr))
            return false;

        _animationKey = cDyStr.value;
        return true;
    }

    /// <summary>
    /// The Unity null check treats destroyed components as absent, so traces get an empty path
    /// instead of an exception.
    /// </summary>
    private static string GetTracePath_Func(Component _component)
    {
        if (!(_component != null))
            return string.Empty;
        return _component.transform.GetPath_Func();
    }

    /// <summary>
    /// Event names for the sculptor traces; the animation-start names match the literals passed to
    /// the play helpers.
    /// </summary>
    private static class RuntimeTraceEvent
    {
        public const string ClayPrepareStarted = "ClayPrepareStarted";
        public const string NoClayEvaluateIgnored = "NoClayEvaluateIgnored";
        public const string NoClayPrepareRequested = "NoClayPrepareRequested";
        public const string WaitingTargetExit = "WaitingTargetExit";
        public const string SculptReadyNoTarget = "SculptReadyNoTarget";
        public const string SculptReadyTargetSelected = "SculptReadyTargetSelected";
        public const string ClayReadyEventIgnored = "ClayReadyEventIgnored";
        public const string ClayReady = "ClayReady";
        public const string InitialClayReady = "InitialClayReady";
        public const string PlatformStateReceived = "PlatformStateReceived";
        public const string PlatformEnterReceived = "PlatformEnterReceived";
        public const string SculptRejectedNonTargetEnter = "SculptRejectedNonTargetEnter";
        public const string SculptRejectedNotReady = "SculptRejectedNotReady";
        public const string SculptRejectedCondition = "SculptRejectedCondition";
        public const string PlatformExitReceived = "PlatformExitReceived";
        public const string PlatformExitDeferredDuringSculpting = "PlatformExitDeferredDuringSculpting";
        public const string SculptStarted = "SculptStarted";
        public const string CraftAnimationStarted = "CraftAnimationStarted";
        public const string ClayPrepareAnimationStarted = "ClayPrepareAnimationStarted";
        public const string IdleAnimationStarted = "IdleAnimationStarted";
        public const string CraftIdleAnimationStarted = "CraftIdleAnimationStarted";
        public const string CreateSkippedNotSculpting = "CreateSkippedNotSculpting";
        public const string CreateSkipped = "CreateSkipped";
        public const string CreateExecuted = "CreateExecuted";
        public const string StateReset = "StateReset";
    }
}
