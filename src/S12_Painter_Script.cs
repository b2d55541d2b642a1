/*
 * Runs a painter character that holds one stored palette color and applies it to a paint-target
 * prop that stands alone on its platform trigger. Paint props report palette contact through
 * NotifyPalettePaint_Func and NotifyPalettePaintExit_Func, which store or overwrite the palette
 * color and tint the brush slot and palette sprites. Platform trigger enter and exit events arrive
 * through the handlers subscribed in SubscribePlatformTrigger_Func; an enter that passes every
 * check locks the target and plays the one-shot Paint animation. Spine animation events then call
 * CallAni_PaintDone_Func to recolor the target and CallAni_PaintUnlock_Func to release it, so
 * isPainting, prop12Class and isPaintColorApplied stay set from the start of painting until the
 * unlock event arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Evmeno;
using Spine.Unity;
using Spine;
using DG.Tweening;
using TMPro;
using Evmeno.DynamicData;
using Evmeno.CatchInterface;
using UnityEngine.Events;
using EventDriven;

public class S12_Painter_Script : Character_Script, IReceiveDyData, ICatch_C, IConditionComponent, ILogic_C
{
    private const string SpineIdleAniStr = "Idle";
    private const string SpinePaintAniStr = "Paint";
    private const string SpinePaintIdleAniStr = "Paint_Idle";
    private const string PaletteColorSlotStr = "Brush_Color";
    [SerializeField]
    private float paintingTime = 1f;
    [SerializeField]
    private string[] paletteColorSlotStrArr = new string[] { PaletteColorSlotStr };
    /// <summary>
    /// Stored palette color; none means nothing has been stored yet or the last stored paint had no
    /// color.
    /// </summary>
    private PropColorType paletteColorType = PropColorType.none;
    [SerializeField]
    private ConditionCompo_OnTrigger_Script propTriggerClass;
    [SerializeField]
    [HideInInspector]
    private IPropColorProvider propColorProvider;
    [SerializeField]
    private SpriteRenderer paletteColorSrdr;
    [SerializeField]
    private SpriteRenderer paletteLineSrdr;
    private S12_Prop_Script prop12Class;
    /// <summary>
    /// Paint props currently in contact with the palette; a prop in this set cannot store a color
    /// again until NotifyPalettePaintExit_Func removes it.
    /// </summary>
    private readonly HashSet<S12_PainterProp_Script> paletteContactPaintSet = new HashSet<S12_PainterProp_Script>();
    /// <summary>
    /// True only while paletteColorType is something other than none.
    /// </summary>
    private bool hasPaletteColor;
    /// <summary>
    /// Set when painting starts and cleared by the unlock animation event or by a failed animation
    /// start; while true, new enters are rejected as busy.
    /// </summary>
    private bool isPainting;
    /// <summary>
    /// Makes the paint-done event apply the color at most once per painting run, even if the event
    /// fires more than once.
    /// </summary>
    private bool isPaintColorApplied;
    /// <summary>
    /// Order number written into palette event logs; it only increases when a color is stored or
    /// overwritten on the logged stage.
    /// </summary>
    private int paletteColorChangeCount;
    public CompoConditionType GetConditionType { get { return CompoConditionType.S12_Painter; } }
    GameObject ICatch_C.GetObj { get { return base.gameObject; } }
    public string GetCatchName { get { return "화가"; } }

    #region Runtime_Trace

    private static string GetTracePath_Func(Component _component)
    {
        return _component == null ? string.Empty : Evmeno_Library.GetPath_Func(_component.transform);
    }

    private static string GetTracePathByModule_Func(IModuleHost _moduleHost)
    {
        return _moduleHost == null || _moduleHost.GetTrf == null ? string.Empty : Evmeno_Library.GetPath_Func(_moduleHost.GetTrf);
    }

    private void RecordTrace_Func(RuntimeTraceLogKind _logKind, string _eventName, string _message, params RuntimeTraceFieldData[] _fieldArr)
    {
        S12_RuntimeTrace.RecordPainter_Func(_logKind, _eventName, _message, _fieldArr);
    }

    #endregion
    /// <summary>
    /// Resets the palette order counter before hooking the platform trigger.
    /// </summary>
    public override void Init_Func()
    {
        base.Init_Func();
        paletteColorChangeCount = 0;
        SubscribePlatformTrigger_Func();
    }

    /// <summary>
    /// Only hooks the platform trigger; unlike the other Init_Func it leaves the order counter as
    /// it is.
    /// </summary>
    public void Init_Func(Prop_Script _propClass)
    {
        SubscribePlatformTrigger_Func();
    }

    /// <summary>
    /// Restarts palette order numbering for a new activation.
    /// </summary>
    public void Activate_Func()
    {
        paletteColorChangeCount = 0;
    }

    #region 컨디션 체커

    /// <summary>
    /// Only records a snapshot of the platform and palette state; it changes nothing.
    /// </summary>
    public void OnSendDyData_Func(DynamicData _dydata)
    {
        ClassifyPlatformPropList_Func(out int targetCount, out int nonTargetCount, out _, out string debugText);
        RecordTrace_Func(RuntimeTraceLogKind.State, "PlatformStateReceived", "Stage012 painter received dyData and recorded platform state.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(propTriggerClass)),
            RuntimeTraceCore.Field_Func("targetCount", targetCount),
            RuntimeTraceCore.Field_Func("nonTargetCount", nonTargetCount),
            RuntimeTraceCore.Field_Func("hasPaletteColor", hasPaletteColor),
            RuntimeTraceCore.Field_Func("paletteColorType", paletteColorType.ToString()),
            RuntimeTraceCore.Field_Func("isPainting", isPainting),
            RuntimeTraceCore.Field_Func("debugText", debugText),
            RuntimeTraceCore.Field_Func("dyDataKey", _dydata == null ? string.Empty : _dydata.dataKey));
    }

    /// <summary>
    /// True from the moment painting starts until the unlock event clears the target and the flag.
    /// </summary>
    public bool IsLogicallyTrue_Func()
    {
        return prop12Class != null && isPainting == true;
    }

    public void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {

    }

    #endregion
    #region 트리거관련 함수

    /// <summary>
    /// Filters trigger events so only the assigned platform trigger counts; a null field matches
    /// nothing.
    /// </summary>
    public bool IsUsingTrigger_Func(ConditionCompo_OnTrigger_Script _triggerClass)
    {
        return propTriggerClass != null && propTriggerClass == _triggerClass;
    }

    /// <summary>
    /// Removing the handlers before adding them keeps a single subscription when both Init_Func
    /// overloads or repeated inits run.
    /// </summary>
    private void SubscribePlatformTrigger_Func()
    {
        if (propTriggerClass == null) return;
        propTriggerClass.OnPropEntered -= NotifyPlatformTriggerEnter_Func;
        propTriggerClass.OnPropExited -= NotifyPlatformTriggerExit_Func;
        propTriggerClass.OnPropEntered += NotifyPlatformTriggerEnter_Func;
        propTriggerClass.OnPropExited += NotifyPlatformTriggerExit_Func;
    }

    /// <summary>
    /// Unhooks from the trigger so it no longer calls into this destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        if (propTriggerClass == null) return;
        propTriggerClass.OnPropEntered -= NotifyPlatformTriggerEnter_Func;
        propTriggerClass.OnPropExited -= NotifyPlatformTriggerExit_Func;
    }

    /// <summary>
    /// Returns true only when the palette color was stored or overwritten. A paint prop already
    /// cached is ignored outright; a prop of the same color as the stored one is cached but changes
    /// nothing. For example, with red stored, a blue paint caches itself, overwrites the palette to
    /// blue and returns true, while a second red paint only caches itself and returns false.
    /// </summary>
    public bool NotifyPalettePaint_Func(S12_PainterProp_Script _paintPropClass, IModuleHost _paletteHost)
    {
        if (_paintPropClass == null) return false;
        if (paletteContactPaintSet.Contains(_paintPropClass) == true)
        {
            RecordTrace_Func(RuntimeTraceLogKind.State, "PalettePaintRejectedAlreadyCached", "Stage012 painter ignored palette paint because the same paint prop is already cached inside palette trigger.",
                RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("paintPath", GetTracePath_Func(_paintPropClass)),
                RuntimeTraceCore.Field_Func("paletteHostPath", GetTracePathByModule_Func(_paletteHost)),
                RuntimeTraceCore.Field_Func("paletteContactPaintCount", paletteContactPaintSet.Count),
                RuntimeTraceCore.Field_Func("paletteColorType", paletteColorType.ToString()));
            return false;
        }

        // Read only after the cache check, so a cached paint prop is never asked for its color.
        PropColorType newColorType = _paintPropClass.GetPropColor_Func();
        if (hasPaletteColor == true && paletteColorType == newColorType)
        {
            // Caching the same-color prop too means it must leave and re-enter the palette before
            // it can be counted again.
            paletteContactPaintSet.Add(_paintPropClass);
            TryAppendStage012PaletteStateEventLog_Func(_paintPropClass, paletteColorType, newColorType, "SameColor");
            RecordTrace_Func(RuntimeTraceLogKind.State, "PalettePaintRejectedSameColor", "Stage012 painter ignored palette paint because the same color is already stored.",
                RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("paintPath", GetTracePath_Func(_paintPropClass)),
                RuntimeTraceCore.Field_Func("paletteHostPath", GetTracePathByModule_Func(_paletteHost)),
                RuntimeTraceCore.Field_Func("paletteColorType", paletteColorType.ToString()),
                RuntimeTraceCore.Field_Func("newColorType", newColorType.ToString()),
                RuntimeTraceCore.Field_Func("paletteContactPaintCount", paletteContactPaintSet.Count));
            return false;
        }

        paletteContactPaintSet.Add(_paintPropClass);
        PropColorType prevColorType = paletteColorType;
        // Captured before the overwrite so the log and trace can tell a first store from an
        // overwrite.
        bool hadPaletteColor = hasPaletteColor;
        paletteColorType = newColorType;
        // Storing a none color empties the palette, which makes TryStartPainting_Func reject later
        // enters as palette_empty.
        hasPaletteColor = paletteColorType != PropColorType.none;
        ApplyPaletteColorVisual_Func(paletteColorType, _paletteHost);
        // Passes true so the palette order counter advances for this change.
        TryAppendStage012PaletteStateEventLog_Func(_paintPropClass, prevColorType, paletteColorType, hadPaletteColor == true ? "Overwritten" : "Stored", true);
        RecordTrace_Func(RuntimeTraceLogKind.Marker, hadPaletteColor == true ? "PaletteColorOverwritten" : "PaletteColorStored", "Stage012 painter palette color stored or overwritten by paint prop.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("paintPath", GetTracePath_Func(_paintPropClass)),
            RuntimeTraceCore.Field_Func("paletteHostPath", GetTracePathByModule_Func(_paletteHost)),
            RuntimeTraceCore.Field_Func("previousColorType", prevColorType.ToString()),
            RuntimeTraceCore.Field_Func("newColorType", paletteColorType.ToString()),
            RuntimeTraceCore.Field_Func("hasPaletteColor", hasPaletteColor),
            RuntimeTraceCore.Field_Func("paletteContactPaintCount", paletteContactPaintSet.Count));

        // Props already standing on the platform are not repainted; only a later platform enter
        // can start painting with the new color.
        ClassifyPlatformPropList_Func(out int targetCount, out int nonTargetCount, out _, out string debugText);
        RecordTrace_Func(RuntimeTraceLogKind.State, "PaletteStoredNoAutoRepaint", "Stage012 painter stored palette color but does not auto-repaint props already on platform. Re-entry is required.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("targetCount", targetCount),
            RuntimeTraceCore.Field_Func("nonTargetCount", nonTargetCount),
            RuntimeTraceCore.Field_Func("debugText", debugText),
            RuntimeTraceCore.Field_Func("paletteColorType", paletteColorType.ToString()));
        return true;
    }

    /// <summary>
    /// 팔레트 저장 색을 팔레트 프리팹 Renderer와 Painter 스파인 Brush_Color 슬롯에 같이 반영한다.
    /// </summary>
    private void ApplyPaletteColorVisual_Func(PropColorType _paletteColorType, IModuleHost _paletteHost)
    {
        // A none color leaves every visual as it was.
        if (_paletteColorType == PropColorType.none) return;
        Color paletteColor = DataBase_Manager.Instance.GetDefine.GetPropColorData_Func(_paletteColorType).color;
        bool isSlotApplied = ApplyBrushColorSlotVisual_Func(paletteColor);

        // Both sprites and the spine renderer are required because the sprites take their sorting
        // from the spine renderer.
        if (paletteColorSrdr == null || paletteLineSrdr == null || spineClass == null || spineClass.GetSpineRdr == null)
        {
            RecordTrace_Func(RuntimeTraceLogKind.Warning, "PaletteColorVisualMissing", "Stage012 painter could not apply palette color visual because prefab references are missing.",
                RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("paletteHostPath", GetTracePathByModule_Func(_paletteHost)),
                RuntimeTraceCore.Field_Func("paletteColorType", _paletteColorType.ToString()),
                RuntimeTraceCore.Field_Func("hasPaletteColorRenderer", paletteColorSrdr != null),
                RuntimeTraceCore.Field_Func("hasPaletteLineRenderer", paletteLineSrdr != null),
                RuntimeTraceCore.Field_Func("hasSpine", spineClass != null),
                RuntimeTraceCore.Field_Func("hasSpineRenderer", spineClass != null && spineClass.GetSpineRdr != null),
                RuntimeTraceCore.Field_Func("isSlotApplied", isSlotApplied),
                RuntimeTraceCore.Field_Func("isSpriteApplied", false));
            return;
        }

        paletteColorSrdr.color = paletteColor;
        // Stacks the palette sprites over the painter: with a spine sorting order of 10 the color
        // sprite gets 12 and the line sprite 13, both on the spine's sorting layer.
        int sortingLayerID = spineClass.GetSpineRdr.sortingLayerID;
        int colorSortingOrder = spineClass.GetSpineRdr.sortingOrder + 2;
        paletteColorSrdr.sortingLayerID = sortingLayerID;
        paletteColorSrdr.sortingOrder = colorSortingOrder;
        paletteLineSrdr.sortingLayerID = sortingLayerID;
        paletteLineSrdr.sortingOrder = colorSortingOrder + 1;
        RecordTrace_Func(RuntimeTraceLogKind.Marker, "PaletteColorVisualApplied", "Stage012 painter applied palette color visual to prefab SpriteRenderer and spine brush slot.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("paletteHostPath", GetTracePathByModule_Func(_paletteHost)),
            RuntimeTraceCore.Field_Func("paletteColorType", _paletteColorType.ToString()),
            RuntimeTraceCore.Field_Func("slotCsv", string.Join(",", paletteColorSlotStrArr)),
            RuntimeTraceCore.Field_Func("isSlotApplied", isSlotApplied),
            RuntimeTraceCore.Field_Func("isSpriteApplied", true));
    }

    /// <summary>
    /// Writes the color into every listed slot that exists and returns true if at least one slot
    /// was found; an empty list or no matching slot returns false.
    /// </summary>
    private bool ApplyBrushColorSlotVisual_Func(Color _color)
    {
        if (spineClass == null || spineClass.GetSkeleton == null)
        {
            RecordTrace_Func(RuntimeTraceLogKind.Warning, "BrushColorVisualMissingSpine", "Stage012 painter could not apply brush color visual because spine is missing.",
                RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("slotCsv", string.Join(",", paletteColorSlotStrArr)));
            return false;
        }

        bool isApplied = false;
        foreach (string slotStr in paletteColorSlotStrArr)
        {
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(slotStr) == true) continue;
            Slot paletteSlot = spineClass.GetSkeleton.FindSlot(slotStr);
            if (paletteSlot == null) continue;

            paletteSlot.R = _color.r;
            paletteSlot.G = _color.g;
            paletteSlot.B = _color.b;
            paletteSlot.A = _color.a;
            isApplied = true;
        }

        return isApplied;
    }

    /// <summary>
    /// Removing the cache entry is what lets the same paint prop store a color on its next contact;
    /// a prop that was never cached only logs the miss.
    /// </summary>
    public void NotifyPalettePaintExit_Func(S12_PainterProp_Script _paintPropClass, IModuleHost _paletteHost)
    {
        if (_paintPropClass == null) return;
        bool isRemoved = paletteContactPaintSet.Remove(_paintPropClass);
        RecordTrace_Func(RuntimeTraceLogKind.State, isRemoved == true ? "PalettePaintCacheRemoved" : "PalettePaintCacheRemoveMissed", "Stage012 painter removed paint prop from palette trigger cache on exit.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("paintPath", GetTracePath_Func(_paintPropClass)),
            RuntimeTraceCore.Field_Func("paletteHostPath", GetTracePathByModule_Func(_paletteHost)),
            RuntimeTraceCore.Field_Func("removed", isRemoved),
            RuntimeTraceCore.Field_Func("paletteContactPaintCount", paletteContactPaintSet.Count));
    }

    /// <summary>
    /// Records every enter before filtering, including ones from other triggers, with -1 as the raw
    /// count when the trigger is null.
    /// </summary>
    public void NotifyPlatformTriggerEnter_Func(ConditionCompo_OnTrigger_Script _triggerClass, Prop_Script _propClass)
    {
        RecordTrace_Func(RuntimeTraceLogKind.State, "PlatformEnterReceived", "Stage012 painter received platform prop enter before condition checks.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(_triggerClass)),
            RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_propClass)),
            RuntimeTraceCore.Field_Func("hasPaletteColor", hasPaletteColor),
            RuntimeTraceCore.Field_Func("paletteColorType", paletteColorType.ToString()),
            RuntimeTraceCore.Field_Func("isPainting", isPainting),
            RuntimeTraceCore.Field_Func("rawTriggerCount", _triggerClass != null ? _triggerClass.GetCurrentCount_Func() : -1));

        if (IsUsingTrigger_Func(_triggerClass) == false) return;
        if (_propClass == null) return;

        // Only S12_Prop_Script props can be painted; any other prop type is logged and dropped
        // here.
        S12_Prop_Script enteredPropClass = _propClass as S12_Prop_Script;
        if (enteredPropClass == null)
        {
            RecordTrace_Func(RuntimeTraceLogKind.State, "PaintRejectedNonTargetEnter", "Stage012 painter ignored platform enter because prop is not a paint target.",
                RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(_triggerClass)),
                RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_propClass)));
            return;
        }

        TryStartPainting_Func(enteredPropClass, "PlatformEnter");
    }

    /// <summary>
    /// Handles exit from the assigned platform trigger only.
    /// </summary>
    public void NotifyPlatformTriggerExit_Func(ConditionCompo_OnTrigger_Script _triggerClass, Prop_Script _propClass)
    {
        if (IsUsingTrigger_Func(_triggerClass) == false) return;
        // While painting, the target stays bound so the animation events can still finish and
        // unlock it.
        if (isPainting == false && prop12Class == _propClass)
        {
            prop12Class = null;
        }

        // Returns the painter to the looping Idle animation only when no paint target remains in
        // the trigger's list after pruning.
        if (isPainting == false && _propClass is S12_Prop_Script)
        {
            ClassifyPlatformPropList_Func(out int targetCount, out int nonTargetCount, out _, out string debugText);
            if (targetCount <= 0)
            {
                if (spineClass != null)
                {
                    spineClass.PlayAni_Func(SpineIdleAniStr, true, 1f);
                    RecordTrace_Func(RuntimeTraceLogKind.Marker, "IdleAnimationStarted", "Stage012 painter returned to idle after painted prop left platform.",
                        RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                        RuntimeTraceCore.Field_Func("reason", "PlatformExit"),
                        RuntimeTraceCore.Field_Func("debugText", debugText),
                        RuntimeTraceCore.Field_Func("animationName", SpineIdleAniStr));
                }
                else
                {
                    RecordTrace_Func(RuntimeTraceLogKind.Warning, "IdleAnimationMissing", "Stage012 painter could not return to idle animation because spine reference is missing.",
                        RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                        RuntimeTraceCore.Field_Func("reason", "PlatformExit"),
                        RuntimeTraceCore.Field_Func("debugText", debugText),
                        RuntimeTraceCore.Field_Func("animationName", SpineIdleAniStr));
                }
            }
        }

        RecordTrace_Func(RuntimeTraceLogKind.State, "PlatformExitReceived", "Stage012 painter received platform prop exit.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("triggerPath", GetTracePath_Func(_triggerClass)),
            RuntimeTraceCore.Field_Func("propPath", GetTracePath_Func(_propClass)),
            RuntimeTraceCore.Field_Func("isPainting", isPainting));
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure is logged with its reason: busy, empty
    /// palette, platform condition, then same color. The platform condition needs exactly one S12
    /// target and no other props, and that target must be the prop that just entered; for example,
    /// one target plus one crate gives targetCount 1 and nonTargetCount 1 and is rejected.
    /// </summary>
    private bool TryStartPainting_Func(S12_Prop_Script _enteredPropClass, string _reason)
    {
        if (isPainting == true)
        {
            RecordPaintRejected_Func(_enteredPropClass, "painter_busy", _reason);
            return false;
        }

        if (hasPaletteColor == false || paletteColorType == PropColorType.none)
        {
            RecordPaintRejected_Func(_enteredPropClass, "palette_empty", _reason);
            return false;
        }

        // Prunes null and inactive entries from the trigger's list as a side effect before
        // counting.
        ClassifyPlatformPropList_Func(out int targetCount, out int nonTargetCount, out S12_Prop_Script targetPropClass, out string debugText);
        if (targetCount != 1 || nonTargetCount != 0 || targetPropClass != _enteredPropClass)
        {
            RecordPaintRejected_Func(_enteredPropClass, "platform_condition", _reason, targetCount, nonTargetCount, debugText);
            return false;
        }

        PropColorType currentColorType = _enteredPropClass.GetPropColor_Func();
        // A prop already in the palette color is not repainted, so no animation plays for it.
        if (paletteColorType == currentColorType)
        {
            RecordPaintRejected_Func(_enteredPropClass, "same_color", _reason, targetCount, nonTargetCount, debugText, currentColorType);
            return false;
        }

        // State is set and the target locked before the animation starts so the animation events
        // always find a bound target.
        prop12Class = _enteredPropClass;
        isPainting = true;
        isPaintColorApplied = false;
        prop12Class.SetStage012PaintLock_Func(true);
        RecordTrace_Func(RuntimeTraceLogKind.Marker, "PaintStarted", "Stage012 painter started painting target prop.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("targetPropPath", GetTracePath_Func(prop12Class)),
            RuntimeTraceCore.Field_Func("currentColorType", currentColorType.ToString()),
            RuntimeTraceCore.Field_Func("paletteColorType", paletteColorType.ToString()),
            RuntimeTraceCore.Field_Func("paintingTime", paintingTime),
            RuntimeTraceCore.Field_Func("reason", _reason));
        RecordTrace_Func(RuntimeTraceLogKind.Marker, "PaintTargetLocked", "Stage012 painter locked target input and physics while painting.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("targetPropPath", GetTracePath_Func(prop12Class)));

        // 상태/락은 코드가 소유하고, 광원과 도색 연출은 애니메이션 이벤트로 동기화한다.
        if (TryPlayPaintAnimation_Func() == false)
        {
            // Without a spine reference no animation event will ever unlock the target, so every
            // change made above is rolled back here.
            prop12Class.SetStage012PaintLock_Func(false);
            prop12Class = null;
            isPainting = false;
            isPaintColorApplied = false;
            return false;
        }

        return true;
    }

    /// <summary>
    /// 조건 충족 시 코드에서 Paint 애니메이션을 직접 시작한다.
    /// 세부 광원 기본 상태는 스파인 기본 포즈가 보유하며, 화가 스크립트는 도색 연출용 값을 덮어쓰지 않는다.
    /// </summary>
    private bool TryPlayPaintAnimation_Func()
    {
        if (spineClass == null)
        {
            RecordTrace_Func(RuntimeTraceLogKind.Warning, "PaintAnimationMissing", "Stage012 painter could not start paint animation because spine reference is missing.",
                RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("hasSpine", spineClass != null),
                RuntimeTraceCore.Field_Func("animationName", SpinePaintAniStr));
            return false;
        }

        spineClass.PlayAni_Func(SpinePaintAniStr, false);
        RecordTrace_Func(RuntimeTraceLogKind.Marker, "PaintAnimationStarted", "Stage012 painter started paint animation directly from painter logic.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("animationName", SpinePaintAniStr));
        return true;
    }

    /// <summary>
    /// Count values of -1 mark rejections that happened before the platform was classified.
    /// </summary>
    private void RecordPaintRejected_Func(S12_Prop_Script _propClass, string _rejectReason, string _sourceReason, int _targetCount = -1, int _nonTargetCount = -1, string _debugText = "", PropColorType _currentColorType = default)
    {
        // A none color argument is treated as not given and replaced with the prop's own color
        // when a prop exists.
        if (_currentColorType == PropColorType.none && _propClass != null)
        {
            _currentColorType = _propClass.GetPropColor_Func();
        }

        // Maps the reject reason to a short result name for the stage event log.
        TryAppendStage012PaintStateEventLog_Func(_propClass, _currentColorType, paletteColorType, GetStage012PaintRejectResult_Func(_rejectReason));
        RecordTrace_Func(RuntimeTraceLogKind.Warning, "PaintRejected", "Stage012 painter rejected painting condition.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("targetPropPath", GetTracePath_Func(_propClass)),
            RuntimeTraceCore.Field_Func("rejectReason", _rejectReason),
            RuntimeTraceCore.Field_Func("sourceReason", _sourceReason),
            RuntimeTraceCore.Field_Func("targetCount", _targetCount),
            RuntimeTraceCore.Field_Func("nonTargetCount", _nonTargetCount),
            RuntimeTraceCore.Field_Func("debugText", _debugText),
            RuntimeTraceCore.Field_Func("hasPaletteColor", hasPaletteColor),
            RuntimeTraceCore.Field_Func("paletteColorType", paletteColorType.ToString()),
            RuntimeTraceCore.Field_Func("currentColorType", _currentColorType.ToString()),
            RuntimeTraceCore.Field_Func("isPainting", isPainting));
    }

    /// <summary>
    /// Counts the live props in the platform trigger's list, splitting them into S12 paint targets
    /// and everything else, and builds a debug line per prop such as "0: path / paintTarget=true /
    /// currentColor=Red". The out target is the last one found, so it is only meaningful when
    /// targetCount is 1.
    /// </summary>
    private void ClassifyPlatformPropList_Func(out int _targetCount, out int _nonTargetCount, out S12_Prop_Script _singleTargetPropClass, out string _debugText)
    {
        _targetCount = 0;
        _nonTargetCount = 0;
        _singleTargetPropClass = null;

        // This is the trigger's own list, not a copy, so the pruning below changes what the
        // trigger holds.
        List<Prop_Script> propList = propTriggerClass != null ? propTriggerClass.GetTriggeredPropList : null;
        if (propList == null)
        {
            _debugText = "list=null";
            return;
        }
        if (propList.Count == 0)
        {
            _debugText = "list=empty";
            return;
        }

        List<string> entryList = new List<string>();
        // Walking from the end lets RemoveAt drop entries without shifting the indices still to be
        // visited.
        for (int propI = propList.Count - 1; propI >= 0; propI--)
        {
            Prop_Script propClass = propList[propI];
            // Destroyed or inactive props are removed from the list and counted as neither target
            // nor non-target.
            if (propClass == null || propClass.gameObject.activeInHierarchy == false)
            {
                propList.RemoveAt(propI);
                continue;
            }

            S12_Prop_Script s12PropClass = propClass as S12_Prop_Script;
            if (s12PropClass != null)
            {
                _targetCount++;
                _singleTargetPropClass = s12PropClass;
                entryList.Add(propI + ": " + Evmeno_Library.GetPath_Func(propClass.transform) + " / paintTarget=true / currentColor=" + s12PropClass.GetPropColor_Func());
            }
            else
            {
                _nonTargetCount++;
                entryList.Add(propI + ": " + Evmeno_Library.GetPath_Func(propClass.transform) + " / paintTarget=false");
            }
        }

        // Distinguishes a list that held only pruned entries from one that was empty to begin
        // with.
        _debugText = entryList.Count == 0 ? "list=empty_after_prune" : string.Join(" || ", entryList);
    }

    /// <summary>
    ///   <para>폴더: Platform_12 / Painter</para>
    ///   <para>도색 애니메이션에서 색상 변경 타이밍에 호출한다.</para>
    ///   <para>호출처 파일: S12_PainterEvent_Script.cs                                     </para>
    ///   <para>호출 메서드: Stage012_PainterAniCallPaint_Func                              </para>
    /// </summary>
    public void CallAni_PaintDone_Func()
    {
        // An event arriving outside a painting run, such as after an early unlock, is logged and
        // ignored.
        if (isPainting == false || prop12Class == null)
        {
            RecordTrace_Func(RuntimeTraceLogKind.Warning, "PaintDoneSkipped", "Stage012 painter paint done callback skipped because painter is not painting.",
                RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("hasTarget", prop12Class != null),
                RuntimeTraceCore.Field_Func("isPainting", isPainting));
            return;
        }
        // Silently ignores repeat events so the color is applied once per run.
        if (isPaintColorApplied == true) return;

        S12_Prop_Script paintedPropClass = prop12Class;
        PropColorType prevColorType = paintedPropClass.GetPropColor_Func();
        // The palette color as it is when the event fires is applied, even if the palette was
        // overwritten after painting started.
        PropColorType appliedColorType = paletteColorType;
        // Set before calling the prop so a repeat event raised during that call is still ignored.
        isPaintColorApplied = true;
        paintedPropClass.OnStage012PaintColor_Func(appliedColorType, paintingTime);
        TryAppendStage012PaintStateEventLog_Func(paintedPropClass, prevColorType, appliedColorType, "Painted");
        RecordTrace_Func(RuntimeTraceLogKind.Marker, "PaintDone", "Stage012 painter completed painting target prop.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("targetPropPath", GetTracePath_Func(paintedPropClass)),
            RuntimeTraceCore.Field_Func("paletteColorType", paletteColorType.ToString()));
    }

    /// <summary>
    ///   <para>폴더: Platform_12 / Painter</para>
    ///   <para>도색 애니메이션 마지막 프레임에서 락을 해제하고 대기 애니메이션으로 전환한다.</para>
    ///   <para>호출처 파일: S12_PainterEvent_Script.cs                                     </para>
    ///   <para>호출 메서드: Stage012_PainterAniCallUnlock_Func                             </para>
    /// </summary>
    public void CallAni_PaintUnlock_Func()
    {
        // Captured first so the unlock and its trace refer to the same prop even if the bound
        // target changes afterwards.
        S12_Prop_Script unlockPropClass = prop12Class;
        if (isPainting == false || unlockPropClass == null)
        {
            RecordTrace_Func(RuntimeTraceLogKind.Warning, "PaintUnlockSkipped", "Stage012 painter paint unlock callback skipped because painter is not painting.",
                RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("hasTarget", unlockPropClass != null),
                RuntimeTraceCore.Field_Func("isPainting", isPainting));
            return;
        }

        if (unlockPropClass != null)
        {
            unlockPropClass.SetStage012PaintLock_Func(false);
        }

        if (spineClass != null)
        {
            // Loops Paint_Idle after painting instead of Idle; the return to Idle happens when the
            // last paint target leaves the platform.
            spineClass.PlayAni_Func(SpinePaintIdleAniStr, true);
        }
        else
        {
            RecordTrace_Func(RuntimeTraceLogKind.Warning, "PaintIdleAnimationMissing", "Stage012 painter could not return to paint idle animation because spine reference is missing.",
                RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
                RuntimeTraceCore.Field_Func("animationName", SpinePaintIdleAniStr));
        }

        RecordTrace_Func(RuntimeTraceLogKind.Marker, "PaintTargetUnlocked", "Stage012 painter unlocked target input and physics after painting.",
            RuntimeTraceCore.Field_Func("painterPath", GetTracePath_Func(this)),
            RuntimeTraceCore.Field_Func("targetPropPath", GetTracePath_Func(unlockPropClass)));

        if (prop12Class == unlockPropClass)
        {
            prop12Class = null;
        }
        // Clearing these lets the next platform enter start a new painting run.
        isPainting = false;
        isPaintColorApplied = false;
    }

    /// <summary>
    /// Writes a palette entry to the stage event log only when the current stage ID equals the
    /// value checked here; otherwise nothing happens, not even the order increment.
    /// </summary>
    private void TryAppendStage012PaletteStateEventLog_Func(S12_PainterProp_Script _paintPropClass, PropColorType _prevColorType, PropColorType _currentColorType, string _result, bool _isNewOrder = false)
    {
        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 11) return;

        if (_isNewOrder == true)
        {
            paletteColorChangeCount++;
        }

        // Falls back to Unknown when there is no prop or its name is blank.
        string paintName = _paintPropClass != null && Evmeno_Library.IsNullOrWhiteSpace_Func(_paintPropClass.GetPropName) == false ?
            _paintPropClass.GetPropName : "Unknown";
        // Produces values like "Order:2;Paint:RedPaint;Prev:Red;Current:Blue".
        string value = string.Format("Order:{0};Paint:{1};Prev:{2};Current:{3}",
            paletteColorChangeCount,
            paintName,
            _prevColorType,
            _currentColorType);
        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("PaletteState", "Palette", value, _result);
    }

    /// <summary>
    /// Writes a painting entry under the same stage ID check, such as
    /// "Target:Box;Prev:Red;Applied:Blue" with result Painted or a reject name.
    /// </summary>
    private void TryAppendStage012PaintStateEventLog_Func(S12_Prop_Script _propClass, PropColorType _prevColorType, PropColorType _appliedColorType, string _result)
    {
        if (IngameSystem_Manager.Instance == null || IngameSystem_Manager.Instance.GetCurrentStageID != 11) return;

        string propName = _propClass != null && Evmeno_Library.IsNullOrWhiteSpace_Func(_propClass.GetPropName) == false ?
            _propClass.GetPropName : "Unknown";
        string value = string.Format("Target:{0};Prev:{1};Applied:{2}",
            propName,
            _prevColorType,
            _appliedColorType);
        IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("PaintState", "Painter", value, _result);
    }

    /// <summary>
    /// Any reason string not listed maps to the generic Rejected result.
    /// </summary>
    private string GetStage012PaintRejectResult_Func(string _rejectReason)
    {
        switch (_rejectReason)
        {
            case "painter_busy":
                return "Busy";
            case "palette_empty":
                return "PaletteEmpty";
            case "platform_condition":
                return "PlatformCondition";
            case "same_color":
                return "SameColor";
            default:
                return "Rejected";
        }
    }

    #endregion
}
