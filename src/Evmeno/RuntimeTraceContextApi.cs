/*
 * Attaches entry context, meaning the entry mode and entry source as lowercase text, to trace
 * records before passing them to RuntimeTraceCore. Record_Func and RecordWithGroups_Func run the
 * caller's fields through MergeContextFieldArr_Func, which puts default mode and source fields
 * first, and then call RuntimeTraceCore.RecordWithGroups_Func. SkillOptionFieldArr_Func builds
 * optional skill-option fields for callers to pass in. The field keys are public constants, so a
 * caller can supply its own mode or source field, and that field replaces the default.
 */
using System;
using System.Collections.Generic;

namespace Evmeno
{
    public static class RuntimeTraceContextApi
    {
        /// <summary>
        /// The merge compares keys with ordinal, case-sensitive matching. A caller field overrides
        /// a default only if its key is spelled exactly like these constants.
        /// </summary>
        public const string EntryModeFieldKey = "entryMode";
        public const string EntrySourceFieldKey = "entrySource";
        public const string EntryNoteFieldKey = "entryNote";
        public const string SkillOptionIdFieldKey = "skillOptionId";
        public const string SkillOptionKeyFieldKey = "skillOptionKey";
        public const string SkillOptionNameFieldKey = "skillOptionName";
        public const string SkillOptionGradeFieldKey = "skillOptionGrade";
        public const string SkillOptionIndexFieldKey = "skillOptionIndex";

        public static RuntimeTraceFieldData EntryModeField_Func(RuntimeTraceEntryMode _mode)
        {
            return RuntimeTraceCore.Field_Func(EntryModeFieldKey, NormalizeEntryModeText_Func(_mode));
        }

        public static RuntimeTraceFieldData EntrySourceField_Func(RuntimeTraceEntrySource _source)
        {
            return RuntimeTraceCore.Field_Func(EntrySourceFieldKey, NormalizeEntrySourceText_Func(_source));
        }

        public static RuntimeTraceFieldData EntryNoteField_Func(string _note)
        {
            // A null note becomes an empty string, so the field always holds a string.
            return RuntimeTraceCore.Field_Func(EntryNoteFieldKey, _note ?? string.Empty);
        }

        /// <summary>
        /// Each argument adds a field only when it is given. Null or whitespace strings and a null
        /// index are skipped, so a call with no arguments returns an empty array. The output order
        /// is always id, key, name, grade, index.
        /// </summary>
        public static RuntimeTraceFieldData[] SkillOptionFieldArr_Func(
            string _optionId = null,
            string _optionKey = null,
            string _optionName = null,
            string _optionGrade = null,
            int? _optionIndex = null)
        {
            var _fieldList = new List<RuntimeTraceFieldData>();

            if(string.IsNullOrWhiteSpace(_optionId) == false)
            {
                _fieldList.Add(RuntimeTraceCore.Field_Func(SkillOptionIdFieldKey, _optionId));
            }

            if(string.IsNullOrWhiteSpace(_optionKey) == false)
            {
                _fieldList.Add(RuntimeTraceCore.Field_Func(SkillOptionKeyFieldKey, _optionKey));
            }

            if(string.IsNullOrWhiteSpace(_optionName) == false)
            {
                _fieldList.Add(RuntimeTraceCore.Field_Func(SkillOptionNameFieldKey, _optionName));
            }

            if(string.IsNullOrWhiteSpace(_optionGrade) == false)
            {
                _fieldList.Add(RuntimeTraceCore.Field_Func(SkillOptionGradeFieldKey, _optionGrade));
            }

            // The check tests only whether the index is present, so index 0 still produces a
            // field.
            if(_optionIndex.HasValue)
            {
                _fieldList.Add(RuntimeTraceCore.Field_Func(SkillOptionIndexFieldKey, (object)_optionIndex.Value));
            }

            return _fieldList.ToArray();
        }

        /// <summary>
        /// Works like RecordWithGroups_Func with a null group collection, and returns the bool that
        /// RuntimeTraceCore gives back.
        /// </summary>
        public static bool Record_Func(
            RuntimeTraceLogKind _logKind,
            string _eventId,
            RuntimeTraceEntryMode _entryMode,
            RuntimeTraceEntrySource _entrySource,
            string _message = null,
            RuntimeTraceSink _sink = RuntimeTraceSink.TraceStore,
            params RuntimeTraceFieldData[] _fieldArr)
        {
            return RecordWithGroups_Func(
                _logKind,
                _eventId,
                null,
                _entryMode,
                _entrySource,
                _message,
                _sink,
                _fieldArr);
        }

