/*
 * Controls a paint prop that takes its color at activation and reacts to palette triggers. On a
 * trigger with the palette key, it looks for an S12_Painter_Script among the palette host's
 * ancestors and lets that painter's return value decide whether the contact counts. Accepted hosts
 * are remembered so that a later exit reaches the base class only for hosts whose entry was
 * accepted. An accepted contact raises the sorting order and ends the current drag, and the drag
 * end happens once until Activate_Func or CallAni_Done_Func clears the flag. Trace records are
 * written for sorting changes, feedback and a missing painter.
 */
using System.Collections.Generic;
using Evmeno;
using DynamicData = Evmeno.DynamicData;
using Evmeno.CatchInterface;
using EventDriven;
using UnityEngine;

/// <summary>
/// S12_PainterProp
/// </summary>
public class S12_PainterProp_Script : Prop_Script, IPropColorProvider, ICatch_C
{
    /// <summary>
    /// Overwritten by Activate_Func whenever a non-basic color is passed in.
    /// </summary>
    [SerializeField] private PropColorType propColorType = PropColorType.basic;
    [SerializeField] private SpriteRenderer[] colorSrdrArr;
    [SerializeField] private ActionModule_ColorChange_Script colorChangeClass;
    [SerializeField] private ModuleComponentContainer aniDoneContainer;
    /// <summary>
    /// Acts as a minimum. The order is only raised up to this value, never lowered.
    /// </summary>
    [SerializeField] private int paletteVisibleSortingOrder = 40;

    /// <summary>
    /// Prevents ending the drag more than once per contact cycle. It is cleared in Activate_Func
    /// and CallAni_Done_Func.
    /// </summary>
    private bool isPaletteContactFeedbackPlayed;
    /// <summary>
    /// A set, so a host entering twice is stored once and a single exit removes it.
    /// </summary>
    private readonly HashSet<IModuleHost> acceptedPaletteHostSet = new HashSet<IModuleHost>();
    private const string paletteTriggerKey = "Palette";

    /// <summary> 해당 Prop의 색상 종류</summary>
    public PropColorType GetPropColorType => propColorType;

    private void RecordTrace_Func(RuntimeTraceLogKind _logKind, string _eventName, string _message, params RuntimeTraceFieldData[] _fieldArr)
    {
        S12_RuntimeTrace.RecordPainter_Func(_logKind, _eventName, _message, _fieldArr);
    }

    public override void Init_Func()
    {
        //컴포넌트 초기화
        base.Init_Func();
        // The container must be initialized here because Activate_Func and CallAni_Done_Func send
        // actions to it.
        InitPropCompo_Func(aniDoneContainer);

    }

    /// <summary>
    /// Prop 활성화
    /// 팔레트에서 생성되는 것으로 기대
    /// </summary>
    public override void Activate_Func(DynamicData.DynamicData _dyData = null, PropColorType _colorType = default)
    {
        isPaletteContactFeedbackPlayed = false;

        // Basic keeps the current color. For example, activating with red and later with basic
        // leaves the prop red.
        if (_colorType != PropColorType.basic)
            propColorType = _colorType;

        // The base class receives the color argument as passed, not the possibly kept
        // propColorType.
        base.Activate_Func(_dyData, _colorType);

        //색상 변경
        Color currentColor = DataBase_Manager.Instance.GetDefine.GetPropColorData_Func(propColorType).color;

        // The sprite tint is taken from the define data for the resolved color.
        foreach (var spr in colorSrdrArr)
            spr.color = currentColor;

        //색상 애니메이션 바인딩
        colorChangeClass.SetColorType_Func(propColorType);

        //drop 애니메이션 재생
        aniDoneContainer.OnAction_Func(ActionType.Activate);
    }

    public override void OnTriggerEnter_Func(IModuleHost _iTrigger, string _triggerKey = null)
    {
        if (_triggerKey == paletteTriggerKey)
        {
            // A palette entry the painter rejects reaches neither the base class nor the sorting
            // and feedback steps.
            if (NotifyPainterPalette_Func(_iTrigger))
            {
                // A null host is not stored, so its exit never reaches the base class.
                if (_iTrigger != null)
                    acceptedPaletteHostSet.Add(_iTrigger);

                base.OnTriggerEnter_Func(_iTrigger, _triggerKey);
                SetPaletteVisibleSortingOrder_Func("PaletteTriggerEnter");
                PlayPaletteContactFeedback_Func(_iTrigger);
            }

            return;
        }

        base.OnTriggerEnter_Func(_iTrigger, _triggerKey);
    }

    public override void OnTriggerExit_Func(IModuleHost _iTrigger, string _triggerKey = null)
    {
        if (_triggerKey == paletteTriggerKey)
        {
            // Remove returns true only for a stored host, so the base exit is forwarded only when
            // a matching base enter was forwarded.
            if (_iTrigger != null && acceptedPaletteHostSet.Remove(_iTrigger))
                base.OnTriggerExit_Func(_iTrigger, _triggerKey);

            // The painter is notified of the exit whether or not the entry was accepted.
            NotifyPainterPaletteExit_Func(_iTrigger);
            return;
        }

        base.OnTriggerExit_Func(_iTrigger, _triggerKey);
    }

