/*
 * Wraps a shared runtime trace recorder for stage 12: each Record*_Func prefixes the event name
 * with a role-specific id and tags the record with the stage group plus one role group. Callers
 * build fields with Field_Func and identify objects by their transform path. Exceptions from the
 * recorder are swallowed so they do not reach the caller. Platform trigger events are recorded
 * only for triggers judged to belong to stage 12.
 */
using Evmeno;

public static class S12_RuntimeTrace
{
    public const string StageGroupName = "12스테이지";
    public const string SculptorGroupName = "12스테이지_조각가";
    public const string PainterGroupName = "12스테이지_화가";
    public const string PropGroupName = "12스테이지_프랍";
    public const string PlatformTriggerGroupName = "12스테이지_발판감지";

    public const string SculptorEventPrefix = "RedBall.Stage012.Sculptor.";
    public const string PainterEventPrefix = "RedBall.Stage012.Painter.";
    public const string PropEventPrefix = "RedBall.Stage012.Prop.";
    public const string PlatformTriggerEventPrefix = "RedBall.Stage012.PlatformTrigger.";

    /// <summary>
    /// Field names for platform trigger records, kept as constants so every such record uses the
    /// same keys.
    /// </summary>
    public static class Stage12FieldKey
    {
        public const string TriggerPath = "triggerPath";
        public const string PropPath = "propPath";
        public const string Phase = "phase";
        public const string Reason = "reason";
        public const string WasContained = "wasContained";
        public const string CountBefore = "countBefore";
        public const string CountAfter = "countAfter";
    }

    /// <summary>
    /// Each array pairs the shared stage group with one role group; the arrays are static and
    /// reused for every call.
    /// </summary>
    private static readonly string[] sculptorGroupArr = new string[] { StageGroupName, SculptorGroupName };
    private static readonly string[] painterGroupArr = new string[] { StageGroupName, PainterGroupName };
    private static readonly string[] propGroupArr = new string[] { StageGroupName, PropGroupName };
    private static readonly string[] platformTriggerGroupArr = new string[] { StageGroupName, PlatformTriggerGroupName };

    public static RuntimeTraceFieldData Field_Func(string _key, object _value)
    {
        return RuntimeTraceCore.Field_Func(_key, _value);
    }

    public static void RecordSculptor_Func(RuntimeTraceLogKind _logKind, string _eventName, string _message, params RuntimeTraceFieldData[] _fieldArr)
    {
        // Example: event name "Start" becomes "RedBall.Stage012.Sculptor.Start".
        RecordWithGroups_Func(_logKind, SculptorEventPrefix + _eventName, sculptorGroupArr, _message, _fieldArr);
    }

    public static void RecordPainter_Func(RuntimeTraceLogKind _logKind, string _eventName, string _message, params RuntimeTraceFieldData[] _fieldArr)
    {
        RecordWithGroups_Func(_logKind, PainterEventPrefix + _eventName, painterGroupArr, _message, _fieldArr);
    }

    public static void RecordProp_Func(RuntimeTraceLogKind _logKind, string _eventName, string _message, params RuntimeTraceFieldData[] _fieldArr)
    {
        RecordWithGroups_Func(_logKind, PropEventPrefix + _eventName, propGroupArr, _message, _fieldArr);
    }

    /// <summary>
    /// Returns false without recording when the trigger is null or not identified as stage 12. The
    /// phase string serves both as the event name suffix and as a field.
    /// </summary>
    public static bool TryRecordConditionTrigger_Func(ConditionCompo_OnTrigger_Script _triggerClass, Prop_Script _propClass, string _phase, string _reason, bool _wasContained, int _countBefore, int _countAfter)
    {
        if (!IsStage012Trigger_Func(_triggerClass))
        {
            return false;
        }

        RecordWithGroups_Func(
            RuntimeTraceLogKind.State,
            PlatformTriggerEventPrefix + _phase,
            platformTriggerGroupArr,
            "Stage012 platform trigger changed or rejected prop list state.",
            Field_Func(Stage12FieldKey.TriggerPath, GetTracePath_Func(_triggerClass)),
            Field_Func(Stage12FieldKey.PropPath, GetTracePath_Func(_propClass)),
            Field_Func(Stage12FieldKey.Phase, _phase),
            Field_Func(Stage12FieldKey.Reason, _reason),
            Field_Func(Stage12FieldKey.WasContained, _wasContained),
            Field_Func(Stage12FieldKey.CountBefore, _countBefore),
            Field_Func(Stage12FieldKey.CountAfter, _countAfter));
        return true;
    }

    public static string GetTracePath_Func(UnityEngine.Component _component)
    {
        // Null yields an empty string so trace fields stay non-null.
        if (_component == null)
        {
            return string.Empty;
        }

        return Evmeno_Library.GetPath_Func(_component.transform);
    }

    private static void RecordWithGroups_Func(RuntimeTraceLogKind _logKind, string _eventId, string[] _groupArr, string _message, params RuntimeTraceFieldData[] _fieldArr)
    {
        // Any exception from the core recorder is discarded, so a trace failure does not stop the
        // caller's logic, such as the prop's paint lock change.
        try
        {
            RuntimeTraceCore.RecordWithGroups_Func(_logKind, _eventId, _groupArr, _message, RuntimeTraceSink.TraceStore, _fieldArr);
        }
        catch (System.Exception) { }
    }

    /// <summary>
    /// Checks in order for a sculptor or painter ancestor, inactive ones included, then falls back
    /// to a case-sensitive substring test on the transform path.
    /// </summary>
    private static bool IsStage012Trigger_Func(ConditionCompo_OnTrigger_Script _triggerClass)
    {
        if (_triggerClass == null)
        {
            return false;
        }

        if (_triggerClass.GetComponentInParent<S12_Sculptor_Script>(true) != null)
        {
            return true;
        }

        if (_triggerClass.GetComponentInParent<S12_Painter_Script>(true) != null)
        {
            return true;
        }

        string triggerPath = GetTracePath_Func(_triggerClass);
        return !string.IsNullOrEmpty(triggerPath) && triggerPath.Contains("Stage_012");
    }
}