        public static bool RecordWithGroups_Func(
            RuntimeTraceLogKind _logKind,
            string _eventId,
            IEnumerable<string> _groupCollection,
            RuntimeTraceEntryMode _entryMode,
            RuntimeTraceEntrySource _entrySource,
            string _message = null,
            RuntimeTraceSink _sink = RuntimeTraceSink.TraceStore,
            params RuntimeTraceFieldData[] _fieldArr)
        {
            // Merging happens before forwarding so that each record sent to the core carries a
            // mode and a source, given or defaulted.
            RuntimeTraceFieldData[] _mergedFieldArr = MergeContextFieldArr_Func(
                _entryMode,
                _entrySource,
                _fieldArr);

            return RuntimeTraceCore.RecordWithGroups_Func(
                _logKind,
                _eventId,
                _groupCollection,
                _message,
                _sink,
                _mergedFieldArr);
        }

        /// <summary>
        /// Copies the non-null caller fields in their order and notes whether the mode or source
        /// keys are present. It then inserts default fields only for the keys that are missing. For
        /// example, fields [a, b] without either key become [entryMode, entrySource, a, b]. If the
        /// caller gave only a mode field, the result is [entrySource, a, b] with the caller's mode
        /// left where it was. A null array gives just the two defaults. Duplicate keys among the
        /// caller's fields are kept as they are.
        /// </summary>
        public static RuntimeTraceFieldData[] MergeContextFieldArr_Func(
            RuntimeTraceEntryMode _entryMode,
            RuntimeTraceEntrySource _entrySource,
            params RuntimeTraceFieldData[] _fieldArr)
        {
            var _mergedFieldList = new List<RuntimeTraceFieldData>();
            bool _hasExplicitEntryMode = false;
            bool _hasExplicitEntrySource = false;

            if(_fieldArr != null)
            {
                foreach(RuntimeTraceFieldData _field in _fieldArr)
                {
                    if(_field == null)
                    {
                        continue;
                    }

                    if(string.Equals(
                           _field.key,
                           EntryModeFieldKey,
                           StringComparison.Ordinal))
                    {
                        _hasExplicitEntryMode = true;
                    }

                    if(string.Equals(
                           _field.key,
                           EntrySourceFieldKey,
                           StringComparison.Ordinal))
                    {
                        _hasExplicitEntrySource = true;
                    }

                    _mergedFieldList.Add(_field);
                }
            }

            if(_hasExplicitEntryMode == false)
            {
                _mergedFieldList.Insert(0, EntryModeField_Func(_entryMode));
            }

            if(_hasExplicitEntrySource == false)
            {
                // Index 1 puts the source right after the mode inserted just above. If the mode
                // came from the caller, nothing was inserted, so the source goes first.
                int _insertIndex = _hasExplicitEntryMode ? 0 : 1;
                _mergedFieldList.Insert(
                    _insertIndex,
                    EntrySourceField_Func(_entrySource));
            }

            return _mergedFieldList.ToArray();
        }

        /// <summary>
        /// Any value outside the three named cases, such as an integer cast to the enum, maps to
        /// "unknown" instead of throwing.
        /// </summary>
        public static string NormalizeEntryModeText_Func(RuntimeTraceEntryMode _mode)
        {
            switch(_mode)
            {
                case RuntimeTraceEntryMode.Normal:
                    return "normal";
                case RuntimeTraceEntryMode.Cheat:
                    return "cheat";
                case RuntimeTraceEntryMode.AiMcp:
                    return "ai_mcp";
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Values outside the six named cases map to "unknown", as in the entry mode conversion.
        /// </summary>
        public static string NormalizeEntrySourceText_Func(RuntimeTraceEntrySource _source)
        {
            switch(_source)
            {
                case RuntimeTraceEntrySource.UserFlow:
                    return "user_flow";
                case RuntimeTraceEntrySource.CheatKey:
                    return "cheat_key";
                case RuntimeTraceEntrySource.MCP:
                    return "mcp";
                case RuntimeTraceEntrySource.AI:
                    return "ai";
                case RuntimeTraceEntrySource.Editor:
                    return "editor";
                case RuntimeTraceEntrySource.TestCode:
                    return "test_code";
                default:
                    return "unknown";
            }
        }
    }
}
