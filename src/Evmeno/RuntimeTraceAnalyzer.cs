/*
 * Reads recorded runtime-trace sessions from disk and turns them into list summaries, failure
 * contexts, scoped-detail reports, timeline cards and narrative stories for display. Public entry
 * points resolve a session through RuntimeTraceCore, and TryReadSessionFiles_Func then loads
 * manifest.json, summary.json, events.jsonl and snapshots.jsonl from its directory, skipping
 * missing files and unparseable lines. The loaded arrays flow into builders that count kinds and
 * event ids, pick highlight events, normalise realtime stamps against the earliest observation,
 * and assemble checkpoint rows, coverage hints and gap warnings. Display helpers convert ids,
 * kinds, states and UTC stamps into Korean labels and Korea Standard Time text. No state is kept
 * between calls, so each public call that needs a session reads its files again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Evmeno;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// The static fields are constants or lookup collections that nothing here modifies, so each
    /// result depends only on the arguments and on the session files read during the call.
    /// </summary>
    public static class RuntimeTraceAnalyzer
    {
        /// <summary>
        /// Event id written when a temporary detail-tracing scope opens. The timeline and the
        /// marker-pair search compare it with ordinal, case-sensitive equality, while
        /// IsHighlightEvent_Func ignores case. Together with EventIdDetailScopeEnded it brackets
        /// the body events that TryBuildScopedDetailSummary_Func aggregates.
        /// </summary>
        private const string EventIdDetailScopeStarted = "RuntimeTrace.DetailScopeStarted";
        /// <summary>
        /// Closing counterpart of EventIdDetailScopeStarted. Its fields supply scopeId, state,
        /// endedReason and endedAtUtc for the scoped summary, and the last matching one in the
        /// array is taken as the scope end.
        /// </summary>
        private const string EventIdDetailScopeEnded = "RuntimeTrace.DetailScopeEnded";
        /// <summary>
        /// Upper bound on the rows AppendExtendedSessionTimelineCheckpoints_Func adds beyond the
        /// fixed session checkpoints. Each appended row spends one unit, and the loop stops at
        /// zero, so events later in realtime order are dropped from the timeline without any
        /// finding.
        /// </summary>
        private const int MaxExtendedTimelineRows = 160;

        /// <summary>
        /// Project event ids that can fire many times per session. The extended timeline keeps only
        /// the first occurrence of each id and counts the rest into one finding. The set ignores
        /// case, so ids that differ only in letter case collapse together.
        /// </summary>
        private static readonly HashSet<string> ProjectHighFrequencyEventIdSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "막친.투사체생성",
            "막친.투사체소멸",
            "막친.투사체데미지전파",
        };
        /// <summary>
        /// Display titles for known project events, looked up by trimmed event id with case ignored
        /// in TryAppendProjectEventCheckpoint_Func. Prefixed ids that are missing here get a title
        /// generated by FormatUnknownProjectEventTitle_Func instead, so adding an entry is enough
        /// to give a new event its own label.
        /// </summary>
        private static readonly Dictionary<string, string> ProjectTimelineTitleByEventId = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "막친.로비준비", "로비 준비" },
            { "막친.로비시작클릭", "로비 시작 클릭" },
            { "막친.인게임준비", "인게임 준비" },
            { "막친.일시정지전환", "일시정지 전환" },
            { "막친.스테이지종료", "스테이지 종료" },
            { "막친.팝업예약", "팝업 예약" },
            { "막친.팝업활성", "팝업 활성" },
            { "막친.팝업종료", "팝업 종료" },
            { "막친.삼지선다열기요청", "삼지선다 열기 요청" },
            { "막친.삼지선다갱신요청", "삼지선다 갱신 요청" },
            { "막친.삼지선다갱신차단", "삼지선다 갱신 차단" },
            { "막친.삼지선다열림", "삼지선다 열림" },
            { "막친.삼지선다갱신", "삼지선다 갱신" },
            { "막친.삼지선다선택", "삼지선다 선택" },
            { "막친.삼지선다후보부족", "삼지선다 후보 부족" },
            { "막친.성장유닛해금", "성장 유닛 해금" },
            { "막친.스킬옵션적용", "스킬 옵션 적용" },
            { "막친.투사체생성", "투사체 생성(샘플)" },
            { "막친.투사체소멸", "투사체 소멸(샘플)" },
            { "막친.투사체데미지전파", "투사체 데미지(샘플)" },
            { "막친.마커", "사용자 마커" },
        };
        /// <summary>
        /// Encoding passed to every file read in this class, so session files are decoded as UTF-8.
        /// </summary>
        private static readonly System.Text.Encoding Utf8NoBom = new System.Text.UTF8Encoding(false);
        private const double SilentTailWarnThresholdSeconds = 5.0;
        /// <summary>
        /// KST display format: two-digit year, month and day, the weekday abbreviation from the
        /// culture returned by GetKoreanCulture_Func, 24-hour time, and tenths of a second.
        /// </summary>
        private const string InspectorKstDateTimeFormat = "yy.MM.dd(ddd) HH:mm:ss.f";

        /// <summary>
        /// Files a checkpoint under a category key by testing phaseId, title, sourceKey and
        /// sourceType in a fixed priority order. The first match wins, so an error title beats a
        /// projectile source key. string.Contains is ordinal and case-sensitive here, while the
        /// sourceType and SceneLoaded tests ignore case. Example: phaseId "ext_scoped_start_2" hits
        /// the scope test, and a row with sourceType "snapshot" and no earlier match returns
        /// snapshot.
        /// </summary>
        public static string GetTimelineCategory_Func(RuntimeTraceTimelineCheckpointData _checkpointData)
        {
            // A null checkpoint gets its own key, which GetTimelineCategoryDisplayText_Func maps
            // to its default label.
            if (_checkpointData == null)
            {
                return "unknown";
            }

            // Null fields become empty strings so every Contains test below can run without null
            // checks.
            string phaseId = _checkpointData.phaseId ?? string.Empty;
            string title = _checkpointData.title ?? string.Empty;
            string sourceKey = _checkpointData.sourceKey ?? string.Empty;
            string sourceType = _checkpointData.sourceType ?? string.Empty;

            // Error is tested first, so a failing step is never filed under a more specific
            // category such as skill or projectile.
            if (phaseId.Contains("error") || title.Contains("오류"))
            {
                return "error";
            }

            if (phaseId.Contains("scoped") || sourceKey.Contains("DetailScope") || title.Contains("일시 상세") || title.Contains("일시상세"))
            {
                return "scope";
            }

            if (sourceKey.Contains("스킬옵션") || title.Contains("스킬 옵션"))
            {
                return "skill";
            }

            if (sourceKey.Contains("삼지선다") || title.Contains("삼지선다"))
            {
                return "choice";
            }

            if (sourceKey.Contains("투사체") || title.Contains("투사체"))
            {
                return "projectile";
            }

            // Snapshot is tested only after the keyword categories. A snapshot whose reason (used
            // as its sourceKey) mentions skill options or projectiles is therefore filed under
            // those categories instead.
            if (string.Equals(sourceType, "snapshot", StringComparison.OrdinalIgnoreCase) || title.Contains("스냅샷"))
            {
                return "snapshot";
            }

            if (string.Equals(sourceKey, "SceneLoaded", StringComparison.OrdinalIgnoreCase) || title.Contains("씬 로드"))
            {
                return "scene";
            }

            // Session is a late catch. Card phase ids such as "session_start", "session_end" and
            // "ext_session_recording_0" land here unless an earlier test matched. Anything still
            // unmatched is a plain event.
            if (phaseId.Contains("session") || sourceKey.Contains("Session") || title.Contains("세션"))
            {
                return "session";
            }

            return "event";
        }

        /// <summary>
        /// Maps a category key from GetTimelineCategory_Func to a Korean label after trimming and
        /// lower-casing, so keys match regardless of case. Unknown keys, including the
        /// null-checkpoint key, get the default label.
        /// </summary>
        public static string GetTimelineCategoryDisplayText_Func(string _category)
        {
            switch ((_category ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "session":
                    return "세션";
                case "scene":
                    return "씬";
                case "snapshot":
                    return "스냅샷";
                case "scope":
                    return "일시상세";
                case "choice":
                    return "삼지선다";
                case "skill":
                    return "스킬";
                case "projectile":
                    return "투사체";
                case "error":
                    return "오류";
                case "event":
                    return "이벤트";
                default:
                    return "기타";
            }
        }

        /// <summary>
        /// Turns an entryMode field value into a label. Null, blank or unrecognised values give the
        /// unknown label, which BuildContextualTitle_Func tests for when it chooses the title
        /// prefix.
        /// </summary>
        public static string GetEntryModeDisplayText_Func(string _mode)
        {
            switch ((_mode ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "normal":
                    return "정상";
                case "cheat":
                    return "치트";
                case "ai_mcp":
                    return "AI/MCP";
                case "test":
                    return "테스트";
                default:
                    return "알수없음";
            }
        }

        /// <summary>
        /// Turns an entrySource field value into a label the same way. Its unknown label is the
        /// second half of the both-unknown test in BuildContextualTitle_Func.
        /// </summary>
        public static string GetEntrySourceDisplayText_Func(string _source)
        {
            switch ((_source ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "user_flow":
                    return "유저";
                case "cheat_key":
                    return "치트키";
                case "mcp":
                    return "MCP";
                case "ai":
                    return "AI";
                case "editor":
                    return "에디터";
                case "test_code":
                    return "테스트코드";
                default:
                    return "출처불명";
            }
        }

        /// <summary>
        /// Adds event-derived rows to a timeline that already holds the fixed session checkpoints.
        /// Entries are sorted by realtime, with ties broken by the ordinal order of createdAtUtc.
        /// Each entry is then routed to exactly one rule: high-frequency collapse, extra scene
        /// load, recording start, scope start or end, first error, skipped session end, project
        /// event, or generic event. Every row spends one unit of the budget, and a finding reports
        /// how many projectile repeats were collapsed.
        /// </summary>
        private static void AppendExtendedSessionTimelineCheckpoints_Func(List<RuntimeTraceTimelineCheckpointData> _checkpointList, RuntimeTraceEventEntry[] _eventEntryArr, float _originRealtime, List<string> _findingList)
        {
            // Nothing is added when there is no list or no events. A null _findingList is handled
            // separately at the end.
            if (_checkpointList == null || _eventEntryArr == null || _eventEntryArr.Length == 0)
            {
                return;
            }

            // Sorting makes the budget cut and the first occurrence per id follow realtime rather
            // than file order. Null entries are removed first, so later field access needs no null
            // checks.
            RuntimeTraceEventEntry[] sortedEventEntryArr = _eventEntryArr
                .Where(_item => _item != null)
                .OrderBy(_item => _item.realtimeSinceStartup)
                .ThenBy(_item => _item.createdAtUtc, StringComparer.Ordinal)
                .ToArray();

            // Sequence number shared by every ext_ phase id except ext_first_error, which keeps
            // the ids unique within one card. The project and generic helpers advance it through
            // ref.
            int extendedSequence = 0;
            // Counts every SceneLoaded seen, including the skipped first one, so the #N in
            // fallback titles is that load's position in realtime order.
            int sceneLoadInstanceIndex = 0;
            int rowBudget = MaxExtendedTimelineRows;
            int collapsedProjectileHighFrequencyCount = 0;
            bool firstErrorAppended = false;
            // Remembers which high-frequency ids already produced a row. HashSet.Add returning
            // false marks a repeat.
            HashSet<string> highFrequencyProjectileEmitFirstSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (RuntimeTraceEventEntry eventEntry in sortedEventEntryArr)
            {
                // The budget check comes before collapsing, so repeats that arrive after the
                // budget runs out are not counted in the finding.
                if (rowBudget <= 0)
                {
                    break;
                }

                string eventId = eventEntry.eventId != null ? eventEntry.eventId.Trim() : string.Empty;
                if (string.IsNullOrEmpty(eventId))
                {
                    continue;
                }

                // Example: five projectile-spawn events and two projectile-destroy events give two
                // rows and a collapsed count of 4 + 1 = 5.
                if (ProjectHighFrequencyEventIdSet.Contains(eventId) && !highFrequencyProjectileEmitFirstSet.Add(eventId))
                {
                    collapsedProjectileHighFrequencyCount++;
                    continue;
                }

                // The card builder already adds a scene_loaded checkpoint from the first
                // SceneLoaded in the array, so only the second and later loads become rows here.
                // Example: three loads without a scene name give titles ending in #2 and #3.
                if (string.Equals(eventId, "SceneLoaded", StringComparison.OrdinalIgnoreCase))
                {
                    sceneLoadInstanceIndex++;
                    if (sceneLoadInstanceIndex <= 1)
                    {
                        continue;
                    }

                    string sceneNameText = GetSceneNameFromEvent_Func(eventEntry);
                    string title = string.IsNullOrWhiteSpace(sceneNameText)
                        ? string.Format("씬 로드(추가) #{0}", sceneLoadInstanceIndex)
                        : "씬 로드(추가): " + sceneNameText;
                    AddCheckpoint_Func(
                        _checkpointList,
                        string.Format("ext_scene_load_{0}", extendedSequence++),
                        title,
                        eventEntry,
                        _originRealtime,
                        "high",
                        GetEventEvidenceText_Func(eventEntry));
                    rowBudget--;
                    continue;
                }

                // Recording start becomes its own high-confidence row. Its evidence is the raw
                // message cut to 220 characters before the contextual segments are put in front of
                // it.
                if (string.Equals(eventId, "SessionStarted", StringComparison.OrdinalIgnoreCase))
                {
                    AddCheckpoint_Func(
                        _checkpointList,
                        string.Format("ext_session_recording_{0}", extendedSequence++),
                        "런타임 추적 기록 시작(이벤트)",
                        eventEntry,
                        _originRealtime,
                        "high",
                        TruncateTimelineEvidence_Func(eventEntry.message, 220));
                    rowBudget--;
                    continue;
                }

                // Scope markers are matched with ordinal equality against the constant ids, unlike
                // the case-insensitive SceneLoaded and SessionStarted tests above.
                if (string.Equals(eventId, EventIdDetailScopeStarted, StringComparison.Ordinal))
                {
                    string groupText = TryGetEventField_Func(eventEntry, "groupText");
                    string title = string.IsNullOrWhiteSpace(groupText)
                        ? "일시 상세 추적 시작"
                        : "일시 상세 추적 시작: " + groupText;
                    AddCheckpoint_Func(
                        _checkpointList,
                        string.Format("ext_scoped_start_{0}", extendedSequence++),
                        title,
                        eventEntry,
                        _originRealtime,
                        "high",
                        BuildDetailScopeEvidence_Func(eventEntry));
                    rowBudget--;
                    continue;
                }

                if (string.Equals(eventId, EventIdDetailScopeEnded, StringComparison.Ordinal))
                {
                    AddCheckpoint_Func(
                        _checkpointList,
                        string.Format("ext_scoped_end_{0}", extendedSequence++),
                        "일시 상세 추적 종료",
                        eventEntry,
                        _originRealtime,
                        "high",
                        BuildDetailScopeEvidence_Func(eventEntry));
                    rowBudget--;
                    continue;
                }

                // Only the first Error-kind entry in realtime order gets this fixed phase id.
                // Later errors fall through to the project or generic rules below. Because the
                // scene and scope tests run first, an Error-kind scope marker is shown as a scope
                // row. The kind test is ordinal, so a kind spelled "error" does not match.
                if (string.Equals(eventEntry.kind, "Error", StringComparison.Ordinal) && !firstErrorAppended)
                {
                    firstErrorAppended = true;
                    string errorPreview = string.IsNullOrWhiteSpace(eventEntry.message) ? eventId : eventEntry.message;
                    AddCheckpoint_Func(
                        _checkpointList,
                        "ext_first_error",
                        "첫 오류 로그",
                        eventEntry,
                        _originRealtime,
                        "high",
                        TruncateTimelineEvidence_Func(errorPreview, 220));
                    rowBudget--;
                    continue;
                }

                // SessionEnded is skipped because the card builder adds its own session_end
                // checkpoint, taken from the last SessionEnded or from the summary.
                if (string.Equals(eventId, "SessionEnded", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Prefixed events go to the project handler, which returns true for any non-empty
                // id, so the generic rule below is never reached for them.
                if (eventId.StartsWith("막친.", StringComparison.Ordinal))
                {
                    if (TryAppendProjectEventCheckpoint_Func(_checkpointList, eventEntry, _originRealtime, ref extendedSequence, ref rowBudget))
                    {
                        continue;
                    }
                }

                // Every remaining event becomes a generic row. The helper checks the budget again
                // itself.
                TryAppendGenericEventCheckpoint_Func(_checkpointList, eventEntry, _originRealtime, ref extendedSequence, ref rowBudget);
            }

            // The finding is added only when at least one repeat was collapsed and the caller
            // supplied a finding list.
            if (collapsedProjectileHighFrequencyCount > 0 && _findingList != null)
            {
                _findingList.Add(string.Format("투사체 고빈도 이벤트는 타임라인에 id당 첫 1건만 표시(추가 {0}건 생략).", collapsedProjectileHighFrequencyCount));
            }
        }

        /// <summary>
        /// Builds one medium-confidence row for a prefixed project event. A marker event takes its
        /// title from the markerName field, then the message, then a fixed word. Other ids use the
        /// title table or a generated title, and the skill-option event prefers option fields for
        /// its title. This method does not check the row budget and relies on the caller's check,
        /// but it still decrements the budget for the row it adds.
        /// </summary>
        private static bool TryAppendProjectEventCheckpoint_Func(List<RuntimeTraceTimelineCheckpointData> _checkpointList, RuntimeTraceEventEntry _eventEntry, float _originRealtime, ref int _sequence, ref int _rowBudget)
        {
            string eventId = _eventEntry != null && _eventEntry.eventId != null ? _eventEntry.eventId.Trim() : string.Empty;
            if (string.IsNullOrEmpty(eventId))
            {
                return false;
            }

            if (string.Equals(eventId, "막친.마커", StringComparison.Ordinal))
            {
                string markerName = TryGetEventField_Func(_eventEntry, "markerName");
                string title = !string.IsNullOrWhiteSpace(markerName) ? "마커: " + markerName : (!string.IsNullOrWhiteSpace(_eventEntry.message) ? _eventEntry.message : "마커");
                AddCheckpoint_Func(
                    _checkpointList,
                    string.Format("ext_prj_marker_{0}", _sequence++),
                    title,
                    _eventEntry,
                    _originRealtime,
                    "medium",
                    TruncateTimelineEvidence_Func(string.IsNullOrWhiteSpace(_eventEntry.message) ? title : _eventEntry.message, 220));
                _rowBudget--;
                return true;
            }

            // title2 holds the table title or, for ids not in ProjectTimelineTitleByEventId, the
            // id with its prefix removed.
            string title2;
            if (!ProjectTimelineTitleByEventId.TryGetValue(eventId, out title2))
            {
                title2 = FormatUnknownProjectEventTitle_Func(eventId);
            }

            // The skill-option title uses skillOptionName, then skillOptionKey, then
            // skillOptionId. If all three are blank, the table title stays.
            if (string.Equals(eventId, "막친.스킬옵션적용", StringComparison.Ordinal))
            {
                title2 = BuildSkillOptionTitle_Func(_eventEntry, title2);
            }

            // Evidence falls back to the trimmed event id when the message is blank.
            // BuildProjectEventEvidence_Func only forwards to BuildContextualEvidence_Func.
            AddCheckpoint_Func(
                _checkpointList,
                string.Format("ext_prj_evt_{0}", _sequence++),
                title2,
                _eventEntry,
                _originRealtime,
                "medium",
                BuildProjectEventEvidence_Func(_eventEntry, string.IsNullOrWhiteSpace(_eventEntry.message) ? eventId : _eventEntry.message));
            _rowBudget--;
            return true;
        }

        /// <summary>
        /// Creates a row titled "eventId - message", cut to 72 characters, whose evidence lists
        /// groups, kind and message. It returns false without adding a row when the list or entry
        /// is null or the budget is spent. Example: id "Foo" with message "bar" gives "Foo - bar"
        /// before the entry-context prefix is added.
        /// </summary>
        private static bool TryAppendGenericEventCheckpoint_Func(List<RuntimeTraceTimelineCheckpointData> _checkpointList, RuntimeTraceEventEntry _eventEntry, float _originRealtime, ref int _sequence, ref int _rowBudget)
        {
            if (_checkpointList == null || _eventEntry == null || _rowBudget <= 0)
            {
                return false;
            }

            // A blank id is replaced with a default word so that titles and evidence never start
            // empty.
            string eventId = !string.IsNullOrWhiteSpace(_eventEntry.eventId) ? _eventEntry.eventId.Trim() : "이벤트";
            string eventTitle = !string.IsNullOrWhiteSpace(_eventEntry.message)
                ? eventId + " - " + _eventEntry.message.Trim()
                : eventId;
            string rowPhaseId = string.Format("ext_evt_{0}", _sequence++);
            AddCheckpoint_Func(
                _checkpointList,
                rowPhaseId,
                TruncateTimelineTitle_Func(eventTitle),
                _eventEntry,
                _originRealtime,
                "medium",
                BuildGenericEventEvidence_Func(_eventEntry, eventId));
            _rowBudget--;
            return true;
        }

        /// <summary>
        /// Joins the comma-separated groups, the kind and the message with " / ". The fallback is
        /// used only when all three are missing. Example: groups A and B, kind Warning and a blank
        /// message give the group segment and the kind segment joined by " / ".
        /// </summary>
        private static string BuildGenericEventEvidence_Func(RuntimeTraceEventEntry _eventEntry, string _fallback)
        {
            if (_eventEntry == null)
            {
                return _fallback ?? string.Empty;
            }

            List<string> segments = new List<string>();
            if (_eventEntry.groupArr != null && _eventEntry.groupArr.Length > 0)
            {
                segments.Add("그룹=" + string.Join(",", _eventEntry.groupArr));
            }

            if (!string.IsNullOrWhiteSpace(_eventEntry.kind))
            {
                segments.Add("종류=" + _eventEntry.kind);
            }

            if (!string.IsNullOrWhiteSpace(_eventEntry.message))
            {
                segments.Add(_eventEntry.message);
            }

            if (segments.Count <= 0 && !string.IsNullOrWhiteSpace(_fallback))
            {
                segments.Add(_fallback);
            }

            return string.Join(" / ", segments);
        }

        /// <summary>
        /// Trims a title and caps it at 72 characters plus an ellipsis. Blank input returns a
        /// default word. Example: an 80-character title keeps its first 72 characters and gains the
        /// ellipsis, 73 characters in all.
        /// </summary>
        private static string TruncateTimelineTitle_Func(string _text)
        {
            if (string.IsNullOrWhiteSpace(_text))
            {
                return "이벤트";
            }

            string trimmed = _text.Trim();
            if (trimmed.Length > 72)
            {
                return trimmed.Substring(0, 72) + "…";
            }

            return trimmed;
        }

        /// <summary>
        /// Shared path for extended rows: it wraps the title with the entry mode and source prefix,
        /// and the evidence with entry context, before it builds the checkpoint. The fixed card
        /// checkpoints are built directly and skip this wrapping.
        /// </summary>
        private static void AddCheckpoint_Func(List<RuntimeTraceTimelineCheckpointData> _checkpointList, string _phaseId, string _title, RuntimeTraceEventEntry _eventEntry, float _originRealtime, string _confidence, string _baseEvidence)
        {
            _checkpointList.Add(BuildEventCheckpoint_Func(_phaseId, BuildContextualTitle_Func(_eventEntry, _title), _eventEntry, _originRealtime, _confidence, BuildContextualEvidence_Func(_eventEntry, _baseEvidence)));
        }

        /// <summary>
        /// Puts bracketed mode and source labels, read from the entryMode and entrySource fields,
        /// in front of a title. When both labels are unknown, one unknown tag replaces the pair.
        /// Example: entryMode "cheat" with no entrySource gives the cheat label and the
        /// unknown-source label, each in brackets, followed by the title.
        /// </summary>
        private static string BuildContextualTitle_Func(RuntimeTraceEventEntry _eventEntry, string _title)
        {
            string entryMode = TryGetEventField_Func(_eventEntry, "entryMode");
            string entrySource = TryGetEventField_Func(_eventEntry, "entrySource");
            string modeDisplay = GetEntryModeDisplayText_Func(entryMode);
            string sourceDisplay = GetEntrySourceDisplayText_Func(entrySource);
            if (string.Equals(modeDisplay, "알수없음", StringComparison.Ordinal)
                && string.Equals(sourceDisplay, "출처불명", StringComparison.Ordinal))
            {
                return "[알수없음] " + _title;
            }

            return "[" + modeDisplay + "][" + sourceDisplay + "] " + _title;
        }

        /// <summary>
        /// Builds evidence from the flow mode, source, skill-option details, note and base
        /// evidence, joined with " / " and cut to 220 characters. The mode and source segments are
        /// always added, so the result is never empty even when the base evidence is blank.
        /// Truncation comes last, so a long skill-option segment or note can push the base evidence
        /// past the cut.
        /// </summary>
        private static string BuildContextualEvidence_Func(RuntimeTraceEventEntry _eventEntry, string _baseEvidence)
        {
            List<string> segmentList = new List<string>();
            string entryMode = TryGetEventField_Func(_eventEntry, "entryMode");
            string entrySource = TryGetEventField_Func(_eventEntry, "entrySource");
            string entryNote = TryGetEventField_Func(_eventEntry, "entryNote");

            segmentList.Add("흐름=" + GetEntryModeDisplayText_Func(entryMode));
            segmentList.Add("출처=" + GetEntrySourceDisplayText_Func(entrySource));

            string skillOptionEvidence = BuildSkillOptionEvidence_Func(_eventEntry);
            if (!string.IsNullOrWhiteSpace(skillOptionEvidence))
            {
                segmentList.Add(skillOptionEvidence);
            }

            if (!string.IsNullOrWhiteSpace(entryNote))
            {
                segmentList.Add("메모=" + entryNote);
            }

            if (!string.IsNullOrWhiteSpace(_baseEvidence))
            {
                segmentList.Add(_baseEvidence);
            }

            return TruncateTimelineEvidence_Func(string.Join(" / ", segmentList), 220);
        }

        private static string BuildProjectEventEvidence_Func(RuntimeTraceEventEntry _eventEntry, string _fallback)
        {
            return BuildContextualEvidence_Func(_eventEntry, _fallback);
        }

        private static string BuildSkillOptionTitle_Func(RuntimeTraceEventEntry _eventEntry, string _fallbackTitle)
        {
            string optionName = TryGetEventField_Func(_eventEntry, "skillOptionName");
            string optionKey = TryGetEventField_Func(_eventEntry, "skillOptionKey");
            string optionId = TryGetEventField_Func(_eventEntry, "skillOptionId");
            string optionLabel = !string.IsNullOrWhiteSpace(optionName)
                ? optionName
                : (!string.IsNullOrWhiteSpace(optionKey) ? optionKey : optionId);

            if (string.IsNullOrWhiteSpace(optionLabel))
            {
                return _fallbackTitle;
            }

            return "스킬 옵션 적용: " + optionLabel;
        }

        /// <summary>
        /// Lists whichever of the five skill-option fields are present, comma-joined in a fixed
        /// order. It returns empty when none exist, which makes BuildContextualEvidence_Func leave
        /// that segment out. Example: only skillOptionKey "K1" and skillOptionGrade "3" give the
        /// key segment followed by the grade segment.
        /// </summary>
        private static string BuildSkillOptionEvidence_Func(RuntimeTraceEventEntry _eventEntry)
        {
            string optionId = TryGetEventField_Func(_eventEntry, "skillOptionId");
            string optionKey = TryGetEventField_Func(_eventEntry, "skillOptionKey");
            string optionName = TryGetEventField_Func(_eventEntry, "skillOptionName");
            string optionGrade = TryGetEventField_Func(_eventEntry, "skillOptionGrade");
            string optionIndex = TryGetEventField_Func(_eventEntry, "skillOptionIndex");

            List<string> segmentList = new List<string>();
            if (!string.IsNullOrWhiteSpace(optionName)) { segmentList.Add("옵션명=" + optionName); }
            if (!string.IsNullOrWhiteSpace(optionKey)) { segmentList.Add("옵션키=" + optionKey); }
            if (!string.IsNullOrWhiteSpace(optionId)) { segmentList.Add("옵션ID=" + optionId); }
            if (!string.IsNullOrWhiteSpace(optionGrade)) { segmentList.Add("등급=" + optionGrade); }
            if (!string.IsNullOrWhiteSpace(optionIndex)) { segmentList.Add("선택순번=" + optionIndex); }
            if (segmentList.Count <= 0) { return string.Empty; }
            return string.Join(", ", segmentList);
        }

        /// <summary>
        /// Generates a title for prefixed ids that are missing from the title table by removing the
        /// prefix. Example: an id of the prefix followed by "Foo" becomes the event label plus
        /// "Foo". A bare prefix fails the length test and falls through, so the whole id is used.
        /// </summary>
        private static string FormatUnknownProjectEventTitle_Func(string _eventId)
        {
            if (string.IsNullOrWhiteSpace(_eventId))
            {
                return "이벤트(미등록)";
            }

            if (_eventId.StartsWith("막친.", StringComparison.Ordinal) && _eventId.Length > "막친.".Length)
            {
                string shortKey = _eventId.Substring("막친.".Length);
                if (string.IsNullOrWhiteSpace(shortKey))
                {
                    return "이벤트(미등록)";
                }
                return "이벤트: " + shortKey;
            }

            return "이벤트: " + _eventId;
        }

        /// <summary>
        /// Returns the value of the first field whose key equals _key ordinally. It returns null
        /// when the entry, its fields or the key are missing, or when no field matches. Callers
        /// test the result with IsNullOrWhiteSpace. TryGetFieldValue_Func gives empty instead of
        /// null in the same cases.
        /// </summary>
        private static string TryGetEventField_Func(RuntimeTraceEventEntry _eventEntry, string _key)
        {
            if (_eventEntry == null || _eventEntry.fieldArr == null || string.IsNullOrWhiteSpace(_key))
            {
                return null;
            }

            foreach (RuntimeTraceFieldData f in _eventEntry.fieldArr)
            {
                if (f != null && string.Equals(f.key, _key, StringComparison.Ordinal))
                {
                    return f.value;
                }
            }

            return null;
        }

        /// <summary>
        /// Evidence for scope markers: groupText and scopeId when present, otherwise the message.
        /// Both paths are cut to 220 characters. Example: groupText "Combat" and scopeId "s1" give
        /// "groupText=Combat; scopeId=s1".
        /// </summary>
        private static string BuildDetailScopeEvidence_Func(RuntimeTraceEventEntry _eventEntry)
        {
            if (_eventEntry == null)
            {
                return string.Empty;
            }

            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(128);
            string groupText = TryGetEventField_Func(_eventEntry, "groupText");
            if (!string.IsNullOrWhiteSpace(groupText))
            {
                stringBuilder.Append("groupText=").Append(groupText).Append("; ");
            }

            string scopeId = TryGetEventField_Func(_eventEntry, "scopeId");
            if (!string.IsNullOrWhiteSpace(scopeId))
            {
                stringBuilder.Append("scopeId=").Append(scopeId);
            }

            if (stringBuilder.Length == 0)
            {
                return TruncateTimelineEvidence_Func(_eventEntry.message);
            }

            return TruncateTimelineEvidence_Func(stringBuilder.ToString());
        }

        /// <summary>
        /// Cuts text to _max characters and adds an ellipsis. Null or empty input returns empty.
        /// Example: 250 characters with the default 220 keep the first 220 and end in the ellipsis.
        /// </summary>
        private static string TruncateTimelineEvidence_Func(string _text, int _max = 220)
        {
            if (string.IsNullOrEmpty(_text))
            {
                return string.Empty;
            }

            if (_text.Length <= _max)
            {
                return _text;
            }

            return _text.Substring(0, _max) + "…";
        }

        /// <summary>
        /// Summarises the sessions listed by RuntimeTraceCore. State counts cover every session,
        /// while the returned session array is filtered by state, event keyword and group keyword,
        /// then capped. The filters are lazy LINQ, so the keyword tests, which read each session's
        /// events file, run only until enough sessions have matched. A limit of zero or below still
        /// returns up to one session.
        /// </summary>
        public static RuntimeTraceSessionListSummaryData GetSessionListSummary_Func(int _limit = 20, string _stateFilter = null, string _eventKeyword = null, string _groupKeyword = null)
        {
            RuntimeTraceSessionStatusView[] allSessionArr = RuntimeTraceCore.GetSessionStatusViewArr_Func();
            IEnumerable<RuntimeTraceSessionStatusView> filteredSessionQuery = allSessionArr;

            if (!string.IsNullOrWhiteSpace(_stateFilter))
            {
                // The state filter matches the whole value with case ignored. The keyword filters
                // are substring searches.
                filteredSessionQuery = filteredSessionQuery.Where(_item => string.Equals(_item.state, _stateFilter, StringComparison.OrdinalIgnoreCase));
            }

            if (!string.IsNullOrWhiteSpace(_eventKeyword))
            {
                filteredSessionQuery = filteredSessionQuery.Where(_item => SessionContainsEventKeyword_Func(_item.sessionId, _eventKeyword));
            }

            if (!string.IsNullOrWhiteSpace(_groupKeyword))
            {
                filteredSessionQuery = filteredSessionQuery.Where(_item => SessionContainsGroupKeyword_Func(_item.sessionId, _groupKeyword));
            }

            // Take keeps the first matches in the order returned by RuntimeTraceCore.
            RuntimeTraceSessionStatusView[] filteredSessionArr = filteredSessionQuery.Take(Math.Max(1, _limit)).ToArray();
            // Blank states are grouped under one placeholder name. Groups are sorted by count,
            // largest first, then by name. Example: five ended and two running sessions give
            // ended=5 before running=2.
            RuntimeTraceNamedCountData[] stateCountArr = allSessionArr
                .GroupBy(_item => string.IsNullOrWhiteSpace(_item.state) ? "(비어 있음)" : _item.state)
                .OrderByDescending(_group => _group.Count())
                .ThenBy(_group => _group.Key)
                .Select(_group => new RuntimeTraceNamedCountData { name = _group.Key, count = _group.Count() })
                .ToArray();

            List<string> keyFindingList = new List<string>();
            if (stateCountArr.Length > 0)
            {
                keyFindingList.Add("상태 분포: " + string.Join(", ", stateCountArr.Select(_item => string.Format("{0}={1}", _item.name, _item.count))));
            }

            if (!string.IsNullOrWhiteSpace(_stateFilter))
            {
                keyFindingList.Add("상태 필터 적용: " + _stateFilter);
            }

            if (!string.IsNullOrWhiteSpace(_eventKeyword))
            {
                keyFindingList.Add("이벤트 키워드 필터 적용: " + _eventKeyword);
            }

            if (!string.IsNullOrWhiteSpace(_groupKeyword))
            {
                keyFindingList.Add("그룹 키워드 필터 적용: " + _groupKeyword);
            }

            keyFindingList.Add(string.Format("반환 세션 수: {0}", filteredSessionArr.Length));

            return new RuntimeTraceSessionListSummaryData
            {
                totalSessionCount = allSessionArr.Length,
                stateCountArr = stateCountArr,
                sessionArr = filteredSessionArr,
                keyFindingArr = keyFindingList.ToArray(),
            };
        }

        /// <summary>
        /// Collects every distinct group name from the events files of all listed sessions,
        /// trimming whitespace and ignoring case, then sorts the names. When two spellings differ
        /// only in case, the one found first is kept, because HashSet.Add does not replace an
        /// existing entry. Each call reads every events file line by line, so the cost grows with
        /// the total trace size.
        /// </summary>
        public static string[] GetKnownGroupNameArr_Func()
        {
            RuntimeTraceSessionStatusView[] allSessionArr = RuntimeTraceCore.GetSessionStatusViewArr_Func();
            HashSet<string> groupNameSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (RuntimeTraceSessionStatusView sessionStatusView in allSessionArr)
            {
                if (sessionStatusView == null || string.IsNullOrWhiteSpace(sessionStatusView.sessionId))
                {
                    continue;
                }

                if (!TryGetValidatedSessionDirectoryAbsolutePath_Func(sessionStatusView.sessionId, out string sessionDirectoryAbsolutePath))
                {
                    continue;
                }
                string eventsFilePath = Path.Combine(sessionDirectoryAbsolutePath, "events.jsonl");
                if (!File.Exists(eventsFilePath))
                {
                    continue;
                }

                IEnumerable<string> sessionLineArr = File.ReadLines(eventsFilePath, Utf8NoBom);
                foreach (string sessionLine in sessionLineArr)
                {
                    if (string.IsNullOrWhiteSpace(sessionLine))
                    {
                        continue;
                    }

                    RuntimeTraceEventEntry sessionEntry = null;
                    // A malformed or half-written line becomes null and is skipped, and the scan
                    // continues.
                    try
                    {
                        sessionEntry = JsonUtility.FromJson<RuntimeTraceEventEntry>(sessionLine);
                    }
                    catch (Exception)
                    {
                        sessionEntry = null;
                    }

                    if (sessionEntry?.groupArr == null || sessionEntry.groupArr.Length <= 0)
                    {
                        continue;
                    }

                    string[] sessionGroupArr = sessionEntry.groupArr;
                    int sessionGroupArrLength = sessionGroupArr.Length;
                    for (int groupIndex = 0; groupIndex < sessionGroupArrLength; groupIndex++)
                    {
                        string groupName = sessionGroupArr[groupIndex];
                        if (string.IsNullOrWhiteSpace(groupName))
                        {
                            continue;
                        }

                        groupNameSet.Add(groupName.Trim());
                    }
                }
            }

            return groupNameSet.OrderBy(_item => _item, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        /// <summary>
        /// Loads a session and returns its analysis. A blank _sessionId resolves to the first
        /// session inside TryReadSessionFiles_Func. False means no matching session or directory
        /// was found.
        /// </summary>
        public static bool TryAnalyzeSession_Func(string _sessionId, out RuntimeTraceSessionAnalysisData _analysisData, int _highlightLimit, int _topEventLimit)
        {
            _analysisData = null;

            if (!TryReadSessionFiles_Func(ref _sessionId, out RuntimeTraceSessionStatusView statusView, out RuntimeTraceManifestData manifestData, out RuntimeTraceSummaryData summaryData, out RuntimeTraceEventEntry[] eventEntryArr, out RuntimeTraceSnapshotEntry[] snapshotEntryArr))
            {
                return false;
            }

            _analysisData = BuildSessionAnalysisData_Func(statusView, manifestData, summaryData, eventEntryArr, snapshotEntryArr, _highlightLimit, _topEventLimit);
            return true;
        }

        /// <summary>
        /// Picks an anchor event and returns the events around it together with the nearest
        /// snapshots. The anchor is the last assertion, error or warning in file order, or the last
        /// event when there is none. A session without events returns false. The window is clamped
        /// to the array. Example: ten events, anchor at index 7, 3 before and 5 after give indices
        /// 4 through 9, six events.
        /// </summary>
        public static bool TryGetFailureContext_Func(string _sessionId, out RuntimeTraceFailureContextData _failureContextData, int _beforeEventCount, int _afterEventCount)
        {
            _failureContextData = null;

            if (!TryReadSessionFiles_Func(ref _sessionId, out RuntimeTraceSessionStatusView statusView, out RuntimeTraceManifestData manifestData, out RuntimeTraceSummaryData summaryData, out RuntimeTraceEventEntry[] eventEntryArr, out RuntimeTraceSnapshotEntry[] snapshotEntryArr))
            {
                return false;
            }

            if (eventEntryArr.Length == 0)
            {
                return false;
            }

            int anchorIndex = FindFailureAnchorIndex_Func(eventEntryArr);
            if (anchorIndex < 0)
            {
                anchorIndex = eventEntryArr.Length - 1;
            }

            RuntimeTraceEventEntry anchorEventEntry = eventEntryArr[anchorIndex];
            // Negative counts are treated as zero, so the window always contains at least the
            // anchor.
            int beforeStartIndex = Math.Max(0, anchorIndex - Math.Max(0, _beforeEventCount));
            int afterEndIndex = Math.Min(eventEntryArr.Length - 1, anchorIndex + Math.Max(0, _afterEventCount));

            RuntimeTraceEventEntry[] contextEventArr = eventEntryArr.Skip(beforeStartIndex).Take(afterEndIndex - beforeStartIndex + 1).ToArray();
            // The nearest snapshots are chosen by realtime. A snapshot at exactly the anchor's
            // realtime passes both the before and the after test, so it can be returned as both.
            RuntimeTraceSnapshotEntry nearestBeforeSnapshot = snapshotEntryArr
                .Where(_item => _item.realtimeSinceStartup <= anchorEventEntry.realtimeSinceStartup)
                .OrderByDescending(_item => _item.realtimeSinceStartup)
                .FirstOrDefault();
            RuntimeTraceSnapshotEntry nearestAfterSnapshot = snapshotEntryArr
                .Where(_item => _item.realtimeSinceStartup >= anchorEventEntry.realtimeSinceStartup)
                .OrderBy(_item => _item.realtimeSinceStartup)
                .FirstOrDefault();

            List<string> hintList = new List<string>();
            if (summaryData != null && !string.IsNullOrWhiteSpace(summaryData.summaryMessage))
            {
                hintList.Add("요약(summary): " + summaryData.summaryMessage);
            }

            // The hint names the anchor's kind. The final branch covers the fallback to the last
            // event.
            if (string.Equals(anchorEventEntry.kind, RuntimeTraceLogKind.Assertion.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                hintList.Add("단정(assertion) 이벤트를 실패 기준점(anchor)으로 사용함.");
            }
            else if (string.Equals(anchorEventEntry.kind, RuntimeTraceLogKind.Error.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                hintList.Add("오류(error) 이벤트를 실패 기준점(anchor)으로 사용함.");
            }
            else if (string.Equals(anchorEventEntry.kind, RuntimeTraceLogKind.Warning.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                hintList.Add("경고(warning) 이벤트를 실패 기준점(anchor)으로 사용함.");
            }
            else
            {
                hintList.Add("명시적인 실패 이벤트가 없어 마지막 이벤트를 예비 기준점(anchor)으로 사용함.");
            }

            // sessionState prefers a non-blank summary state, then the manifest state even if it
            // is blank, then the status view. failureReason prefers the summary message over the
            // anchor's message.
            _failureContextData = new RuntimeTraceFailureContextData
            {
                sessionId = _sessionId,
                sessionState = summaryData != null && !string.IsNullOrWhiteSpace(summaryData.state) ? summaryData.state : manifestData != null ? manifestData.state : statusView != null ? statusView.state : string.Empty,
                failureReason = summaryData != null && !string.IsNullOrWhiteSpace(summaryData.summaryMessage) ? summaryData.summaryMessage : anchorEventEntry.message,
                anchorEvent = anchorEventEntry,
                contextEventArr = contextEventArr,
                nearestBeforeSnapshot = nearestBeforeSnapshot,
                nearestAfterSnapshot = nearestAfterSnapshot,
                hintArr = hintList.ToArray(),
            };
            return true;
        }

        /// <summary>
        /// Aggregates the events inside one detail scope. It finds the scope's start and end
        /// markers, takes the events between their realtimes, restricts them to the scope's groups
        /// when any are declared, and counts event ids, groups, important field values and numeric
        /// fields. A blank _scopeId selects the most recent scope that has a scopeId. Returns false
        /// when the session is not found or no marker exists for the scope.
        /// </summary>
        public static bool TryBuildScopedDetailSummary_Func(string _sessionId, string _scopeId, out RuntimeTraceScopedDetailSummaryData _summaryData, int _topEventLimit = 20, int _topFieldValueLimit = 40, int _highlightLimit = 20)
        {
            _summaryData = null;

            if (!TryReadSessionFiles_Func(ref _sessionId, out RuntimeTraceSessionStatusView statusView, out RuntimeTraceManifestData manifestData, out RuntimeTraceSummaryData summaryData, out RuntimeTraceEventEntry[] eventEntryArr, out RuntimeTraceSnapshotEntry[] _))
            {
                return false;
            }

            if (!TryFindScopedDetailMarkerPair_Func(eventEntryArr, ref _scopeId, out RuntimeTraceEventEntry startEventEntry, out RuntimeTraceEventEntry endEventEntry))
            {
                return false;
            }

            string[] scopeGroupArr = ReadScopeGroupArr_Func(startEventEntry, endEventEntry);
            // A scope with only an end marker starts at realtime 0, so every event up to the end
            // is included. A scope without an end marker runs to the latest event realtime.
            float startedAtRealtime = startEventEntry != null ? startEventEntry.realtimeSinceStartup : 0.0f;
            float endedAtRealtime = endEventEntry != null ? endEventEntry.realtimeSinceStartup : GetLastEventRealtime_Func(eventEntryArr);
            // After this clamp, a reversed pair gives a zero-length window that only includes
            // events at exactly the start realtime.
            if (endedAtRealtime < startedAtRealtime)
            {
                endedAtRealtime = startedAtRealtime;
            }

            // The markers themselves are excluded and both bounds are inclusive. When the scope
            // declares groups, an event must share at least one of them, compared ignoring case.
            // Without declared groups, every body event is kept.
            RuntimeTraceEventEntry[] scopedEventArr = eventEntryArr
                .Where(_item => IsScopedDetailBodyEvent_Func(_item, startedAtRealtime, endedAtRealtime))
                .Where(_item => scopeGroupArr.Length == 0 || HasAnyGroup_Func(_item, scopeGroupArr))
                .ToArray();

            RuntimeTraceNamedCountData[] eventIdCountArr = scopedEventArr
                .GroupBy(_item => string.IsNullOrWhiteSpace(_item.eventId) ? "(비어 있음)" : _item.eventId)
                .OrderByDescending(_group => _group.Count())
                .ThenBy(_group => _group.Key)
                .Take(Math.Max(1, _topEventLimit))
                .Select(_group => new RuntimeTraceNamedCountData { name = _group.Key, count = _group.Count() })
                .ToArray();

            // Group counts use each group's raw spelling, case-sensitively, unlike the scope
            // filter above.
            RuntimeTraceNamedCountData[] groupCountArr = scopedEventArr
                .SelectMany(_item => _item.groupArr ?? Array.Empty<string>())
                .Where(_item => !string.IsNullOrWhiteSpace(_item))
                .GroupBy(_item => _item)
                .OrderByDescending(_group => _group.Count())
                .ThenBy(_group => _group.Key)
                .Select(_group => new RuntimeTraceNamedCountData { name = _group.Key, count = _group.Count() })
                .ToArray();

            RuntimeTraceFieldValueCountData[] fieldValueCountArr = BuildImportantFieldValueCountArr_Func(scopedEventArr, _topFieldValueLimit);
            RuntimeTraceNumericFieldSummaryData[] numericFieldSummaryArr = BuildNumericFieldSummaryArr_Func(scopedEventArr);
            // Highlights are the first matching events in file order, up to the limit. If none
            // qualify, the first min(limit, 10) body events are used, and at least one. Example: a
            // limit of 20 and no highlights give the first 10 body events.
            RuntimeTraceEventEntry[] highlightEventArr = scopedEventArr.Where(IsHighlightEvent_Func).Take(Math.Max(1, _highlightLimit)).ToArray();
            if (highlightEventArr.Length <= 0)
            {
                highlightEventArr = scopedEventArr.Take(Math.Max(1, Math.Min(_highlightLimit, 10))).ToArray();
            }

            List<string> keyFindingList = new List<string>
            {
                "scopeId=" + _scopeId,
                string.Format("이벤트 수={0}", scopedEventArr.Length),
            };

            if (eventIdCountArr.Length > 0)
            {
                keyFindingList.Add("상위 이벤트: " + string.Join(", ", eventIdCountArr.Take(5).Select(_item => string.Format("{0}={1}", _item.name, _item.count))));
            }

            if (numericFieldSummaryArr.Length > 0)
            {
                // Only the first three numeric summaries, which are sorted by key, appear in this
                // finding, with averages shown to at most three decimals.
                keyFindingList.Add("수치 필드 요약: " + string.Join(", ", numericFieldSummaryArr.Take(3).Select(_item => string.Format("{0}.avg={1:0.###}", _item.fieldKey, _item.average))));
            }

            // state and endedReason come from the end marker's fields and are empty without an end
            // marker. The start and end UTC stamps prefer the marker fields and fall back to the
            // markers' createdAtUtc.
            _summaryData = new RuntimeTraceScopedDetailSummaryData
            {
                sessionId = _sessionId,
                scopeId = _scopeId,
                state = ReadFieldValueOrEmpty_Func(endEventEntry, "state"),
                endedReason = ReadFieldValueOrEmpty_Func(endEventEntry, "endedReason"),
                groupArr = scopeGroupArr,
                startedAtUtc = ReadFieldValueOrFallback_Func(startEventEntry, "startedAtUtc", startEventEntry != null ? startEventEntry.createdAtUtc : string.Empty),
                endedAtUtc = ReadFieldValueOrFallback_Func(endEventEntry, "endedAtUtc", endEventEntry != null ? endEventEntry.createdAtUtc : string.Empty),
                startedAtRealtime = startedAtRealtime,
                endedAtRealtime = endedAtRealtime,
                durationSeconds = Math.Max(0.0, endedAtRealtime - startedAtRealtime),
                eventCount = scopedEventArr.Length,
                eventIdCountArr = eventIdCountArr,
                groupCountArr = groupCountArr,
                fieldValueCountArr = fieldValueCountArr,
                numericFieldSummaryArr = numericFieldSummaryArr,
                highlightEventArr = highlightEventArr,
                keyFindingArr = keyFindingList.ToArray(),
            };
            return true;
        }

        /// <summary>
        /// Korean label for a session state after trimming and lower-casing. Unrecognised states
        /// are returned unchanged, and blank and "none" share one label.
        /// </summary>
        public static string GetSessionStateDisplayText_Func(string _state)
        {
            if (string.IsNullOrWhiteSpace(_state))
            {
                return "미지정";
            }

            switch (_state.Trim().ToLowerInvariant())
            {
                case "running":
                    return "실행 중";
                case "ended":
                    return "종료";
                case "failed":
                    return "실패";
                case "cancelled":
                    return "취소됨";
                case "none":
                    return "미지정";
                default:
                    return _state;
            }
        }

        /// <summary>
        /// Korean label for built-in event ids, matched exactly after trimming. Project ids and any
        /// other ids are returned unchanged.
        /// </summary>
        public static string GetEventDisplayText_Func(string _eventId)
        {
            if (string.IsNullOrWhiteSpace(_eventId))
            {
                return "이벤트 없음";
            }

            switch (_eventId.Trim())
            {
                case "SessionStarted":
                    return "세션 시작";
                case "SessionEnded":
                    return "세션 종료";
                case "SceneLoaded":
                    return "씬 로드";
                case "EditorPauseEntered":
                    return "에디터 일시정지 시작";
                case "EditorPauseExited":
                    return "에디터 일시정지 종료";
                case EventIdDetailScopeStarted:
                    return "일시 상세 범위 시작";
                case EventIdDetailScopeEnded:
                    return "일시 상세 범위 종료";
                default:
                    return _eventId;
            }
        }

        /// <summary>
        /// Korean label for log kind names, matched case-sensitively after trimming. Any other text
        /// is returned as it is.
        /// </summary>
        public static string GetLogKindDisplayText_Func(string _kind)
        {
            if (string.IsNullOrWhiteSpace(_kind))
            {
                return "미지정";
            }

            switch (_kind.Trim())
            {
                case "Lifecycle":
                    return "수명주기";
                case "Marker":
                    return "표식";
                case "State":
                    return "상태";
                case "Snapshot":
                    return "스냅샷";
                case "Assertion":
                    return "단정(assertion)";
                case "Warning":
                    return "경고";
                case "Error":
                    return "오류";
                default:
                    return _kind;
            }
        }

        /// <summary>
        /// Parses a UTC stamp and formats it in Korea Standard Time with
        /// InspectorKstDateTimeFormat. Blank or unparseable text returns false with empty output.
        /// If conversion or formatting throws, it returns false with the raw text as output.
        /// Example: a stamp at 15:30:00Z shows as 00:30:00.0 on the following day, since KST is
        /// nine hours ahead of UTC.
        /// </summary>
        public static bool TryFormatUtcToKstDisplay_Func(string _utcText, out string _kstDisplayText)
        {
            _kstDisplayText = string.Empty;
            if (string.IsNullOrWhiteSpace(_utcText))
            {
                return false;
            }

            if (!DateTimeOffset.TryParse(_utcText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTimeOffset parsedUtc))
            {
                return false;
            }

            try
            {
                TimeZoneInfo kstTimeZone = GetKstTimeZone_Func();
                DateTimeOffset kstDateTime = TimeZoneInfo.ConvertTime(parsedUtc, kstTimeZone);
                _kstDisplayText = kstDateTime.ToString(InspectorKstDateTimeFormat, GetKoreanCulture_Func());
                return true;
            }
            catch (Exception)
            {
                _kstDisplayText = _utcText;
                return false;
            }
        }

        /// <summary>
        /// Wraps GetSessionListSummary_Func with display rows that carry Korean state labels, KST
        /// times and durations. The summary findings are kept, a KST note and the shown count are
        /// added, and Distinct drops repeated lines, keeping the first.
        /// </summary>
        public static bool TryBuildSessionListDisplay_Func(out RuntimeTraceSessionListDisplayData _displayData, int _limit = 20, string _stateFilter = null, string _eventKeyword = null, string _groupKeyword = null)
        {
            _displayData = null;

            RuntimeTraceSessionListSummaryData summaryData = GetSessionListSummary_Func(_limit, _stateFilter, _eventKeyword, _groupKeyword);
            if (summaryData == null)
            {
                return false;
            }

            RuntimeTraceSessionStatusDisplayRowData[] displayRowArr = summaryData.sessionArr == null
                ? Array.Empty<RuntimeTraceSessionStatusDisplayRowData>()
                : summaryData.sessionArr.Select(BuildSessionStatusDisplayRow_Func).ToArray();

            List<string> keyFindingList = new List<string>();
            if (summaryData.keyFindingArr != null)
            {
                keyFindingList.AddRange(summaryData.keyFindingArr.Where(_item => !string.IsNullOrWhiteSpace(_item)));
            }

            keyFindingList.Add("표시 시각 기준: 한국 표준시(KST)");
            if (displayRowArr.Length > 0)
            {
                keyFindingList.Add(string.Format("표시 세션 수: {0}", displayRowArr.Length));
            }

            _displayData = new RuntimeTraceSessionListDisplayData
            {
                totalSessionCount = summaryData.totalSessionCount,
                stateCountArr = summaryData.stateCountArr,
                sessionArr = displayRowArr,
                keyFindingArr = keyFindingList.Distinct(StringComparer.Ordinal).ToArray(),
            };
            return true;
        }

        /// <summary>
        /// Loads a session and builds only its timeline card. Returns false when the session or its
        /// directory is not found.
        /// </summary>
        public static bool TryBuildSessionTimelineCard_Func(string _sessionId, out RuntimeTraceSessionTimelineCardData _timelineCardData)
        {
            _timelineCardData = null;

            if (!TryReadSessionFiles_Func(ref _sessionId, out RuntimeTraceSessionStatusView statusView, out RuntimeTraceManifestData manifestData, out RuntimeTraceSummaryData summaryData, out RuntimeTraceEventEntry[] eventEntryArr, out RuntimeTraceSnapshotEntry[] snapshotEntryArr))
            {
                return false;
            }

            _timelineCardData = BuildSessionTimelineCardData_Func(_sessionId, statusView, manifestData, summaryData, eventEntryArr, snapshotEntryArr);
            return true;
        }

        /// <summary>
        /// Combines the analysis, the timeline card and the status row for one session. Key
        /// findings merge the analysis findings, the card findings and the card's gap messages. The
        /// card findings already contain those gap messages, so Distinct removes the repeats. The
        /// headline and narrative lines come straight from the card.
        /// </summary>
        public static bool TryBuildSessionStory_Func(string _sessionId, out RuntimeTraceSessionStoryData _storyData, int _highlightLimit, int _topEventLimit)
        {
            _storyData = null;

            if (!TryReadSessionFiles_Func(ref _sessionId, out RuntimeTraceSessionStatusView statusView, out RuntimeTraceManifestData manifestData, out RuntimeTraceSummaryData summaryData, out RuntimeTraceEventEntry[] eventEntryArr, out RuntimeTraceSnapshotEntry[] snapshotEntryArr))
            {
                return false;
            }

            // The card receives the resolved id, because TryReadSessionFiles_Func replaces a blank
            // _sessionId with the first session's id.
            RuntimeTraceSessionAnalysisData analysisData = BuildSessionAnalysisData_Func(statusView, manifestData, summaryData, eventEntryArr, snapshotEntryArr, _highlightLimit, _topEventLimit);
            RuntimeTraceSessionTimelineCardData timelineCard = BuildSessionTimelineCardData_Func(_sessionId, statusView, manifestData, summaryData, eventEntryArr, snapshotEntryArr);
            RuntimeTraceSessionStatusDisplayRowData statusDisplayRowData = BuildSessionStatusDisplayRow_Func(statusView);

            List<string> keyFindingList = new List<string>();
            if (analysisData != null && analysisData.keyFindingArr != null)
            {
                keyFindingList.AddRange(analysisData.keyFindingArr.Where(_item => !string.IsNullOrWhiteSpace(_item)));
            }

            if (timelineCard != null && timelineCard.keyFindingArr != null)
            {
                keyFindingList.AddRange(timelineCard.keyFindingArr.Where(_item => !string.IsNullOrWhiteSpace(_item)));
            }

            if (timelineCard != null && timelineCard.gapArr != null)
            {
                foreach (RuntimeTraceTimelineGapData gapData in timelineCard.gapArr)
                {
                    if (gapData == null || string.IsNullOrWhiteSpace(gapData.message))
                    {
                        continue;
                    }

                    keyFindingList.Add(gapData.message);
                }
            }

            _storyData = new RuntimeTraceSessionStoryData
            {
                statusRow = statusDisplayRowData,
                analysisData = analysisData,
                timelineCard = timelineCard,
                headline = timelineCard != null ? timelineCard.headline : string.Empty,
                narrativeLineArr = timelineCard != null && timelineCard.storyLineArr != null ? timelineCard.storyLineArr : Array.Empty<string>(),
                keyFindingArr = keyFindingList.Distinct(StringComparer.Ordinal).ToArray(),
            };
            return true;
        }

        /// <summary>
        /// Counts events by kind and by id, counts warnings, errors and assertions, and picks
        /// highlight events from the end of the file order. Event id counts are capped at max(1,
        /// _topEventLimit), while kind counts are not capped. Blank kinds and ids are grouped under
        /// a placeholder name.
        /// </summary>
        private static RuntimeTraceSessionAnalysisData BuildSessionAnalysisData_Func(RuntimeTraceSessionStatusView _statusView, RuntimeTraceManifestData _manifestData, RuntimeTraceSummaryData _summaryData, RuntimeTraceEventEntry[] _eventEntryArr, RuntimeTraceSnapshotEntry[] _snapshotEntryArr, int _highlightLimit, int _topEventLimit)
        {
            RuntimeTraceNamedCountData[] kindCountArr = _eventEntryArr
                .GroupBy(_item => string.IsNullOrWhiteSpace(_item.kind) ? "(비어 있음)" : _item.kind)
                .OrderByDescending(_group => _group.Count())
                .ThenBy(_group => _group.Key)
                .Select(_group => new RuntimeTraceNamedCountData { name = _group.Key, count = _group.Count() })
                .ToArray();

            RuntimeTraceNamedCountData[] eventIdCountArr = _eventEntryArr
                .GroupBy(_item => string.IsNullOrWhiteSpace(_item.eventId) ? "(비어 있음)" : _item.eventId)
                .OrderByDescending(_group => _group.Count())
                .ThenBy(_group => _group.Key)
                .Take(Math.Max(1, _topEventLimit))
                .Select(_group => new RuntimeTraceNamedCountData { name = _group.Key, count = _group.Count() })
                .ToArray();

            int warningCount = CountKind_Func(_eventEntryArr, RuntimeTraceLogKind.Warning);
            int errorCount = CountKind_Func(_eventEntryArr, RuntimeTraceLogKind.Error);
            int assertionCount = CountKind_Func(_eventEntryArr, RuntimeTraceLogKind.Assertion);
            // Latest means last in file order, not highest realtime.
            RuntimeTraceEventEntry latestEvent = _eventEntryArr.LastOrDefault();
            RuntimeTraceSnapshotEntry latestSnapshot = _snapshotEntryArr.LastOrDefault();

            // Highlights are the last max(1, limit) matching events. When none qualify, the last
            // min(max(1, limit), 5) events are shown. Example: a limit of 20, twelve events and no
            // highlights give the last five events.
            RuntimeTraceEventEntry[] highlightEventArr = _eventEntryArr.Where(IsHighlightEvent_Func).ToArray();
            highlightEventArr = TakeTail_Func(highlightEventArr, Math.Max(1, _highlightLimit));
            if (highlightEventArr.Length <= 0)
            {
                highlightEventArr = TakeTail_Func(_eventEntryArr, Math.Min(Math.Max(1, _highlightLimit), 5));
            }

            List<string> keyFindingList = new List<string>();
            string sessionState = GetSessionState_Func(_statusView, _manifestData, _summaryData);
            if (!string.IsNullOrWhiteSpace(sessionState))
            {
                keyFindingList.Add("세션 상태: " + sessionState);
            }

            if (_summaryData != null && !string.IsNullOrWhiteSpace(_summaryData.summaryMessage))
            {
                keyFindingList.Add("요약(summary): " + _summaryData.summaryMessage);
            }

            if (_eventEntryArr.Length == 0)
            {
                keyFindingList.Add("이벤트가 없음.");
            }

            if (_snapshotEntryArr.Length == 0)
            {
                keyFindingList.Add("스냅샷이 없음.");
            }

            if (assertionCount > 0)
            {
                keyFindingList.Add(string.Format("단정(assertion) 이벤트 수: {0}", assertionCount));
            }

            if (errorCount > 0)
            {
                keyFindingList.Add(string.Format("오류(error) 이벤트 수: {0}", errorCount));
            }

            if (warningCount > 0)
            {
                keyFindingList.Add(string.Format("경고(warning) 이벤트 수: {0}", warningCount));
            }

            if (eventIdCountArr.Length > 0)
            {
                keyFindingList.Add("상위 이벤트 식별자(eventId): " + string.Join(", ", eventIdCountArr.Take(3).Select(_item => string.Format("{0}={1}", _item.name, _item.count))));
            }

            return new RuntimeTraceSessionAnalysisData
            {
                statusView = _statusView,
                manifest = _manifestData,
                summary = _summaryData,
                kindCountArr = kindCountArr,
                eventIdCountArr = eventIdCountArr,
                warningCount = warningCount,
                errorCount = errorCount,
                assertionCount = assertionCount,
                latestEvent = latestEvent,
                latestSnapshot = latestSnapshot,
                highlightEventArr = highlightEventArr,
                keyFindingArr = keyFindingList.ToArray(),
            };
        }

        /// <summary>
        /// Converts a status view and fills its display fields: state label, KST start, end and
        /// last-touched times, and a duration. The duration ends at endedAtUtc, or at
        /// lastTouchedAtUtc while no end is recorded, and is 0 when either stamp fails to parse. A
        /// null view returns whatever Convert_Func produces, without these fields.
        /// </summary>
        private static RuntimeTraceSessionStatusDisplayRowData BuildSessionStatusDisplayRow_Func(RuntimeTraceSessionStatusView _statusView)
        {
            RuntimeTraceSessionStatusDisplayRowData displayRowData = RuntimeTraceSessionStatusDisplayRowData.Convert_Func(_statusView);
            if (_statusView == null)
            {
                return displayRowData;
            }

            displayRowData.stateDisplay = GetSessionStateDisplayText_Func(_statusView.state);
            displayRowData.startedAtKst = FormatUtcDisplayOrFallback_Func(_statusView.startedAtUtc);
            displayRowData.endedAtKst = FormatUtcDisplayOrFallback_Func(_statusView.endedAtUtc);
            displayRowData.lastTouchedAtKst = FormatUtcDisplayOrFallback_Func(_statusView.lastTouchedAtUtc);

            string endReferenceUtc = !string.IsNullOrWhiteSpace(_statusView.endedAtUtc) ? _statusView.endedAtUtc : _statusView.lastTouchedAtUtc;
            displayRowData.durationSeconds = GetDurationSeconds_Func(_statusView.startedAtUtc, endReferenceUtc);
            displayRowData.durationText = GetDurationText_Func(displayRowData.durationSeconds);
            return displayRowData;
        }

        /// <summary>
        /// Builds the timeline card. It fixes an origin realtime, resolves the duration, and adds
        /// fixed checkpoints for session start, first scene load, first snapshot and session end.
        /// It then appends the extended event rows and derives coverage, gaps, headline and story
        /// lines. Checkpoints are sorted by time at the end, so insertion order only matters when
        /// times tie.
        /// </summary>
        private static RuntimeTraceSessionTimelineCardData BuildSessionTimelineCardData_Func(string _sessionId, RuntimeTraceSessionStatusView _statusView, RuntimeTraceManifestData _manifestData, RuntimeTraceSummaryData _summaryData, RuntimeTraceEventEntry[] _eventEntryArr, RuntimeTraceSnapshotEntry[] _snapshotEntryArr)
        {
            string state = GetSessionState_Func(_statusView, _manifestData, _summaryData);
            // The origin is the smallest realtime across events and snapshots. Every relative time
            // on the card is measured from it.
            float originRealtime = GetTimelineOriginRealtime_Func(_eventEntryArr, _snapshotEntryArr);
            double durationSeconds = GetTimelineDurationSeconds_Func(_statusView, _summaryData, _eventEntryArr, _snapshotEntryArr, originRealtime);

            List<RuntimeTraceTimelineCheckpointData> checkpointList = new List<RuntimeTraceTimelineCheckpointData>();
            List<string> keyFindingList = new List<string>();
            List<string> extraStoryLineList = new List<string>();

            // Session start is pinned at relative time 0 and added first. OrderBy is stable, so it
            // stays ahead of any later row that also normalises to 0.
            checkpointList.Add(new RuntimeTraceTimelineCheckpointData
            {
                phaseId = "session_start",
                title = "세션 시작",
                status = "confirmed",
                confidence = "high",
                timeSinceSessionStart = 0.0f,
                createdAtUtc = _manifestData != null ? _manifestData.startedAtUtc : string.Empty,
                createdAtKst = FormatUtcDisplayOrFallback_Func(_manifestData != null ? _manifestData.startedAtUtc : string.Empty),
                sourceType = "manifest",
                sourceKey = "startedAtUtc",
                evidenceText = "manifest.startedAtUtc를 시작 기준으로 사용",
            });

            // The first SceneLoaded in file order supplies the scene checkpoint, the scene for the
            // headline and story, and the gap check. The extended rows skip the first SceneLoaded
            // in realtime order so it is not shown twice.
            RuntimeTraceEventEntry sceneLoadedEventEntry = _eventEntryArr.FirstOrDefault(_item => string.Equals(_item.eventId, "SceneLoaded", StringComparison.OrdinalIgnoreCase));
            RuntimeTraceSnapshotEntry firstSnapshotEntry;
            if (sceneLoadedEventEntry != null)
            {
                string sceneName = GetSceneNameFromEvent_Func(sceneLoadedEventEntry);
                checkpointList.Add(BuildEventCheckpoint_Func("scene_loaded", !string.IsNullOrWhiteSpace(sceneName) ? "씬 로드: " + sceneName : "씬 로드", sceneLoadedEventEntry, originRealtime, "high", GetEventEvidenceText_Func(sceneLoadedEventEntry)));
                keyFindingList.Add(!string.IsNullOrWhiteSpace(sceneName) ? "대표 씬: " + sceneName : "씬 로드 이벤트가 관측됨.");
            }

            // Null snapshot entries are skipped. The first snapshot supplies both a checkpoint and
            // a story line giving its relative time.
            firstSnapshotEntry = _snapshotEntryArr.FirstOrDefault(_item => _item != null);
            if (firstSnapshotEntry != null)
            {
                checkpointList.Add(BuildSnapshotCheckpoint_Func("first_snapshot", "첫 상태 스냅샷", firstSnapshotEntry, originRealtime, "medium", BuildSnapshotEvidenceText_Func(firstSnapshotEntry)));
                extraStoryLineList.Add(FormatRelativeTimeText_Func(NormalizeRealtime_Func(firstSnapshotEntry.realtimeSinceStartup, originRealtime)) + "에 첫 상태 스냅샷이 기록되었다.");
            }

            // 신입 방어: SessionEnded가 아직 디스크에 flush되지 않았거나 summary.endedAtUtc만 있는 경우를 위해 임시 마커를 체크포인트에 태운다.
            RuntimeTraceEventEntry sessionEndedEventEntry = _eventEntryArr.LastOrDefault(_item => string.Equals(_item.eventId, "SessionEnded", StringComparison.OrdinalIgnoreCase));
            // Without the event, the end is placed at the resolved duration, its confidence drops
            // to medium, and the summary is recorded as its source.
            if (sessionEndedEventEntry != null || !string.IsNullOrWhiteSpace(_summaryData != null ? _summaryData.endedAtUtc : string.Empty))
            {
                float sessionEndCheckpointRelative = sessionEndedEventEntry != null
                    ? NormalizeRealtime_Func(sessionEndedEventEntry.realtimeSinceStartup, originRealtime)
                    : (float)Math.Max(0.0, durationSeconds);
                checkpointList.Add(new RuntimeTraceTimelineCheckpointData
                {
                    phaseId = "session_end",
                    title = "세션 종료",
                    status = "confirmed",
                    confidence = sessionEndedEventEntry != null ? "high" : "medium",
                    timeSinceSessionStart = sessionEndCheckpointRelative,
                    createdAtUtc = _summaryData != null ? _summaryData.endedAtUtc : (sessionEndedEventEntry != null ? sessionEndedEventEntry.createdAtUtc : string.Empty),
                    createdAtKst = FormatUtcDisplayOrFallback_Func(_summaryData != null ? _summaryData.endedAtUtc : (sessionEndedEventEntry != null ? sessionEndedEventEntry.createdAtUtc : string.Empty)),
                    sourceType = sessionEndedEventEntry != null ? "event" : "summary",
                    sourceKey = sessionEndedEventEntry != null ? sessionEndedEventEntry.eventId : "endedAtUtc",
                    evidenceText = _summaryData != null && !string.IsNullOrWhiteSpace(_summaryData.summaryMessage)
                        ? _summaryData.summaryMessage
                        : (sessionEndedEventEntry != null ? sessionEndedEventEntry.message : "세션 종료 시각 확인"),
                });
            }

            // Extended rows are added after the fixed checkpoints, and their findings go into the
            // same key finding list.
            AppendExtendedSessionTimelineCheckpoints_Func(checkpointList, _eventEntryArr, originRealtime, keyFindingList);

            RuntimeTraceTimelineWindowData[] windowArr = BuildTimelineWindowArr_Func();
            RuntimeTraceTimelineCoverageData coverageData = BuildCoverageData_Func(_eventEntryArr, _snapshotEntryArr, durationSeconds, originRealtime);
            // Gaps depend on the coverage silent tail and on which fixed checkpoints were found.
            // Their messages are copied into the key findings below.
            RuntimeTraceTimelineGapData[] gapArr = BuildTimelineGapArr_Func(_eventEntryArr, _snapshotEntryArr, coverageData, sceneLoadedEventEntry, firstSnapshotEntry, sessionEndedEventEntry, _summaryData);

            string summaryMessage = _summaryData != null ? _summaryData.summaryMessage : string.Empty;
            if (!string.IsNullOrWhiteSpace(summaryMessage))
            {
                extraStoryLineList.Add("세션 마감 사유: " + ConvertSummaryMessageToDisplay_Func(summaryMessage));
            }

            foreach (RuntimeTraceTimelineGapData gapEntryData in gapArr)
            {
                if (gapEntryData == null || string.IsNullOrWhiteSpace(gapEntryData.message))
                {
                    continue;
                }

                keyFindingList.Add(gapEntryData.message);
            }

            string headline = BuildHeadline_Func(_statusView, _manifestData, _summaryData, sceneLoadedEventEntry, firstSnapshotEntry, durationSeconds);
            string[] storyLineArr = BuildStoryLineArr_Func(headline, _summaryData, sceneLoadedEventEntry, firstSnapshotEntry, windowArr, gapArr, durationSeconds, extraStoryLineList);

            // Start and end stamps prefer the status view even when its end is blank. The manifest
            // and summary are used only when there is no status view.
            return new RuntimeTraceSessionTimelineCardData
            {
                sessionId = _sessionId,
                state = state,
                stateDisplay = GetSessionStateDisplayText_Func(state),
                headline = headline,
                summaryMessage = ConvertSummaryMessageToDisplay_Func(summaryMessage),
                startedAtUtc = _statusView != null ? _statusView.startedAtUtc : (_manifestData != null ? _manifestData.startedAtUtc : string.Empty),
                startedAtKst = FormatUtcDisplayOrFallback_Func(_statusView != null ? _statusView.startedAtUtc : (_manifestData != null ? _manifestData.startedAtUtc : string.Empty)),
                endedAtUtc = _statusView != null ? _statusView.endedAtUtc : (_summaryData != null ? _summaryData.endedAtUtc : string.Empty),
                endedAtKst = FormatUtcDisplayOrFallback_Func(_statusView != null ? _statusView.endedAtUtc : (_summaryData != null ? _summaryData.endedAtUtc : string.Empty)),
                durationSeconds = durationSeconds,
                durationText = GetDurationText_Func(durationSeconds),
                currentSceneName = GetCurrentSceneName_Func(_statusView, _manifestData, sceneLoadedEventEntry),
                coverage = coverageData,
                checkpointArr = checkpointList.OrderBy(_item => _item.timeSinceSessionStart).ToArray(),
                windowArr = windowArr,
                gapArr = gapArr,
                storyLineArr = storyLineArr,
                keyFindingArr = keyFindingList.Distinct(StringComparer.Ordinal).ToArray(),
            };
        }

        /// <summary>
        /// Event checkpoints are marked confirmed and keep the event id as sourceKey, which
        /// GetTimelineCategory_Func later inspects.
        /// </summary>
        private static RuntimeTraceTimelineCheckpointData BuildEventCheckpoint_Func(string _phaseId, string _title, RuntimeTraceEventEntry _eventEntry, float _originRealtime, string _confidence, string _evidenceText)
        {
            return new RuntimeTraceTimelineCheckpointData
            {
                phaseId = _phaseId,
                title = _title,
                status = "confirmed",
                confidence = _confidence,
                timeSinceSessionStart = NormalizeRealtime_Func(_eventEntry.realtimeSinceStartup, _originRealtime),
                createdAtUtc = _eventEntry.createdAtUtc,
                createdAtKst = FormatUtcDisplayOrFallback_Func(_eventEntry.createdAtUtc),
                sourceType = "event",
                sourceKey = _eventEntry.eventId,
                evidenceText = _evidenceText,
            };
        }

        /// <summary>
        /// Snapshot checkpoints are marked inferred and use the snapshot reason as sourceKey. Their
        /// sourceType of snapshot decides their category unless an earlier keyword test matches.
        /// </summary>
        private static RuntimeTraceTimelineCheckpointData BuildSnapshotCheckpoint_Func(string _phaseId, string _title, RuntimeTraceSnapshotEntry _snapshotEntry, float _originRealtime, string _confidence, string _evidenceText)
        {
            return new RuntimeTraceTimelineCheckpointData
            {
                phaseId = _phaseId,
                title = _title,
                status = "inferred",
                confidence = _confidence,
                timeSinceSessionStart = NormalizeRealtime_Func(_snapshotEntry.realtimeSinceStartup, _originRealtime),
                createdAtUtc = _snapshotEntry.createdAtUtc,
                createdAtKst = FormatUtcDisplayOrFallback_Func(_snapshotEntry.createdAtUtc),
                sourceType = "snapshot",
                sourceKey = _snapshotEntry.reason,
                evidenceText = _evidenceText,
            };
        }

        private static RuntimeTraceTimelineWindowData[] BuildTimelineWindowArr_Func()
        {
            return Array.Empty<RuntimeTraceTimelineWindowData>();
        }

        /// <summary>
        /// Describes how much evidence the session holds. It collects up to 20 distinct event ids
        /// and up to 30 distinct snapshot field keys, both sorted, and notes whether any snapshot
        /// key looks project-scoped. It also records the average snapshot interval, the last
        /// observed relative time and the silent tail, which is the duration minus the last
        /// observation when the duration is positive. Example: a duration of 42 s with the last
        /// observation at 30.5 s gives 11.5 s, which passes the 5-second hint threshold.
        /// </summary>
        private static RuntimeTraceTimelineCoverageData BuildCoverageData_Func(RuntimeTraceEventEntry[] _eventEntryArr, RuntimeTraceSnapshotEntry[] _snapshotEntryArr, double _durationSeconds, float _originRealtime)
        {
            string[] availableEventIdArr = _eventEntryArr
                .Select(_item => _item != null ? _item.eventId : string.Empty)
                .Where(_item => !string.IsNullOrWhiteSpace(_item))
                .Distinct(StringComparer.Ordinal)
                .OrderBy(_item => _item)
                .Take(20)
                .ToArray();

            string[] availableSnapshotFieldKeyArr = _snapshotEntryArr
                .SelectMany(_item => _item != null && _item.fieldArr != null ? _item.fieldArr : Array.Empty<RuntimeTraceFieldData>())
                .Where(_item => _item != null && !string.IsNullOrWhiteSpace(_item.key))
                .Select(_item => _item.key)
                .Distinct(StringComparer.Ordinal)
                .OrderBy(_item => _item)
                .Take(30)
                .ToArray();

            // Only the first 30 sorted keys are tested, so a project key that sorts after them
            // does not count.
            bool hasProjectScopedFields = availableSnapshotFieldKeyArr.Any(IsProjectScopedFieldKey_Func);
            float snapshotIntervalSeconds = EstimateSnapshotIntervalSeconds_Func(_snapshotEntryArr);
            float lastObservedRealtime = GetLastObservedRelativeTime_Func(_eventEntryArr, _snapshotEntryArr, _originRealtime);
            double silentTailSeconds = _durationSeconds > 0.0 ? Math.Max(0.0, _durationSeconds - lastObservedRealtime) : 0.0;

            string coverageKind = GetCoverageKind_Func(_eventEntryArr, _snapshotEntryArr);
            List<string> hintList = new List<string>();
            if (_eventEntryArr.Length == 0)
            {
                hintList.Add("이벤트 로그가 없어 세션 흐름 근거가 약함.");
            }

            if (_snapshotEntryArr.Length == 0)
            {
                hintList.Add("스냅샷이 없어 상태 추론 정확도가 낮음.");
            }

            if (!hasProjectScopedFields)
            {
                hintList.Add("프로젝트 전용 필드가 아직 없으므로, 세부 단계(phase) 해석은 프로젝트 문서를 함께 봐야 함.");
            }

            if (silentTailSeconds >= 5.0)
            {
                hintList.Add("마지막 관측 이후 약 " + GetDurationText_Func(silentTailSeconds) + " 동안 조용한 꼬리 구간이 있음.");
            }

            return new RuntimeTraceTimelineCoverageData
            {
                coverageKind = coverageKind,
                hasProjectScopedFields = hasProjectScopedFields,
                availableEventIdArr = availableEventIdArr,
                availableSnapshotFieldKeyArr = availableSnapshotFieldKeyArr,
                snapshotIntervalSeconds = snapshotIntervalSeconds,
                lastObservedRealtime = lastObservedRealtime,
                silentTailSeconds = silentTailSeconds,
                hintArr = hintList.ToArray(),
            };
        }

        /// <summary>
        /// Lists missing-evidence conditions as coded gaps with severities: no events or no
        /// snapshots (high), no SceneLoaded or no first snapshot (medium), a summary end without a
        /// SessionEnded event (low), and a silent tail of 5 s or more (medium). Only high-severity
        /// gaps reach the story lines as warnings, while every non-blank message becomes a key
        /// finding.
        /// </summary>
        private static RuntimeTraceTimelineGapData[] BuildTimelineGapArr_Func(RuntimeTraceEventEntry[] _eventEntryArr, RuntimeTraceSnapshotEntry[] _snapshotEntryArr, RuntimeTraceTimelineCoverageData _coverageData, RuntimeTraceEventEntry _sceneLoadedEventEntry, RuntimeTraceSnapshotEntry _firstSnapshotEntry, RuntimeTraceEventEntry _sessionEndedEventEntry, RuntimeTraceSummaryData _summaryData)
        {
            List<RuntimeTraceTimelineGapData> gapList = new List<RuntimeTraceTimelineGapData>();

            if (_eventEntryArr.Length == 0)
            {
                gapList.Add(new RuntimeTraceTimelineGapData
                {
                    code = "no_events",
                    severity = "high",
                    message = "이벤트가 없어 세션 흐름을 이벤트 기준으로 재구성하기 어려움.",
                });
            }

            if (_snapshotEntryArr.Length == 0)
            {
                gapList.Add(new RuntimeTraceTimelineGapData
                {
                    code = "no_snapshots",
                    severity = "high",
                    message = "스냅샷이 없어 상태 변화와 단계(phase) 추론 정확도가 낮음.",
                });
            }

            if (_sceneLoadedEventEntry == null)
            {
                gapList.Add(new RuntimeTraceTimelineGapData
                {
                    code = "scene_unknown",
                    severity = "medium",
                    message = "SceneLoaded 이벤트가 없어 대표 씬 추론이 불완전함.",
                });
            }

            if (_firstSnapshotEntry == null)
            {
                gapList.Add(new RuntimeTraceTimelineGapData
                {
                    code = "first_snapshot_missing",
                    severity = "medium",
                    message = "첫 상태 스냅샷이 없어 초기 상태 흐름 추론이 제한됨.",
                });
            }

            if (_sessionEndedEventEntry == null && _summaryData != null && !string.IsNullOrWhiteSpace(_summaryData.endedAtUtc))
            {
                gapList.Add(new RuntimeTraceTimelineGapData
                {
                    code = "session_end_event_missing",
                    severity = "low",
                    message = "summary는 있으나 SessionEnded 이벤트는 보이지 않음.",
                });
            }

            if (_coverageData != null && _coverageData.silentTailSeconds >= 5.0)
            {
                gapList.Add(new RuntimeTraceTimelineGapData
                {
                    code = "silent_tail",
                    severity = "medium",
                    message = "마지막 관측 뒤 약 " + GetDurationText_Func(_coverageData.silentTailSeconds) + " 동안 추가 근거가 없음.",
                });
            }

            return gapList.ToArray();
        }

        /// <summary>
        /// Builds one sentence from the state label, the scene, the duration and the kinds of
        /// evidence present. The manifest is passed as null to GetSessionState_Func here, so the
        /// state comes only from the summary or the status view. A zero duration or a missing scene
        /// is replaced with fixed wording, and a generic phrase stands in when no evidence kind is
        /// present.
        /// </summary>
        private static string BuildHeadline_Func(RuntimeTraceSessionStatusView _statusView, RuntimeTraceManifestData _manifestData, RuntimeTraceSummaryData _summaryData, RuntimeTraceEventEntry _sceneLoadedEventEntry, RuntimeTraceSnapshotEntry _firstSnapshotEntry, double _durationSeconds)
        {
            string stateDisplay = GetSessionStateDisplayText_Func(GetSessionState_Func(_statusView, null, _summaryData));
            string sceneName = GetCurrentSceneName_Func(_statusView, _manifestData, _sceneLoadedEventEntry);

            List<string> titleList = new List<string>();
            if (_sceneLoadedEventEntry != null)
            {
                titleList.Add("씬 전환");
            }

            if (_firstSnapshotEntry != null)
            {
                titleList.Add("상태 스냅샷");
            }

            if (_summaryData != null && !string.IsNullOrWhiteSpace(_summaryData.endedAtUtc))
            {
                titleList.Add("세션 마감 근거");
            }

            string baseText = titleList.Count > 0 ? string.Join(" / ", titleList) : "기본 세션 흐름 근거";
            string durationText = _durationSeconds > 0.0 ? GetDurationText_Func(_durationSeconds) : "지속 시간 미상";
            string sceneText = !string.IsNullOrWhiteSpace(sceneName) ? sceneName + " 씬 기준" : "대표 씬 미상";
            return "이 세션은 " + stateDisplay + " 상태이며 " + sceneText + ", " + durationText + " 동안 " + baseText + " 근거를 남겼다.";
        }

        /// <summary>
        /// Orders the narrative lines as headline, first scene, total length, summary, extra lines
        /// from the card builder, then high-severity gap warnings. Duplicates are removed, keeping
        /// the first. The summary message appears both here and among the extra lines, but each
        /// copy has a different prefix, so both survive Distinct.
        /// </summary>
        private static string[] BuildStoryLineArr_Func(string _headline, RuntimeTraceSummaryData _summaryData, RuntimeTraceEventEntry _sceneLoadedEventEntry, RuntimeTraceSnapshotEntry _firstSnapshotEntry, RuntimeTraceTimelineWindowData[] _windowArr, RuntimeTraceTimelineGapData[] _gapArr, double _durationSeconds, List<string> _extraLineList)
        {
            List<string> storyLineList = new List<string>();

            if (!string.IsNullOrWhiteSpace(_headline))
            {
                storyLineList.Add(_headline);
            }

            if (_sceneLoadedEventEntry != null)
            {
                string sceneName = GetSceneNameFromEvent_Func(_sceneLoadedEventEntry);
                if (!string.IsNullOrWhiteSpace(sceneName))
                {
                    storyLineList.Add("시작부 대표 씬은 " + sceneName + "으로 확인되었다.");
                }
            }

            if (_durationSeconds > 0.0)
            {
                storyLineList.Add("총 기록 길이는 " + GetDurationText_Func(_durationSeconds) + "이다.");
            }

            if (_summaryData != null && !string.IsNullOrWhiteSpace(_summaryData.summaryMessage))
            {
                storyLineList.Add("요약(summary): " + ConvertSummaryMessageToDisplay_Func(_summaryData.summaryMessage));
            }

            if (_extraLineList != null)
            {
                storyLineList.AddRange(_extraLineList.Where(_item => !string.IsNullOrWhiteSpace(_item)));
            }

            if (_gapArr != null)
            {
                foreach (RuntimeTraceTimelineGapData gapArrData in _gapArr.Where(_item => _item != null && string.Equals(_item.severity, "high", StringComparison.OrdinalIgnoreCase)))
                {
                    storyLineList.Add("주의: " + gapArrData.message);
                }
            }

            return storyLineList.Distinct(StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// State priority: a non-blank summary state, then a non-blank manifest state, then the
        /// status view's state as it is, or empty when there is no view.
        /// </summary>
        private static string GetSessionState_Func(RuntimeTraceSessionStatusView _statusView, RuntimeTraceManifestData _manifestData, RuntimeTraceSummaryData _summaryData)
        {
            if (_summaryData != null && !string.IsNullOrWhiteSpace(_summaryData.state))
            {
                return _summaryData.state;
            }

            if (_manifestData != null && !string.IsNullOrWhiteSpace(_manifestData.state))
            {
                return _manifestData.state;
            }

            if (_statusView == null)
            {
                return string.Empty;
            }

            return _statusView.state;
        }

        /// <summary>
        /// Scene priority: the manifest's activeSceneName, then the scene name of the given
        /// SceneLoaded event, otherwise empty.
        /// </summary>
        private static string GetCurrentSceneName_Func(RuntimeTraceSessionStatusView _statusView, RuntimeTraceManifestData _manifestData, RuntimeTraceEventEntry _sceneLoadedEventEntry)
        {
            string sceneName = _manifestData != null ? _manifestData.activeSceneName : string.Empty;
            if (!string.IsNullOrWhiteSpace(sceneName))
            {
                return sceneName;
            }

            sceneName = GetSceneNameFromEvent_Func(_sceneLoadedEventEntry);
            if (!string.IsNullOrWhiteSpace(sceneName))
            {
                return sceneName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Prefers the sceneName field. A field that is present but empty returns empty without
        /// falling back to the entry's own sceneName, because TryGetFieldValue_Func reports it as
        /// found.
        /// </summary>
        private static string GetSceneNameFromEvent_Func(RuntimeTraceEventEntry _eventEntry)
        {
            if (_eventEntry == null)
            {
                return string.Empty;
            }

            if (TryGetFieldValue_Func(_eventEntry.fieldArr, "sceneName", out string fieldValue))
            {
                return fieldValue;
            }

            return _eventEntry.sceneName ?? string.Empty;
        }

        /// <summary>
        /// Evidence text: the event's display label plus, when known, its scene name.
        /// </summary>
        private static string GetEventEvidenceText_Func(RuntimeTraceEventEntry _eventEntry)
        {
            if (_eventEntry == null)
            {
                return string.Empty;
            }

            string sceneName = GetSceneNameFromEvent_Func(_eventEntry);
            if (string.IsNullOrWhiteSpace(sceneName))
            {
                return GetEventDisplayText_Func(_eventEntry.eventId) + " 이벤트";
            }

            return GetEventDisplayText_Func(_eventEntry.eventId) + " 이벤트, 씬 이름(sceneName)=" + sceneName;
        }

        /// <summary>
        /// Snapshot evidence: the reason and the first three fields with non-blank keys, in stored
        /// order. When neither exists, a default phrase is returned.
        /// </summary>
        private static string BuildSnapshotEvidenceText_Func(RuntimeTraceSnapshotEntry _snapshotEntry)
        {
            if (_snapshotEntry == null)
            {
                return string.Empty;
            }

            List<string> segmentList = new List<string>();
            if (!string.IsNullOrWhiteSpace(_snapshotEntry.reason))
            {
                segmentList.Add("사유(reason)=" + _snapshotEntry.reason);
            }

            if (_snapshotEntry.fieldArr != null)
            {
                foreach (RuntimeTraceFieldData fieldData in _snapshotEntry.fieldArr.Where(_item => _item != null && !string.IsNullOrWhiteSpace(_item.key)).Take(3))
                {
                    segmentList.Add(fieldData.key + "=" + fieldData.value);
                }
            }

            if (segmentList.Count <= 0)
            {
                return "초기 상태 스냅샷";
            }
            return string.Join(", ", segmentList);
        }

        private static RuntimeTraceSnapshotEntry FindFirstSnapshot_Func(RuntimeTraceSnapshotEntry[] _snapshotEntryArr, Func<RuntimeTraceSnapshotEntry, bool> _predicate)
        {
            if (_snapshotEntryArr == null || _predicate == null)
            {
                return null;
            }

            foreach (RuntimeTraceSnapshotEntry entry in _snapshotEntryArr)
            {
                if (entry == null)
                {
                    continue;
                }

                if (_predicate(entry))
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the first field whose key is ordinally equal to _key. A found null value is
        /// reported as empty, and a missing field returns false with empty output.
        /// </summary>
        private static bool TryGetFieldValue_Func(RuntimeTraceFieldData[] _fieldDataArr, string _key, out string _value)
        {
            _value = string.Empty;
            if (_fieldDataArr == null || string.IsNullOrWhiteSpace(_key))
            {
                return false;
            }

            foreach (RuntimeTraceFieldData fieldData in _fieldDataArr)
            {
                if (fieldData == null || !string.Equals(fieldData.key, _key, StringComparison.Ordinal))
                {
                    continue;
                }

                _value = fieldData.value ?? string.Empty;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A key is project-scoped when it has a dot that is neither its first nor its last
        /// character, and the part before the first dot is neither System nor RuntimeTrace,
        /// ignoring case. Example: "Game.wave" counts, while "System.fps", ".x", "x." and "wave" do
        /// not.
        /// </summary>
        private static bool IsProjectScopedFieldKey_Func(string _fieldKey)
        {
            if (string.IsNullOrWhiteSpace(_fieldKey))
            {
                return false;
            }

            int dotIndex = _fieldKey.IndexOf('.');
            if (dotIndex <= 0 || dotIndex >= _fieldKey.Length - 1)
            {
                return false;
            }

            string prefix = _fieldKey.Substring(0, dotIndex);
            return !string.Equals(prefix, "System", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(prefix, "RuntimeTrace", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Classifies the evidence as mixed, events only, snapshots only or empty. The result is
        /// stored as the coverage kind.
        /// </summary>
        private static string GetCoverageKind_Func(RuntimeTraceEventEntry[] _eventEntryArr, RuntimeTraceSnapshotEntry[] _snapshotEntryArr)
        {
            bool hasEventArr = _eventEntryArr != null && _eventEntryArr.Length > 0;
            bool hasSnapshotArr = _snapshotEntryArr != null && _snapshotEntryArr.Length > 0;

            if (hasEventArr && hasSnapshotArr)
            {
                return "mixed";
            }

            if (hasEventArr)
            {
                return "event_only";
            }

            if (hasSnapshotArr)
            {
                return "snapshot_only";
            }

            return "empty";
        }

        private static bool TryGetBoolFieldValue_Func(RuntimeTraceSnapshotEntry _snapshotEntry, string _key, out bool _value)
        {
            _value = false;
            if (_snapshotEntry == null || !TryGetFieldValue_Func(_snapshotEntry.fieldArr, _key, out string rawValue))
            {
                return false;
            }

            if (bool.TryParse(rawValue, out _value))
            {
                return true;
            }

            if (int.TryParse(rawValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int intValue))
            {
                _value = intValue != 0;
                return true;
            }

            return false;
        }

        private static bool TryGetIntFieldValue_Func(RuntimeTraceSnapshotEntry _snapshotEntry, string _key, out int _value)
        {
            _value = 0;
            if (_snapshotEntry == null || !TryGetFieldValue_Func(_snapshotEntry.fieldArr, _key, out string rawValue))
            {
                return false;
            }

            return int.TryParse(rawValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out _value);
        }

        /// <summary>
        /// Smallest realtime over non-null events and snapshots, or 0 when there are none. Example:
        /// events at 12.5 and 13.0 and a snapshot at 12.0 give an origin of 12.0.
        /// </summary>
        private static float GetTimelineOriginRealtime_Func(RuntimeTraceEventEntry[] _eventEntryArr, RuntimeTraceSnapshotEntry[] _snapshotEntryArr)
        {
            float originRealtime = float.MaxValue;
            bool found = false;

            foreach (RuntimeTraceEventEntry eventEntry in _eventEntryArr)
            {
                if (eventEntry == null)
                {
                    continue;
                }

                originRealtime = Mathf.Min(originRealtime, eventEntry.realtimeSinceStartup);
                found = true;
            }

            foreach (RuntimeTraceSnapshotEntry snapshotEntry in _snapshotEntryArr)
            {
                if (snapshotEntry == null)
                {
                    continue;
                }

                originRealtime = Mathf.Min(originRealtime, snapshotEntry.realtimeSinceStartup);
                found = true;
            }

            if (!found)
            {
                return 0.0f;
            }

            return originRealtime;
        }

        /// <summary>
        /// Relative seconds from the origin, clamped at 0 so an entry earlier than the origin never
        /// gives a negative time.
        /// </summary>
        private static float NormalizeRealtime_Func(float _realtimeSinceStartup, float _originRealtime)
        {
            return Mathf.Max(0.0f, _realtimeSinceStartup - _originRealtime);
        }

        /// <summary>
        /// Largest relative time among all non-null entries, or 0 when there are none. It also
        /// serves as the last-resort duration.
        /// </summary>
        private static float GetLastObservedRelativeTime_Func(RuntimeTraceEventEntry[] _eventEntryArr, RuntimeTraceSnapshotEntry[] _snapshotEntryArr, float _originRealtime)
        {
            float lastObserved = 0.0f;

            foreach (RuntimeTraceEventEntry eventEntry in _eventEntryArr)
            {
                if (eventEntry == null)
                {
                    continue;
                }

                lastObserved = Mathf.Max(lastObserved, NormalizeRealtime_Func(eventEntry.realtimeSinceStartup, _originRealtime));
            }

            foreach (RuntimeTraceSnapshotEntry snapshotEntry in _snapshotEntryArr)
            {
                if (snapshotEntry == null)
                {
                    continue;
                }

                lastObserved = Mathf.Max(lastObserved, NormalizeRealtime_Func(snapshotEntry.realtimeSinceStartup, _originRealtime));
            }

            return lastObserved;
        }

        /// <summary>
        /// Average of the positive gaps between consecutive snapshots in stored order. Pairs with a
        /// null entry or a non-increasing time are skipped. Example: times 10, 12, 12 and 15 give
        /// gaps of 2 and 3 (the zero gap is dropped), so 2.5. Fewer than two snapshots, or no
        /// positive gap, give 0.
        /// </summary>
        private static float EstimateSnapshotIntervalSeconds_Func(RuntimeTraceSnapshotEntry[] _snapshotEntryArr)
        {
            if (_snapshotEntryArr == null || _snapshotEntryArr.Length < 2)
            {
                return 0.0f;
            }

            List<float> intervalList = new List<float>();
            for (int snapshotIndex = 1; snapshotIndex < _snapshotEntryArr.Length; snapshotIndex++)
            {
                RuntimeTraceSnapshotEntry previousEntry = _snapshotEntryArr[snapshotIndex - 1];
                RuntimeTraceSnapshotEntry currentEntry = _snapshotEntryArr[snapshotIndex];
                if (previousEntry == null || currentEntry == null)
                {
                    continue;
                }

                float interval = Mathf.Max(0.0f, currentEntry.realtimeSinceStartup - previousEntry.realtimeSinceStartup);
                if (interval <= 0.0f)
                {
                    continue;
                }

                intervalList.Add(interval);
            }

            if (intervalList.Count == 0)
            {
                return 0.0f;
            }

            return (float)intervalList.Average();
        }

        /// <summary>
        /// Duration priority: a positive summary duration, then UTC start to end (or to last
        /// touched) from the status view, then the last observed relative time.
        /// </summary>
        private static double GetTimelineDurationSeconds_Func(RuntimeTraceSessionStatusView _statusView, RuntimeTraceSummaryData _summaryData, RuntimeTraceEventEntry[] _eventEntryArr, RuntimeTraceSnapshotEntry[] _snapshotEntryArr, float _originRealtime)
        {
            if (_summaryData != null && _summaryData.durationSeconds > 0.0)
            {
                return _summaryData.durationSeconds;
            }

            string startedAtUtc = _statusView != null ? _statusView.startedAtUtc : string.Empty;
            string endedAtUtc = _statusView != null && !string.IsNullOrWhiteSpace(_statusView.endedAtUtc) ? _statusView.endedAtUtc : (_statusView != null ? _statusView.lastTouchedAtUtc : string.Empty);
            double utcDuration = GetDurationSeconds_Func(startedAtUtc, endedAtUtc);
            if (utcDuration > 0.0)
            {
                return utcDuration;
            }

            return GetLastObservedRelativeTime_Func(_eventEntryArr, _snapshotEntryArr, _originRealtime);
        }

        /// <summary>
        /// Seconds between two UTC stamps. Returns 0 when either stamp fails to parse or the end
        /// comes before the start.
        /// </summary>
        private static double GetDurationSeconds_Func(string _startedAtUtc, string _endedAtUtc)
        {
            if (!DateTimeOffset.TryParse(_startedAtUtc, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTimeOffset startedAt))
            {
                return 0.0;
            }

            if (!DateTimeOffset.TryParse(_endedAtUtc, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTimeOffset endedAt))
            {
                return 0.0;
            }

            return Math.Max(0.0, (endedAt - startedAt).TotalSeconds);
        }

        /// <summary>
        /// Formats seconds as hours, minutes and seconds, as minutes and seconds, or as seconds
        /// with one decimal. Example: 3725 s gives 1 hour 2 minutes 5 seconds, 125.4 s gives 2
        /// minutes 5 seconds, and 7.24 s gives 7.2 seconds. Zero or less gives 0 seconds.
        /// </summary>
        private static string GetDurationText_Func(double _durationSeconds)
        {
            if (_durationSeconds <= 0.0)
            {
                return "0초";
            }

            TimeSpan duration = TimeSpan.FromSeconds(_durationSeconds);
            if (duration.TotalHours >= 1.0)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}시간 {1}분 {2}초", (int)duration.TotalHours, duration.Minutes, duration.Seconds);
            }

            if (duration.TotalMinutes >= 1.0)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}분 {1}초", (int)duration.TotalMinutes, duration.Seconds);
            }

            return string.Format(CultureInfo.InvariantCulture, "{0:0.#}초", _durationSeconds);
        }

        private static string FormatRelativeTimeText_Func(float _relativeSeconds)
        {
            return GetDurationText_Func(Math.Max(0.0f, _relativeSeconds));
        }

        /// <summary>
        /// KST text when the stamp formats, otherwise the raw stamp, or empty for null.
        /// </summary>
        private static string FormatUtcDisplayOrFallback_Func(string _utcText)
        {
            return TryFormatUtcToKstDisplay_Func(_utcText, out string formattedText) ? formattedText : _utcText ?? string.Empty;
        }

        /// <summary>
        /// Maps the fixed English summary messages to Korean sentences. Any other text passes
        /// through unchanged.
        /// </summary>
        private static string ConvertSummaryMessageToDisplay_Func(string _summaryMessage)
        {
            if (string.IsNullOrWhiteSpace(_summaryMessage))
            {
                return string.Empty;
            }

            switch (_summaryMessage.Trim())
            {
                case "Application quitting.":
                    return "애플리케이션 종료로 세션이 마감됨.";
                case "Runtime trace driver destroyed.":
                    return "런타임추적 드라이버가 파괴되어 세션이 마감됨.";
                case "Runtime trace session ended.":
                    return "런타임추적 세션이 정상적으로 종료됨.";
                case "Runtime trace session is running.":
                    return "런타임추적 세션이 현재 실행 중임.";
                case "Runtime trace disabled while session was active.":
                    return "세션이 진행 중이던 동안 런타임추적이 비활성화됨.";
                default:
                    return _summaryMessage;
            }
        }

        /// <summary>
        /// Tries the Windows zone id, then the IANA id, then builds a fixed UTC+9 custom zone, so
        /// conversion works whichever id the platform recognises.
        /// </summary>
        private static TimeZoneInfo GetKstTimeZone_Func()
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById("Korea Standard Time");
            }
            catch (Exception)
            {
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById("Asia/Seoul");
                }
                catch (Exception)
                {
                    return TimeZoneInfo.CreateCustomTimeZone("KST_Fallback", TimeSpan.FromHours(9), "한국 표준시(KST)", "한국 표준시(KST)");
                }
            }
        }

        /// <summary>
        /// The ko-KR culture supplies weekday names. The invariant culture is used if ko-KR cannot
        /// be loaded.
        /// </summary>
        private static CultureInfo GetKoreanCulture_Func()
        {
            try
            {
                return CultureInfo.GetCultureInfo("ko-KR");
            }
            catch (Exception)
            {
                return CultureInfo.InvariantCulture;
            }
        }

        /// <summary>
        /// Resolves the scope id and finds its markers. A blank _scopeId is replaced, through ref,
        /// with the scopeId of the last start or end marker in the array that has one. The start is
        /// the last matching start marker, because the forward loop keeps overwriting it, and the
        /// end is the last matching end marker. Succeeds when either marker was found.
        /// </summary>
        private static bool TryFindScopedDetailMarkerPair_Func(RuntimeTraceEventEntry[] _eventEntryArr, ref string _scopeId, out RuntimeTraceEventEntry _startEventEntry, out RuntimeTraceEventEntry _endEventEntry)
        {
            _startEventEntry = null;
            _endEventEntry = null;
            if (_eventEntryArr == null || _eventEntryArr.Length == 0)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(_scopeId))
            {
                for (int eventIndex = _eventEntryArr.Length - 1; eventIndex >= 0; eventIndex--)
                {
                    RuntimeTraceEventEntry eventEntry = _eventEntryArr[eventIndex];
                    if (!IsScopedDetailMarker_Func(eventEntry, EventIdDetailScopeEnded) && !IsScopedDetailMarker_Func(eventEntry, EventIdDetailScopeStarted))
                    {
                        continue;
                    }

                    if (TryGetFieldValue(eventEntry, "scopeId", out string foundScopeId) && !string.IsNullOrWhiteSpace(foundScopeId))
                    {
                        _scopeId = foundScopeId;
                        break;
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(_scopeId))
            {
                return false;
            }

            for (int eventIndex = 0; eventIndex < _eventEntryArr.Length; eventIndex++)
            {
                RuntimeTraceEventEntry eventEntry = _eventEntryArr[eventIndex];
                if (!IsScopedDetailMarker_Func(eventEntry, EventIdDetailScopeStarted))
                {
                    continue;
                }

                if (!TryGetFieldValue(eventEntry, "scopeId", out string foundScopeId) || !string.Equals(foundScopeId, _scopeId, StringComparison.Ordinal))
                {
                    continue;
                }

                // There is no break here, so when a scope id has several start markers the latest
                // one wins.
                _startEventEntry = eventEntry;
            }

            for (int eventIndex = _eventEntryArr.Length - 1; eventIndex >= 0; eventIndex--)
            {
                RuntimeTraceEventEntry eventEntry = _eventEntryArr[eventIndex];
                if (!IsScopedDetailMarker_Func(eventEntry, EventIdDetailScopeEnded))
                {
                    continue;
                }

                if (!TryGetFieldValue(eventEntry, "scopeId", out string foundScopeId) || !string.Equals(foundScopeId, _scopeId, StringComparison.Ordinal))
                {
                    continue;
                }

                _endEventEntry = eventEntry;
                break;
            }

            return _startEventEntry != null || _endEventEntry != null;
        }

        private static bool IsScopedDetailMarker_Func(RuntimeTraceEventEntry _eventEntry, string _eventId)
        {
            return _eventEntry != null && string.Equals(_eventEntry.eventId, _eventId, StringComparison.Ordinal);
        }

        private static bool TryGetFieldValue(RuntimeTraceEventEntry _eventEntry, string _fieldKey, out string _value)
        {
            _value = string.Empty;
            if (_eventEntry == null)
            {
                return false;
            }

            return TryGetFieldValue_Func(_eventEntry.fieldArr, _fieldKey, out _value);
        }

        /// <summary>
        /// Scope groups come from the start marker's groupText, or the end marker's when that is
        /// blank. The text is split on comma, semicolon, bar and line breaks, then trimmed and
        /// deduplicated ignoring case. Example: "Combat; UI|combat" gives Combat and UI.
        /// </summary>
        private static string[] ReadScopeGroupArr_Func(RuntimeTraceEventEntry _startEventEntry, RuntimeTraceEventEntry _endEventEntry)
        {
            string groupText = ReadFieldValueOrEmpty_Func(_startEventEntry, "groupText");
            if (string.IsNullOrWhiteSpace(groupText))
            {
                groupText = ReadFieldValueOrEmpty_Func(_endEventEntry, "groupText");
            }

            if (string.IsNullOrWhiteSpace(groupText))
            {
                return Array.Empty<string>();
            }

            return groupText
                .Split(new[] { ',', ';', '|', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(_item => _item.Trim())
                .Where(_item => !string.IsNullOrWhiteSpace(_item))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }

        /// <summary>
        /// Body events lie within the inclusive realtime window and are not scope markers
        /// themselves. The marker test uses ordinal equality on the id.
        /// </summary>
        private static bool IsScopedDetailBodyEvent_Func(RuntimeTraceEventEntry _eventEntry, float _startedAtRealtime, float _endedAtRealtime)
        {
            if (_eventEntry == null)
            {
                return false;
            }

            if (string.Equals(_eventEntry.eventId, EventIdDetailScopeStarted, StringComparison.Ordinal)
                || string.Equals(_eventEntry.eventId, EventIdDetailScopeEnded, StringComparison.Ordinal))
            {
                return false;
            }

            return _startedAtRealtime <= _eventEntry.realtimeSinceStartup && _eventEntry.realtimeSinceStartup <= _endedAtRealtime;
        }

        /// <summary>
        /// True when any event group equals any scope group, ignoring case. An event without groups
        /// never matches.
        /// </summary>
        private static bool HasAnyGroup_Func(RuntimeTraceEventEntry _eventEntry, string[] _groupArr)
        {
            if (_eventEntry == null || _eventEntry.groupArr == null || _groupArr == null || _groupArr.Length == 0)
            {
                return false;
            }

            return _eventEntry.groupArr.Any(_eventGroup => _groupArr.Any(_scopeGroup => string.Equals(_eventGroup, _scopeGroup, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Largest realtime among non-null events. DefaultIfEmpty makes an array of only nulls give
        /// 0 instead of throwing.
        /// </summary>
        private static float GetLastEventRealtime_Func(RuntimeTraceEventEntry[] _eventEntryArr)
        {
            if (_eventEntryArr == null || _eventEntryArr.Length == 0)
            {
                return 0.0f;
            }

            return _eventEntryArr.Where(_item => _item != null).Select(_item => _item.realtimeSinceStartup).DefaultIfEmpty().Max();
        }

        /// <summary>
        /// Counts (field, value) pairs for a fixed set of keys. Keys match by the part after their
        /// last dot, ignoring case, and are grouped under that short key as spelled in the data.
        /// Blank values are ignored. Results are sorted by count, then key, then value, and capped
        /// at max(1, _limit). Example: two events with "Skill.skillOptionKey" set to "A" give
        /// skillOptionKey, A, count 2.
        /// </summary>
        private static RuntimeTraceFieldValueCountData[] BuildImportantFieldValueCountArr_Func(RuntimeTraceEventEntry[] _eventEntryArr, int _limit)
        {
            string[] importantFieldKeyArr =
            {
                "skillOptionKey",
                "optionKey",
                "sourceSkillOptionKey",
                "projectileKey",
                "spawnProjectileKey",
                "statusEffectKey",
                "effectKey",
                "phase",
                "handlerModuleKey",
                "handlerGroupID"
            };

            return _eventEntryArr
                .SelectMany(_eventEntry => _eventEntry != null && _eventEntry.fieldArr != null ? _eventEntry.fieldArr : Array.Empty<RuntimeTraceFieldData>())
                .Where(_fieldData => _fieldData != null && IsImportantFieldKey_Func(_fieldData.key, importantFieldKeyArr) && !string.IsNullOrWhiteSpace(_fieldData.value))
                .Select(_fieldData => new { fieldKey = GetShortFieldKey_Func(_fieldData.key), value = _fieldData.value })
                .GroupBy(_item => new { _item.fieldKey, _item.value })
                .OrderByDescending(_group => _group.Count())
                .ThenBy(_group => _group.Key.fieldKey)
                .ThenBy(_group => _group.Key.value)
                .Take(Math.Max(1, _limit))
                .Select(_group => new RuntimeTraceFieldValueCountData
                {
                    fieldKey = _group.Key.fieldKey,
                    value = _group.Key.value,
                    count = _group.Count(),
                })
                .ToArray();
        }

        /// <summary>
        /// Parses the numeric values of fixed keys with the invariant culture, skipping values that
        /// do not parse. It reports count, sum, average, min and max per short key, sorted by key.
        /// Example: damage values 10, 20 and 30 give sum 60, average 20, min 10 and max 30.
        /// </summary>
        private static RuntimeTraceNumericFieldSummaryData[] BuildNumericFieldSummaryArr_Func(RuntimeTraceEventEntry[] _eventEntryArr)
        {
            string[] importantNumericKeyArr =
            {
                "damage",
                "prevDamage",
                "sourceDamage",
                "floatDamageParam",
                "prevDmgRate",
                "duration",
                "stack",
                "repeatIndex",
                "repeatCount"
            };

            List<Tuple<string, double>> numericValueArr = new List<Tuple<string, double>>();
            foreach (RuntimeTraceEventEntry eventEntry in _eventEntryArr)
            {
                if (eventEntry == null || eventEntry.fieldArr == null)
                {
                    continue;
                }

                foreach (RuntimeTraceFieldData fieldData in eventEntry.fieldArr)
                {
                    if (fieldData == null || !IsImportantFieldKey_Func(fieldData.key, importantNumericKeyArr))
                    {
                        continue;
                    }

                    if (!double.TryParse(fieldData.value, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsedValue))
                    {
                        continue;
                    }

                    numericValueArr.Add(Tuple.Create(GetShortFieldKey_Func(fieldData.key), parsedValue));
                }
            }

            return numericValueArr
                .GroupBy(_item => _item.Item1)
                .OrderBy(_group => _group.Key)
                .Select(_group =>
                {
                    double[] valueArr = _group.Select(_item => _item.Item2).ToArray();
                    return new RuntimeTraceNumericFieldSummaryData
                    {
                        fieldKey = _group.Key,
                        count = valueArr.Length,
                        sum = valueArr.Sum(),
                        average = valueArr.Length > 0 ? valueArr.Average() : 0.0,
                        min = valueArr.Length > 0 ? valueArr.Min() : 0.0,
                        max = valueArr.Length > 0 ? valueArr.Max() : 0.0,
                    };
                })
                .ToArray();
        }

        /// <summary>
        /// Compares the short form of a field key with the listed short keys, ignoring case.
        /// </summary>
        private static bool IsImportantFieldKey_Func(string _fieldKey, string[] _shortKeyArr)
        {
            if (string.IsNullOrWhiteSpace(_fieldKey) || _shortKeyArr == null)
            {
                return false;
            }

            string _shortFieldKey = GetShortFieldKey_Func(_fieldKey);
            return _shortKeyArr.Any(_item => string.Equals(_item, _shortFieldKey, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Returns the part after the last dot. Keys without a dot, or ending in one, are returned
        /// whole. Example: "a.b.c" gives "c", and "abc." stays "abc.".
        /// </summary>
        private static string GetShortFieldKey_Func(string _fieldKey)
        {
            if (string.IsNullOrWhiteSpace(_fieldKey))
            {
                return string.Empty;
            }

            int dotIndex = _fieldKey.LastIndexOf('.');
            if (dotIndex < 0 || dotIndex >= _fieldKey.Length - 1)
            {
                return _fieldKey;
            }

            return _fieldKey.Substring(dotIndex + 1);
        }

        private static string ReadFieldValueOrEmpty_Func(RuntimeTraceEventEntry _eventEntry, string _fieldKey)
        {
            return ReadFieldValueOrFallback_Func(_eventEntry, _fieldKey, string.Empty);
        }

        /// <summary>
        /// Returns the field's value when the field is present, even if that value is empty. The
        /// fallback applies only when the entry or the field is missing.
        /// </summary>
        private static string ReadFieldValueOrFallback_Func(RuntimeTraceEventEntry _eventEntry, string _fieldKey, string _fallback)
        {
            return _eventEntry != null && TryGetFieldValue(_eventEntry, _fieldKey, out string value) ? value : _fallback ?? string.Empty;
        }

        /// <summary>
        /// Resolves a session and loads its four files. A blank id becomes the first session from
        /// RuntimeTraceCore and is written back through ref, so callers report the resolved id.
        /// Returns false when no status view matches or the directory cannot be resolved. Otherwise
        /// it returns true even if some files are missing, leaving null data or empty arrays.
        /// </summary>
        private static bool TryReadSessionFiles_Func(ref string _sessionId, out RuntimeTraceSessionStatusView _statusView, out RuntimeTraceManifestData _manifestData, out RuntimeTraceSummaryData _summaryData, out RuntimeTraceEventEntry[] _eventEntryArr, out RuntimeTraceSnapshotEntry[] _snapshotEntryArr)
        {
            _statusView = null;
            _manifestData = null;
            _summaryData = null;
            // The arrays start empty rather than null, so callers can use Length and LINQ on them
            // after any return.
            _eventEntryArr = Array.Empty<RuntimeTraceEventEntry>();
            _snapshotEntryArr = Array.Empty<RuntimeTraceSnapshotEntry>();

            RuntimeTraceCore.TryGetSessionDetail_Func(_sessionId, out RuntimeTraceSessionDetailData sessionDetailData, 1, 1);
            RuntimeTraceSessionStatusView[] sessionArr = RuntimeTraceCore.GetSessionStatusViewArr_Func();
            if (string.IsNullOrWhiteSpace(_sessionId))
            {
                _sessionId = sessionArr.FirstOrDefault()?.sessionId;
            }

            string sessionIdLocal = _sessionId;
            _statusView = sessionArr.FirstOrDefault(_item => string.Equals(_item.sessionId, sessionIdLocal, StringComparison.Ordinal));
            if (_statusView == null)
            {
                return false;
            }

            if (!TryGetValidatedSessionDirectoryAbsolutePath_Func(_statusView.sessionId, out string sessionDirectoryAbsolutePath))
            {
                return false;
            }
            _manifestData = TryReadJson_Func<RuntimeTraceManifestData>(Path.Combine(sessionDirectoryAbsolutePath, "manifest.json"));
            _summaryData = TryReadJson_Func<RuntimeTraceSummaryData>(Path.Combine(sessionDirectoryAbsolutePath, "summary.json"));
            _eventEntryArr = ReadJsonLineArr_Func<RuntimeTraceEventEntry>(Path.Combine(sessionDirectoryAbsolutePath, "events.jsonl"));
            _snapshotEntryArr = ReadJsonLineArr_Func<RuntimeTraceSnapshotEntry>(Path.Combine(sessionDirectoryAbsolutePath, "snapshots.jsonl"));
            return true;
        }
        
        /// <summary>
        /// Delegates the directory lookup to RuntimeTraceCore.
        /// </summary>
        private static bool TryGetValidatedSessionDirectoryAbsolutePath_Func(string _sessionId, out string _sessionDirectoryAbsolutePath)
        {
            return RuntimeTraceCore.TryGetSessionDirectoryAbsolutePath_Func(_sessionId, out _sessionDirectoryAbsolutePath);
        }

        /// <summary>
        /// Raw text search: the keyword is matched, ignoring case, anywhere in a line of
        /// events.jsonl, so it can hit ids, messages, field values or JSON key names. Returns true
        /// at the first hit. A missing directory or file returns false.
        /// </summary>
        private static bool SessionContainsEventKeyword_Func(string _sessionId, string _eventKeyword)
        {
            if (string.IsNullOrWhiteSpace(_eventKeyword))
            {
                return true;
            }

            if (!TryGetValidatedSessionDirectoryAbsolutePath_Func(_sessionId, out string sessionDirectoryAbsolutePath))
            {
                return false;
            }
            string eventsFilePath = Path.Combine(sessionDirectoryAbsolutePath, "events.jsonl");
            if (!File.Exists(eventsFilePath))
            {
                return false;
            }

            IEnumerable<string> lineArr = File.ReadLines(eventsFilePath, Utf8NoBom);
            foreach (string line in lineArr)
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                if (line.IndexOf(_eventKeyword, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Parses each line and matches the keyword, ignoring case, as a substring of any group
        /// name. Malformed lines are skipped. Example: the keyword "comb" matches a group named
        /// "Combat".
        /// </summary>
        private static bool SessionContainsGroupKeyword_Func(string _sessionId, string _groupKeyword)
        {
            if (string.IsNullOrWhiteSpace(_groupKeyword))
            {
                return true;
            }

            if (!TryGetValidatedSessionDirectoryAbsolutePath_Func(_sessionId, out string sessionDirectoryAbsolutePath))
            {
                return false;
            }
            string eventsFilePath = Path.Combine(sessionDirectoryAbsolutePath, "events.jsonl");
            if (!File.Exists(eventsFilePath))
            {
                return false;
            }

            IEnumerable<string> lineArr = File.ReadLines(eventsFilePath, Utf8NoBom);
            foreach (string line in lineArr)
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                RuntimeTraceEventEntry eventEntry = null;
                try
                {
                    eventEntry = JsonUtility.FromJson<RuntimeTraceEventEntry>(line);
                }
                catch (Exception)
                {
                    continue;
                }

                if (eventEntry?.groupArr == null || eventEntry.groupArr.Length <= 0)
                {
                    continue;
                }

                if (eventEntry.groupArr.Any(_group => !string.IsNullOrWhiteSpace(_group) && _group.IndexOf(_groupKeyword, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when the file is missing or blank, or when reading or parsing throws, so
        /// callers treat an absent file and a broken one the same way.
        /// </summary>
        private static T TryReadJson_Func<T>(string _filePath) where T : class
        {
            try
            {
                if (!File.Exists(_filePath))
                {
                    return null;
                }

                string rawText = File.ReadAllText(_filePath, Utf8NoBom);
                if (string.IsNullOrWhiteSpace(rawText))
                {
                    return null;
                }

                return JsonUtility.FromJson<T>(rawText);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads one JSON object per line, dropping blank lines, null results and lines that fail
        /// to parse. A missing file gives an empty array.
        /// </summary>
        private static T[] ReadJsonLineArr_Func<T>(string _filePath) where T : class
        {
            if (!File.Exists(_filePath))
            {
                return Array.Empty<T>();
            }

            List<T> itemList = new List<T>();
            IEnumerable<string> lineArr = File.ReadLines(_filePath, Utf8NoBom);
            foreach (string line in lineArr)
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                try
                {
                    T item = JsonUtility.FromJson<T>(line);
                    if (item != null)
                    {
                        itemList.Add(item);
                    }
                }
                catch (Exception)
                {
                    // 신입 방어: 기록 중인 라인은 파싱 실패할 수 있으므로 건너뛴다.
                }
            }

            return itemList.ToArray();
        }

        /// <summary>
        /// Counts entries whose kind equals the enum member's name, ignoring case.
        /// </summary>
        private static int CountKind_Func(RuntimeTraceEventEntry[] _eventEntryArr, RuntimeTraceLogKind _logKind)
        {
            return _eventEntryArr.Count(_item => string.Equals(_item.kind, _logKind.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Highlight events are assertion, error or warning kinds, plus session start and end,
        /// editor pause enter and exit, and the scope markers, all compared ignoring case.
        /// </summary>
        private static bool IsHighlightEvent_Func(RuntimeTraceEventEntry _eventEntry)
        {
            if (_eventEntry == null)
            {
                return false;
            }

            if (string.Equals(_eventEntry.kind, RuntimeTraceLogKind.Assertion.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(_eventEntry.kind, RuntimeTraceLogKind.Error.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(_eventEntry.kind, RuntimeTraceLogKind.Warning.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(_eventEntry.eventId, "SessionStarted", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(_eventEntry.eventId, "SessionEnded", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(_eventEntry.eventId, "EditorPauseEntered", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(_eventEntry.eventId, "EditorPauseExited", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(_eventEntry.eventId, EventIdDetailScopeStarted, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(_eventEntry.eventId, EventIdDetailScopeEnded, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Scans backwards for the latest assertion, error or warning. The latest one wins
        /// regardless of severity. Example: an assertion at index 3 and a warning at index 8 give
        /// 8. Returns -1 when there is none.
        /// </summary>
        private static int FindFailureAnchorIndex_Func(RuntimeTraceEventEntry[] _eventEntryArr)
        {
            for (int eventIndex = _eventEntryArr.Length - 1; eventIndex >= 0; eventIndex--)
            {
                RuntimeTraceEventEntry eventEntry = _eventEntryArr[eventIndex];
                if (eventEntry == null)
                {
                    continue;
                }

                if (string.Equals(eventEntry.kind, RuntimeTraceLogKind.Assertion.ToString(), StringComparison.OrdinalIgnoreCase)
                    || string.Equals(eventEntry.kind, RuntimeTraceLogKind.Error.ToString(), StringComparison.OrdinalIgnoreCase)
                    || string.Equals(eventEntry.kind, RuntimeTraceLogKind.Warning.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return eventIndex;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns a new array holding the last _count items. Example: six items and a count of 4
        /// give items 2 through 5. A count covering the whole array returns a full copy, and a null
        /// or empty array or a non-positive count gives an empty array.
        /// </summary>
        private static T[] TakeTail_Func<T>(T[] _itemArr, int _count)
        {
            if (_itemArr == null || _itemArr.Length <= 0 || _count <= 0)
            {
                return Array.Empty<T>();
            }

            if (_itemArr.Length <= _count)
            {
                return _itemArr.ToArray();
            }

            return _itemArr.Skip(_itemArr.Length - _count).Take(_count).ToArray();
        }
    }
}
