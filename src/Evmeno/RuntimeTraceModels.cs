/*
 * Defines the serializable data shapes for runtime tracing: configuration, scoped detail state,
 * recorded events and snapshots, per-session manifests and summaries, and the analysis,
 * failure-context, timeline and story views built over them. Nearly every type is a plain bag of
 * public fields marked [Serializable] so Unity's serializer can write and read them. Three spots
 * hold logic. RuntimeTraceFieldData turns any value into a culture-invariant string.
 * RuntimeTraceEventEntry makes sure every event carries entryMode and entrySource fields whenever
 * it is serialized or deserialized. RuntimeTraceSessionStatusDisplayRowData builds a display row
 * from a status view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// Holds the trace settings and the active session id. The group filters are kept both as raw
    /// text and as arrays, and nothing in this class keeps the two in step.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceConfigData
    {
        public bool isEnabled;
        public bool isDefaultConsoleMirrorEnabled;
        public float snapshotIntervalSeconds;
        public string includedGroupText;
        public string excludedGroupText;
        public string[] includedGroupArr;
        public string[] excludedGroupArr;
        public string[] groupLabelIdArr;
        public bool hasRootPathAsset;
        public string rootPathAssetPath;
        public string rootRelativePath;
        public string rootAbsolutePath;
        public string currentSessionId;
    }

    /// <summary>
    /// Describes the live state of one time-limited, event-capped detail scope. Timestamps are kept
    /// as UTC strings for serialization, and remaining time and event counts travel beside them.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceScopedDetailStateData
    {
        public string scopeId;
        public string[] groupArr;
        public string startedAtUtc;
        public string expiresAtUtc;
        public string endedAtUtc;
        public float durationSeconds;
        public float remainingSeconds;
        public int maxEventCount;
        public int currentEventCount;
        public string source;
        public string note;
        public string state;
        public string endedReason;
        /// <summary>
        /// These realtime values are marked [NonSerialized], so serializers skip them. After a
        /// round trip they read 0, while the UTC strings above survive.
        /// </summary>
        [NonSerialized] internal float startedAtRealtime;
        [NonSerialized] internal float expiresAtRealtime;
        [NonSerialized] internal float endedAtRealtime;
    }

    /// <summary>
    /// A single key/value pair with both parts stored as strings. Events, snapshots, manifests and
    /// summaries use it for their free-form fields.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceFieldData
    {
        public string key;
        public string value;

        /// <summary>
        /// Leaves key and value null. The two-argument constructor below turns null into empty
        /// strings instead.
        /// </summary>
        public RuntimeTraceFieldData()
        {
        }

        public RuntimeTraceFieldData(string _key, string _value)
        {
            key = _key ?? string.Empty;
            value = _value ?? string.Empty;
        }

        /// <summary>
        /// Converts the value with ConvertToString_Func, so numbers and dates come out the same
        /// whatever the current culture is.
        /// </summary>
        public static RuntimeTraceFieldData Create_Func(string _key, object _value)
        {
            return new RuntimeTraceFieldData(_key, ConvertToString_Func(_value));
        }

        /// <summary>
        /// Checks run in order: null, then string, then enum, then IFormattable, then plain
        /// ToString. A null value gives an empty string, never null.
        /// </summary>
        public static string ConvertToString_Func(object _value)
        {
            if (_value == null)
            {
                return string.Empty;
            }

            if (_value is string stringValue)
            {
                return stringValue;
            }

            // Enums are checked before IFormattable, which they also implement, so they are always
            // rendered by ToString().
            if (_value is Enum enumValue)
            {
                return enumValue.ToString();
            }

            if (_value is IFormattable formattable)
            {
                // Invariant formatting keeps numbers stable across cultures. For example, 1.5f
                // always becomes "1.5", not "1,5" as some cultures would format it.
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            }

            // A custom ToString override can return null; the ?? fallback keeps the result
            // non-null.
            return _value.ToString() ?? string.Empty;
        }
    }

    /// <summary>
    /// A recorded trace event. Unity's serialization callbacks normalize fieldArr, so a serialized
    /// or freshly deserialized event always carries the entryMode and entrySource context fields.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceEventEntry : ISerializationCallbackReceiver
    {
        public string sessionId;
        public string entryId;
        public string kind;
        public string eventId;
        public string[] groupArr;
        public string message;
        public string sink;
        public string sceneName;
        public int frameCount;
        public float realtimeSinceStartup;
        public string createdAtUtc;
        public RuntimeTraceFieldData[] fieldArr;

        /// <summary>
        /// Runs before Unity writes the object and replaces this instance's own fieldArr.
        /// Serializing therefore changes the live object.
        /// </summary>
        public void OnBeforeSerialize()
        {
            EnsureContextFieldArr_Func();
        }

        /// <summary>
        /// Deserialized data that lacks the context fields gets the Unknown defaults added as soon
        /// as it is loaded.
        /// </summary>
        public void OnAfterDeserialize()
        {
            EnsureContextFieldArr_Func();
        }

        private void EnsureContextFieldArr_Func()
        {
            fieldArr = EnsureContextFieldArr_Func(fieldArr);
        }

        /// <summary>
        /// Builds a new list: null entries are dropped, the order of the rest is kept, and
        /// duplicate keys are not merged. Key matching is ordinal, so it is case-sensitive;
        /// "EntryMode" does not count as "entryMode".
        /// </summary>
        private static RuntimeTraceFieldData[] EnsureContextFieldArr_Func(RuntimeTraceFieldData[] _fieldArr)
        {
            List<RuntimeTraceFieldData> fieldList = new List<RuntimeTraceFieldData>();
            bool hasEntryModeField = false;
            bool hasEntrySourceField = false;

            if (_fieldArr != null)
            {
                for (int i = 0; i < _fieldArr.Length; i++)
                {
                    RuntimeTraceFieldData fieldData = _fieldArr[i];
                    if (fieldData == null)
                    {
                        continue;
                    }

                    if (string.Equals(fieldData.key, "entryMode", StringComparison.Ordinal))
                    {
                        hasEntryModeField = true;
                    }
                    else if (string.Equals(fieldData.key, "entrySource", StringComparison.Ordinal))
                    {
                        hasEntrySourceField = true;
                    }

                    fieldList.Add(fieldData);
                }
            }

            if (!hasEntryModeField)
            {
                // A missing entryMode goes to the front, filled with the normalized text for
                // RuntimeTraceEntryMode.Unknown.
                fieldList.Insert(0, new RuntimeTraceFieldData(
                    "entryMode",
                    RuntimeTraceContextApi.NormalizeEntryModeText_Func(RuntimeTraceEntryMode.Unknown)));
            }

            if (!hasEntrySourceField)
            {
                // Decides where a missing entrySource goes. If entryMode was just inserted at 0,
                // entrySource lands right after it, so [a] becomes [entryMode, entrySource, a]. If
                // entryMode already existed, entrySource goes first, so [entryMode, b] becomes
                // [entrySource, entryMode, b].
                fieldList.Insert(hasEntryModeField ? 0 : 1, new RuntimeTraceFieldData(
                    "entrySource",
                    RuntimeTraceContextApi.NormalizeEntrySourceText_Func(RuntimeTraceEntrySource.Unknown)));
            }

            // Always returns a new, non-null array. For a null or empty input it holds exactly the
            // two default context fields.
            return fieldList.ToArray();
        }
    }

    /// <summary>
    /// A periodic state capture with the same context fields as an event. It has no serialization
    /// callback, so fieldArr is not normalized and may be null.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceSnapshotEntry
    {
        public string sessionId;
        public string entryId;
        public string reason;
        public string sceneName;
        public int frameCount;
        public float realtimeSinceStartup;
        public string createdAtUtc;
        public RuntimeTraceFieldData[] fieldArr;
    }

    /// <summary>
    /// Per-session record holding identity, lifecycle state and paths. It also keeps running event
    /// and snapshot counts and the last observed realtime value.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceManifestData
    {
        public string sessionId;
        public string projectName;
        public string productName;
        public string state;
        public string startedAtUtc;
        public string endedAtUtc;
        public string lastTouchedAtUtc;
        public string rootRelativePath;
        public string rootAbsolutePath;
        public string sessionFolderRelativePath;
        public string activeSceneName;
        public int eventCount;
        public int snapshotCount;
        public float lastRealtimeSinceStartup;
        public RuntimeTraceFieldData[] startupFieldArr;
        public RuntimeTraceFieldData[] summaryFieldArr;
    }

    /// <summary>
    /// End-of-session summary. durationSeconds is a double, unlike the float realtime fields used
    /// elsewhere.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceSummaryData
    {
        public string sessionId;
        public string state;
        public string summaryMessage;
        public string startedAtUtc;
        public string endedAtUtc;
        public double durationSeconds;
        public int eventCount;
        public int snapshotCount;
        public RuntimeTraceFieldData[] summaryFieldArr;
    }

    /// <summary>
    /// Lightweight status row for listing sessions on disk. totalBytes is a long so large folders
    /// do not overflow, and totalBytesText carries a ready-made human-readable form.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceSessionStatusView
    {
        public string sessionId;
        public string state;
        public int fileCount;
        public long totalBytes;
        public string totalBytesText;
        public string startedAtUtc;
        public string endedAtUtc;
        public string lastTouchedAtUtc;
        public bool hasSummary;
        public string sessionFolderRelativePath;
    }

    /// <summary>
    /// Bundles a session's manifest and summary with its most recent events and snapshots.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceSessionDetailData
    {
        public RuntimeTraceManifestData manifest;
        public RuntimeTraceSummaryData summary;
        public RuntimeTraceEventEntry[] recentEventArr;
        public RuntimeTraceSnapshotEntry[] recentSnapshotArr;
    }

    /// <summary>
    /// Generic name/count pair shared by the aggregate types below, such as state, kind, eventId
    /// and group counts.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceNamedCountData
    {
        public string name;
        public int count;
    }

    /// <summary>
    /// Counts how often one value appeared for one field key.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceFieldValueCountData
    {
        public string fieldKey;
        public string value;
        public int count;
    }

    /// <summary>
    /// Stores aggregates for one numeric field key. Nothing in this class computes average, min or
    /// max from the other values.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceNumericFieldSummaryData
    {
        public string fieldKey;
        public int count;
        public double sum;
        public double average;
        public double min;
        public double max;
    }

    /// <summary>
    /// Summary of a finished detail scope. Unlike RuntimeTraceScopedDetailStateData, its realtime
    /// start and end values are ordinary serialized fields.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceScopedDetailSummaryData
    {
        public string sessionId;
        public string scopeId;
        public string state;
        public string endedReason;
        public string[] groupArr;
        public string startedAtUtc;
        public string endedAtUtc;
        public float startedAtRealtime;
        public float endedAtRealtime;
        public double durationSeconds;
        public int eventCount;
        public RuntimeTraceNamedCountData[] eventIdCountArr;
        public RuntimeTraceNamedCountData[] groupCountArr;
        public RuntimeTraceFieldValueCountData[] fieldValueCountArr;
        public RuntimeTraceNumericFieldSummaryData[] numericFieldSummaryArr;
        public RuntimeTraceEventEntry[] highlightEventArr;
        public string[] keyFindingArr;
    }

    [Serializable]
    public sealed class RuntimeTraceSessionListSummaryData
    {
        public int totalSessionCount;
        public RuntimeTraceNamedCountData[] stateCountArr;
        public RuntimeTraceSessionStatusView[] sessionArr;
        public string[] keyFindingArr;
    }

    [Serializable]
    public sealed class RuntimeTraceSessionAnalysisData
    {
        public RuntimeTraceSessionStatusView statusView;
        public RuntimeTraceManifestData manifest;
        public RuntimeTraceSummaryData summary;
        public RuntimeTraceNamedCountData[] kindCountArr;
        public RuntimeTraceNamedCountData[] eventIdCountArr;
        public int warningCount;
        public int errorCount;
        public int assertionCount;
        public RuntimeTraceEventEntry latestEvent;
        public RuntimeTraceSnapshotEntry latestSnapshot;
        public RuntimeTraceEventEntry[] highlightEventArr;
        public string[] keyFindingArr;
    }

    /// <summary>
    /// Failure context built around one anchor event: the events surrounding it and the nearest
    /// snapshots before and after it.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceFailureContextData
    {
        public string sessionId;
        public string sessionState;
        public string failureReason;
        public RuntimeTraceEventEntry anchorEvent;
        public RuntimeTraceEventEntry[] contextEventArr;
        public RuntimeTraceSnapshotEntry nearestBeforeSnapshot;
        public RuntimeTraceSnapshotEntry nearestAfterSnapshot;
        public string[] hintArr;
    }

    /// <summary>
    /// Display-ready version of a session status row. The KST time strings and the duration fields
    /// are extra slots that Convert_Func does not fill.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceSessionStatusDisplayRowData
    {
        public string sessionId;
        public string state;
        public string stateDisplay;
        public int fileCount;
        public long totalBytes;
        public string totalBytesText;
        public string startedAtUtc;
        public string startedAtKst;
        public string endedAtUtc;
        public string endedAtKst;
        public string lastTouchedAtUtc;
        public string lastTouchedAtKst;
        public bool hasSummary;
        public string sessionFolderRelativePath;
        public double durationSeconds;
        public string durationText;

        /// <summary>
        /// A null view returns an empty row with all defaults. Otherwise the status view's fields
        /// are copied one to one, and stateDisplay comes from
        /// RuntimeTraceAnalyzer.GetSessionStateDisplayText_Func. The KST strings, durationSeconds
        /// and durationText stay at their defaults here.
        /// </summary>
        public static RuntimeTraceSessionStatusDisplayRowData Convert_Func(RuntimeTraceSessionStatusView _view)
        {
            if (_view == null)
            {
                return new RuntimeTraceSessionStatusDisplayRowData();
            }

            return new RuntimeTraceSessionStatusDisplayRowData
            {
                sessionId = _view.sessionId,
                state = _view.state,
                stateDisplay = RuntimeTraceAnalyzer.GetSessionStateDisplayText_Func(_view.state),
                fileCount = _view.fileCount,
                totalBytes = _view.totalBytes,
                totalBytesText = _view.totalBytesText,
                startedAtUtc = _view.startedAtUtc,
                endedAtUtc = _view.endedAtUtc,
                lastTouchedAtUtc = _view.lastTouchedAtUtc,
                hasSummary = _view.hasSummary,
                sessionFolderRelativePath = _view.sessionFolderRelativePath
            };
        }
    }

    /// <summary>
    /// List view of session display rows, with per-state counts and findings.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceSessionListDisplayData
    {
        public int totalSessionCount;
        public RuntimeTraceNamedCountData[] stateCountArr;
        public RuntimeTraceSessionStatusDisplayRowData[] sessionArr;
        public string[] keyFindingArr;
    }

    /// <summary>
    /// One checkpoint on a session timeline. Its time is measured in seconds from session start and
    /// paired with a confidence label and the source that backs it.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceTimelineCheckpointData
    {
        public string phaseId;
        public string title;
        public string status;
        public string confidence;
        public float timeSinceSessionStart;
        public string createdAtUtc;
        public string createdAtKst;
        public string sourceType;
        public string sourceKey;
        public string evidenceText;
    }

    /// <summary>
    /// A span on the timeline. isOpenEnded marks a window without a real end, whatever
    /// endTimeSinceSessionStart holds.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceTimelineWindowData
    {
        public string windowType;
        public string title;
        public string status;
        public string confidence;
        public float startTimeSinceSessionStart;
        public float endTimeSinceSessionStart;
        public bool isOpenEnded;
        public string sourceType;
        public string sourceKey;
        public string evidenceText;
    }

    /// <summary>
    /// Describes how much of a session the trace data actually covers: available event ids and
    /// snapshot keys, the snapshot interval, and the silent tail after the last observation.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceTimelineCoverageData
    {
        public string coverageKind;
        public bool hasProjectScopedFields;
        public string[] availableEventIdArr;
        public string[] availableSnapshotFieldKeyArr;
        public float snapshotIntervalSeconds;
        public float lastObservedRealtime;
        public double silentTailSeconds;
        public string[] hintArr;
    }

    /// <summary>
    /// A gap in timeline coverage, given as a code, a severity and a message.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceTimelineGapData
    {
        public string code;
        public string severity;
        public string message;
    }

    /// <summary>
    /// Timeline card for one session, combining its times, coverage, checkpoints, windows, gaps and
    /// story lines.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceSessionTimelineCardData
    {
        public string sessionId;
        public string state;
        public string stateDisplay;
        public string headline;
        public string summaryMessage;
        public string startedAtUtc;
        public string startedAtKst;
        public string endedAtUtc;
        public string endedAtKst;
        public double durationSeconds;
        public string durationText;
        public string currentSceneName;
        public RuntimeTraceTimelineCoverageData coverage;
        public RuntimeTraceTimelineCheckpointData[] checkpointArr;
        public RuntimeTraceTimelineWindowData[] windowArr;
        public RuntimeTraceTimelineGapData[] gapArr;
        public string[] storyLineArr;
        public string[] keyFindingArr;
    }

    /// <summary>
    /// Top-level story view that joins a status row, the session analysis and the timeline card
    /// under one headline and narrative.
    /// </summary>
    [Serializable]
    public sealed class RuntimeTraceSessionStoryData
    {
        public RuntimeTraceSessionStatusDisplayRowData statusRow;
        public RuntimeTraceSessionAnalysisData analysisData;
        public RuntimeTraceSessionTimelineCardData timelineCard;
        public string headline;
        public string[] narrativeLineArr;
        public string[] keyFindingArr;
    }
}