    /// <summary>
    /// 애니메이션으로 실행되며 Done 되었을 때 
    /// </summary>
    public void CallAni_Done_Func()
    {
        // Clearing the flag allows the next palette contact to end the drag again.
        isPaletteContactFeedbackPlayed = false;
        aniDoneContainer.OnAction_Func(ActionType.AniDone);
    }

    public PropColorType GetPropColor_Func()
    {
        return propColorType;
    }

    /// <summary>
    /// 색칠 도구를 사용하기 직전 팔레트가 붓보다 뒤 렌더 순서에 있으면 팔레트 순서까지 끌어올립니다.
    /// </summary>
    private void SetPaletteVisibleSortingOrder_Func(string _reason)
    {
        // For example, an order of 10 is raised to 40 with the default, while an order of 50 is
        // left as is.
        int previousSortingOrder = GetSortingGroupOrder_Func();
        if (previousSortingOrder >= paletteVisibleSortingOrder)
            return;

        SetSortingGroupOrder_Func(paletteVisibleSortingOrder);
        RecordTrace_Func(
            RuntimeTraceLogKind.Marker,
            "PaintSortingRaised",
            "Stage012 paint sorting order raised for palette visibility.",
            RuntimeTraceCore.Field_Func("paintPath", Evmeno_Library.GetPath_Func(transform)),
            RuntimeTraceCore.Field_Func("colorType", propColorType.ToString()),
            RuntimeTraceCore.Field_Func("reason", _reason),
            RuntimeTraceCore.Field_Func("previousOrder", previousSortingOrder),
            RuntimeTraceCore.Field_Func("newOrder", paletteVisibleSortingOrder));
    }

    /// <summary>
    /// 팔레트에 색을 묻힌 직후 Touch 드래그를 종료해 묻힌 TouchPoint_Module이 도구를 따라가지 않게 합니다.
    /// </summary>
    private void PlayPaletteContactFeedback_Func(IModuleHost _paletteHost)
    {
        if (isPaletteContactFeedbackPlayed)
            return;

        isPaletteContactFeedbackPlayed = true;

        if (InputSystem_Manager.Instance != null)
        {
            // 팔레트에 색을 묻힌 직후 Touch 드래그를 종료해 묻힌 TouchPoint_Module이 도구를 따라가지 않게 합니다.
            InputSystem_Manager.Instance.OnDragEnd_Func();
            InputSystem_Manager.Instance.OnMouseUp_Func();
        }

        RecordTrace_Func(
            RuntimeTraceLogKind.Marker,
            "PalettePaintPropFeedback",
            "Stage012 paint prop canceled current input manager drag. Palette contact effects are handled by prop modules.",
            RuntimeTraceCore.Field_Func("paintPath", Evmeno_Library.GetPath_Func(transform)),
            RuntimeTraceCore.Field_Func("paletteHostPath", _paletteHost != null && _paletteHost.GetTrf != null ? Evmeno_Library.GetPath_Func(_paletteHost.GetTrf) : string.Empty),
            RuntimeTraceCore.Field_Func("colorType", propColorType.ToString()));
    }

    /// <summary>
    /// 팔레트 trigger의 상위에서 Painter를 찾아 Stage012 색칠 갱신 흐름을 호출합니다.
    /// </summary>
    private bool NotifyPainterPalette_Func(IModuleHost _paletteHost)
    {
        S12_Painter_Script painterScript = null;

        // The search starts at the host itself, goes up through its ancestors, and includes
        // inactive objects.
        if (_paletteHost != null && _paletteHost.GetTrf != null)
            painterScript = _paletteHost.GetTrf.GetComponentInParent<S12_Painter_Script>(true);

        if (painterScript == null)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.Warning,
                "PalettePainterMissing",
                "Stage012 paint prop could not find painter from palette host.",
                RuntimeTraceCore.Field_Func("paintPath", Evmeno_Library.GetPath_Func(transform)),
                RuntimeTraceCore.Field_Func("paletteHostPath", _paletteHost != null && _paletteHost.GetTrf != null ? Evmeno_Library.GetPath_Func(_paletteHost.GetTrf) : string.Empty),
                RuntimeTraceCore.Field_Func("colorType", propColorType.ToString()));
            // False tells OnTriggerEnter_Func the contact is not accepted.
            return false;
        }

        // The painter's result alone decides whether this contact is accepted.
        return painterScript.NotifyPalettePaint_Func(this, _paletteHost);
    }

    private void NotifyPainterPaletteExit_Func(IModuleHost _paletteHost)
    {
        S12_Painter_Script painterScript = null;

        if (_paletteHost != null && _paletteHost.GetTrf != null)
            painterScript = _paletteHost.GetTrf.GetComponentInParent<S12_Painter_Script>(true);

        if (painterScript == null)
        {
            RecordTrace_Func(
                RuntimeTraceLogKind.Warning,
                "PalettePainterMissingOnExit",
                "Stage012 paint prop could not find painter from palette host on trigger exit.",
                RuntimeTraceCore.Field_Func("paintPath", Evmeno_Library.GetPath_Func(transform)),
                RuntimeTraceCore.Field_Func("paletteHostPath", _paletteHost != null && _paletteHost.GetTrf != null ? Evmeno_Library.GetPath_Func(_paletteHost.GetTrf) : string.Empty),
                RuntimeTraceCore.Field_Func("colorType", propColorType.ToString()));
            return;
        }

        // Notified with this prop and the same host that was passed on entry.
        painterScript.NotifyPalettePaintExit_Func(this, _paletteHost);
    }

}
