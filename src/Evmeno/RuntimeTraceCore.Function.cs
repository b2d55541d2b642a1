using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Evmeno
{
    using RuntimeTraceProjectHelper = LibraryRemocon.ProjectHelper.RuntimeTraceProjectHelper;

    public static class RuntimeTraceCore
    {
        #region 리터럴

        public const string DefaultRootRelativePath = "카라리/런타임추적";
        public const string DefaultRootPathAssetName = "RuntimeTraceRootRelativePath";
        public const string DefaultRootPathAssetFolderPath = "Assets/3_Resources/Library_C/RuntimeTrace";
        public const string DefaultRuntimeTraceConfigAssetName = "RuntimeTraceConfig";
        public const string DefaultRuntimeTraceConfigAssetFileName = "RuntimeTraceConfig.asset";
        public const float DefaultSnapshotIntervalSeconds = 1.0f;
        public const float DefaultFlushIntervalSeconds = 1.0f;
        public const float DefaultConfigRefreshIntervalSeconds = 0.5f;
        public const int DefaultBufferedWriteThreshold = 8;
        public const float DefaultScopedDetailDurationSeconds = 5.0f;
        public const int DefaultScopedDetailMaxEventCount = 300;
        private const string ManifestFileName = "manifest.json";
        private const string SummaryFileName = "summary.json";
        private const string EventsFileName = "events.jsonl";
        private const string SnapshotsFileName = "snapshots.jsonl";
        private const string DriverGameObjectName = "[Evmeno] RuntimeTraceDriver";
        private const string ScopedDetailStartedEventId = "RuntimeTrace.DetailScopeStarted";
        private const string ScopedDetailEndedEventId = "RuntimeTrace.DetailScopeEnded";
        private const int MaxRetainedScopedDetailStateCount = 16;

        #endregion

        #region 변수

        private static readonly object SyncObj = new();
        private static readonly List<IRuntimeTraceProvider> ProviderList = new();
        private static readonly Encoding Utf8NoBom = new UTF8Encoding(false);
        private static readonly List<string> pendingEventJsonLineList = new();
        private static readonly List<string> pendingSnapshotJsonLineList = new();
        private static readonly List<RuntimeTraceEventEntry> pendingDeferredEventEntryList = new();
        private static readonly List<RuntimeTraceScopedDetailStateData> activeScopedDetailStateList = new();
        private static readonly List<RuntimeTraceScopedDetailStateData> recentScopedDetailStateList = new();

        private static RuntimeTraceManifestData currentManifest;
        private static RuntimeTraceConfigData cachedConfigData;
        private static string currentSessionFolderAbsolutePath;
        private static string currentManifestFileAbsolutePath;
        private static string currentSummaryFileAbsolutePath;
        private static string currentEventsFileAbsolutePath;
        private static string currentSnapshotsFileAbsolutePath;
        private static float nextSnapshotAtRealtime;
        private static float nextFlushAtRealtime;
        private static float nextConfigRefreshAtRealtime;
        private static bool hasCachedConfigData;
        private static bool isManifestDirty;
        private static bool isRuntimeHooksRegistered;
        private static bool isQuitting;
        private static RuntimeTraceDriver runtimeTraceDriver;

        #endregion

        #region 프로퍼티

        public static string GetCurrentSessionId_Func()
        {
            lock (SyncObj)
            {
                return currentManifest != null ? currentManifest.sessionId : string.Empty;
            }
        }

        public static bool IsSessionRunning_Func()
        {
            lock (SyncObj)
            {
                return IsSessionRunningLocked_Func();
            }
        }

        #endregion

        #region 펑션

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void BootstrapRuntimeTrace_Func()
        {
            if (IsSupportedEnvironment_Func() == false)
                return;

            isQuitting = false;
            EnsureRuntimeHooks_Func();
            EnsureDriver_Func();
        }

        public static void RegisterProvider_Func(IRuntimeTraceProvider _provider)
        {
            if (_provider == null || string.IsNullOrWhiteSpace(_provider.ProviderId))
                return;

            lock (SyncObj)
            {
                if (ProviderList.Exists(_item => string.Equals(_item.ProviderId, _provider.ProviderId, StringComparison.Ordinal)))
                    return;

                ProviderList.Add(_provider);
            }
        }

        public static void UnregisterProvider_Func(string _providerId)
        {
            if (string.IsNullOrWhiteSpace(_providerId))
                return;

            lock (SyncObj)
            {
                ProviderList.RemoveAll(_item => string.Equals(_item.ProviderId, _providerId, StringComparison.Ordinal));
            }
        }

        public static RuntimeTraceFieldData Field_Func(string _key, object _value)
        {
            return RuntimeTraceFieldData.Create_Func(_key, _value);
        }

        public static bool TryGetConfig_Func(out RuntimeTraceConfigData _configData, bool _isAutoGeneratePathAsset = false)
        {
            _configData = new RuntimeTraceConfigData
            {
                isEnabled = false,
                isDefaultConsoleMirrorEnabled = false,
                snapshotIntervalSeconds = DefaultSnapshotIntervalSeconds,
                hasRootPathAsset = false,
                rootPathAssetPath = string.Empty,
                rootRelativePath = string.Empty,
                rootAbsolutePath = string.Empty,
                currentSessionId = GetCurrentSessionId_Func(),
            };

            if (TryGetRuntimeTraceHelper_Func(out RuntimeTraceProjectHelper runtimeTraceHelper) == false)
                return false;

            _configData = runtimeTraceHelper.GetRuntimeTraceConfigData_Func(_isAutoGeneratePathAsset);
            _configData.currentSessionId = GetCurrentSessionId_Func();
            return true;
        }

        public static bool TryGetResolvedRootDirectory_Func(out string _rootRelativePath, out string _rootAbsolutePath, bool _isAutoGeneratePathAsset = false)
        {
            _rootRelativePath = string.Empty;
            _rootAbsolutePath = string.Empty;

            if (TryGetRuntimeTraceHelper_Func(out RuntimeTraceProjectHelper runtimeTraceHelper) == false)
                return false;

            return runtimeTraceHelper.TryGetResolvedRootPath_Func(out _rootRelativePath, out _rootAbsolutePath, _isAutoGeneratePathAsset);
        }

        public static bool Record_Func(
            RuntimeTraceLogKind _logKind,
            string _eventId,
            string _message = null,
            RuntimeTraceSink _sink = RuntimeTraceSink.TraceStore,
            params RuntimeTraceFieldData[] _fieldArr)
        {
            return RecordWithGroups_Func(_logKind, _eventId, null, _message, _sink, _fieldArr);
        }

        public static bool StartScopedDetail_Func(
            IEnumerable<string> _groupCollection,
            out RuntimeTraceScopedDetailStateData _stateData,
            float _durationSeconds = DefaultScopedDetailDurationSeconds,
            int _maxEventCount = DefaultScopedDetailMaxEventCount,
            string _source = null,
            string _note = null)
        {
            return StartScopedDetail_Func(
                _groupCollection,
                out _stateData,
                _durationSeconds,
                _maxEventCount,
                _source,
                _note,
                true,
                true);
        }

        public static bool StartScopedDetail_Func(
            IEnumerable<string> _groupCollection,
            out RuntimeTraceScopedDetailStateData _stateData,
            float _durationSeconds,
            int _maxEventCount,
            string _source,
            string _note,
            bool _isDurationLimitEnabled,
            bool _isEventCountLimitEnabled)
        {
            _stateData = null;

            if (TryGetCachedConfig_Func(out RuntimeTraceConfigData configData, true, false) == false
                || configData == null
                || configData.isEnabled == false
                || string.IsNullOrWhiteSpace(configData.rootAbsolutePath))
                return false;

            FinalizeExpiredScopedDetailArr_Func();

            string[] groupArr = NormalizeGroupArr_Func(_groupCollection);
            if (groupArr.Length == 0)
                return false;

            float normalizedDurationSeconds = _isDurationLimitEnabled
                ? Mathf.Max(0.1f, _durationSeconds <= 0.0f ? DefaultScopedDetailDurationSeconds : _durationSeconds)
                : 0.0f;
            int normalizedMaxEventCount = _isEventCountLimitEnabled
                ? Mathf.Max(1, _maxEventCount <= 0 ? DefaultScopedDetailMaxEventCount : _maxEventCount)
                : 0;
            float startedAtRealtime = Time.realtimeSinceStartup;
            float expiresAtRealtime = _isDurationLimitEnabled
                ? startedAtRealtime + normalizedDurationSeconds
                : 0.0f;

            RuntimeTraceScopedDetailStateData stateData = new()
            {
                scopeId = Guid.NewGuid().ToString("N"),
                groupArr = groupArr,
                startedAtUtc = GetUtcNowIso8601_Func(),
                expiresAtUtc = _isDurationLimitEnabled
                    ? GetUtcIso8601FromRealtime_Func(normalizedDurationSeconds)
                    : string.Empty,
                endedAtUtc = string.Empty,
                durationSeconds = normalizedDurationSeconds,
                remainingSeconds = normalizedDurationSeconds,
                maxEventCount = normalizedMaxEventCount,
                currentEventCount = 0,
                source = string.IsNullOrWhiteSpace(_source) ? "manual" : _source.Trim(),
                note = string.IsNullOrWhiteSpace(_note) ? string.Empty : _note.Trim(),
                state = "active",
                endedReason = string.Empty,
                startedAtRealtime = startedAtRealtime,
                expiresAtRealtime = expiresAtRealtime,
                endedAtRealtime = 0.0f,
            };

            lock (SyncObj)
            {
                activeScopedDetailStateList.Add(stateData);
                SortActiveScopedDetailStateListLocked_Func();
            }

            _stateData = CloneScopedDetailState_Func(stateData);
            RecordScopedDetailStartedMarker_Func(stateData);
            TryNotifyRuntimeTraceStatusChanged_Func();
            return true;
        }

        public static bool StopScopedDetail_Func(string _scopeId, string _reason = "manual")
        {
            if (string.IsNullOrWhiteSpace(_scopeId))
                return false;

            FinalizeExpiredScopedDetailArr_Func();

            if (TryEndScopedDetail_Func(_scopeId, NormalizeScopedDetailEndReason_Func(_reason), out RuntimeTraceScopedDetailStateData endedStateData) == false)
                return false;

            RecordScopedDetailEndedMarker_Func(endedStateData);
            TryNotifyRuntimeTraceStatusChanged_Func();
            return true;
        }

        public static RuntimeTraceScopedDetailStateData[] GetScopedDetailStateArr_Func()
        {
            FinalizeExpiredScopedDetailArr_Func();

            lock (SyncObj)
            {
                var stateDataList = new List<RuntimeTraceScopedDetailStateData>(activeScopedDetailStateList.Count + recentScopedDetailStateList.Count);
                foreach (RuntimeTraceScopedDetailStateData activeStateData in activeScopedDetailStateList)
                {
                    stateDataList.Add(CloneScopedDetailState_Func(activeStateData));
                }

                foreach (RuntimeTraceScopedDetailStateData recentStateData in recentScopedDetailStateList)
                {
                    stateDataList.Add(CloneScopedDetailState_Func(recentStateData));
                }

                return stateDataList.ToArray();
            }
        }

        public static bool HasAnyActiveScopedDetail_Func()
        {
            lock (SyncObj)
            {
                return activeScopedDetailStateList.Count > 0;
            }
        }

        public static bool IsScopedDetailEnabled_Func(string _groupName)
        {
            if (string.IsNullOrWhiteSpace(_groupName))
                return false;

            if (HasAnyActiveScopedDetail_Func() == false)
                return false;

            // var. 단일 그룹 probe 도 현재 프레임의 scope 만료 상태를 먼저 확정합니다.
            FinalizeExpiredScopedDetailArr_Func();

            string normalizedGroup = _groupName.Trim();
            lock (SyncObj)
            {
                foreach (RuntimeTraceScopedDetailStateData activeStateData in activeScopedDetailStateList)
                {
                    if (activeStateData == null || activeStateData.groupArr == null)
                        continue;

                    if (Array.Exists(activeStateData.groupArr, _item => string.Equals(_item, normalizedGroup, StringComparison.OrdinalIgnoreCase)))
                        return true;
                }
            }

            return false;
        }

        public static bool IsAnyScopedDetailEnabled_Func(IEnumerable<string> _groupCollection)
        {
            if (HasAnyActiveScopedDetail_Func() == false)
                return false;

            string[] requestedGroupArr = NormalizeGroupArr_Func(_groupCollection);
            if (requestedGroupArr.Length == 0)
                return false;

            // var. 다중 그룹 probe 도 현재 프레임의 scope 만료 상태를 먼저 확정합니다.
            FinalizeExpiredScopedDetailArr_Func();

            lock (SyncObj)
            {
                foreach (RuntimeTraceScopedDetailStateData stateData in activeScopedDetailStateList)
                {
                    if (stateData == null || stateData.groupArr == null || stateData.groupArr.Length == 0)
                        continue;

                    if (requestedGroupArr.Any(_groupName =>
                            Array.Exists(stateData.groupArr, _item => string.Equals(_item, _groupName, StringComparison.OrdinalIgnoreCase))))
                        return true;
                }
            }

            return false;
        }

        public static bool RecordWithGroups_Func(
            RuntimeTraceLogKind _logKind,
            string _eventId,
            IEnumerable<string> _groupCollection,
            string _message = null,
            RuntimeTraceSink _sink = RuntimeTraceSink.TraceStore,
            params RuntimeTraceFieldData[] _fieldArr)
        {
            FinalizeExpiredScopedDetailArr_Func();

            RuntimeTraceSink effectiveSink = ResolveEffectiveSink_Func(_sink);
            string[] groupArr = NormalizeGroupArr_Func(_groupCollection);
            if (ShouldSkipTraceStoreByGroupFilter_Func(effectiveSink, groupArr))
                return true;

            if ((effectiveSink & RuntimeTraceSink.TraceStore) == 0 || TryEnsureSession_Func() == false)
            {
                MirrorConsole_Func(_logKind, _eventId, _message, _fieldArr, effectiveSink, groupArr);
                return false;
            }

            // var. scoped detail 이 켜져 있는 동안에는 상세 이벤트를 디스크로 바로 내리지 않고
            // 메모리 큐에 붙잡아 두었다가 종료 시점에 일괄 편입합니다.
            bool isDeferredRecord = HasAnyActiveScopedDetail_Func();
            RuntimeTraceEventEntry entry;
            lock (SyncObj)
            {
                if (IsSessionRunningLocked_Func() == false)
                    return false;

                entry = BuildEventEntry_Func(_logKind, _eventId, groupArr, _message, effectiveSink, _fieldArr);
                if (isDeferredRecord)
                {
                    pendingDeferredEventEntryList.Add(entry);
                    currentManifest.eventCount++;
                }
                else
                {
                    pendingEventJsonLineList.Add(BuildJsonLine_Func(entry));
                    currentManifest.eventCount++;
                    currentManifest.lastTouchedAtUtc = GetUtcNowIso8601_Func();
                    currentManifest.activeSceneName = GetActiveSceneName_Func();
                    currentManifest.lastRealtimeSinceStartup = Time.realtimeSinceStartup;
                    isManifestDirty = true;
                    FlushPendingWritesLocked_Func(false);
                }
            }

            if (isDeferredRecord == false)
            {
                MirrorConsole_Func(_logKind, entry.eventId, entry.message, entry.fieldArr, effectiveSink, entry.groupArr);
            }
            FinalizeScopedDetailEventCount_Func(groupArr);
            if (isDeferredRecord == false)
            {
                TryNotifyRuntimeTraceStatusChanged_Func();
            }
            return true;
        }

        public static bool CaptureSnapshot_Func(string _reason = "manual")
        {
            if (TryEnsureSession_Func() == false)
                return false;

            lock (SyncObj)
            {
                if (IsSessionRunningLocked_Func() == false)
                    return false;

                RuntimeTraceSnapshotEntry snapshot = BuildSnapshotEntry_Func(_reason);
                pendingSnapshotJsonLineList.Add(BuildJsonLine_Func(snapshot));
                currentManifest.snapshotCount++;
                currentManifest.lastTouchedAtUtc = GetUtcNowIso8601_Func();
                currentManifest.activeSceneName = GetActiveSceneName_Func();
                currentManifest.lastRealtimeSinceStartup = Time.realtimeSinceStartup;
                isManifestDirty = true;
                FlushPendingWritesLocked_Func(false);
            }
            TryNotifyRuntimeTraceStatusChanged_Func();
            return true;
        }

        public static void FlushNow_Func()
        {
            FlushCurrentSession_Func();
        }

        public static RuntimeTraceFieldData[] GetLiveSnapshotFieldArr_Func()
        {
            lock (SyncObj)
            {
                return CaptureProviderFieldArr_Func(_item => _item.CaptureSnapshotFieldArr_Func());
            }
        }

        public static bool EndSession_Func(
            RuntimeTraceSessionState _sessionState = RuntimeTraceSessionState.Ended,
            string _summaryMessage = null,
            params RuntimeTraceFieldData[] _summaryFieldArr)
        {
            StopAllScopedDetail_Func("session_ended");

            bool isChanged = false;
            lock (SyncObj)
            {
                if (IsSessionRunningLocked_Func() == false)
                    return false;

                FlushDeferredEventEntryQueueLocked_Func();

                RuntimeTraceFieldData[] summaryFieldArr = CaptureProviderFieldArr_Func(_item => _item.CaptureSummaryFieldArr_Func());
                RuntimeTraceFieldData[] mergedSummaryFieldArr = MergeFieldArr_Func(summaryFieldArr, _summaryFieldArr);
                string endedAtUtc = GetUtcNowIso8601_Func();
                string sessionStateString = GetSessionStateString_Func(_sessionState);

                RuntimeTraceEventEntry endEntry = BuildEventEntry_Func(
                    RuntimeTraceLogKind.Lifecycle,
                    "SessionEnded",
                    null,
                    string.IsNullOrWhiteSpace(_summaryMessage) ? "Runtime trace session ended." : _summaryMessage,
                    RuntimeTraceSink.TraceStore,
                    MergeFieldArr_Func(
                        mergedSummaryFieldArr,
                        new[] { Field_Func("sessionState", sessionStateString) }));

                pendingEventJsonLineList.Add(BuildJsonLine_Func(endEntry));
                currentManifest.eventCount++;
                currentManifest.state = sessionStateString;
                currentManifest.endedAtUtc = endedAtUtc;
                currentManifest.lastTouchedAtUtc = endedAtUtc;
                currentManifest.summaryFieldArr = mergedSummaryFieldArr;
                currentManifest.activeSceneName = GetActiveSceneName_Func();
                currentManifest.lastRealtimeSinceStartup = Time.realtimeSinceStartup;
                isManifestDirty = true;

                FlushPendingWritesLocked_Func(true);

                RuntimeTraceSummaryData summaryData = new()
                {
                    sessionId = currentManifest.sessionId,
                    state = sessionStateString,
                    summaryMessage = string.IsNullOrWhiteSpace(_summaryMessage) ? "Runtime trace session ended." : _summaryMessage,
                    startedAtUtc = currentManifest.startedAtUtc,
                    endedAtUtc = endedAtUtc,
                    durationSeconds = GetDurationSeconds_Func(currentManifest.startedAtUtc, endedAtUtc),
                    eventCount = currentManifest.eventCount,
                    snapshotCount = currentManifest.snapshotCount,
                    summaryFieldArr = mergedSummaryFieldArr,
                };

                WriteJson_Func(currentSummaryFileAbsolutePath, summaryData);

                currentManifest = null;
                currentSessionFolderAbsolutePath = null;
                currentManifestFileAbsolutePath = null;
                currentSummaryFileAbsolutePath = null;
                currentEventsFileAbsolutePath = null;
                currentSnapshotsFileAbsolutePath = null;
                nextSnapshotAtRealtime = 0.0f;
                nextFlushAtRealtime = 0.0f;
                pendingEventJsonLineList.Clear();
                pendingSnapshotJsonLineList.Clear();
                pendingDeferredEventEntryList.Clear();
                isManifestDirty = false;
                isChanged = true;
            }
            if (isChanged)
            {
                TryNotifyRuntimeTraceStatusChanged_Func();
            }
            return isChanged;
        }

        public static RuntimeTraceSessionStatusView[] GetSessionStatusViewArr_Func()
        {
            FlushCurrentSession_Func();

            if (TryGetResolvedRootDirectory_Func(out _, out string rootAbsolutePath, false) == false)
                return Array.Empty<RuntimeTraceSessionStatusView>();

            if (Directory.Exists(rootAbsolutePath) == false)
                return Array.Empty<RuntimeTraceSessionStatusView>();

            var statusViewList = new List<RuntimeTraceSessionStatusView>();
            IEnumerable<DirectoryInfo> sessionDirectoryArr = EnumerateSessionDirectoryInfoArr_Func(new DirectoryInfo(rootAbsolutePath));

            foreach (DirectoryInfo sessionDirectoryInfo in sessionDirectoryArr)
            {
                statusViewList.Add(BuildSessionStatusView_Func(sessionDirectoryInfo));
            }

            return statusViewList
                .OrderByDescending(_item => _item.startedAtUtc)
                .ThenByDescending(_item => _item.sessionId)
                .ToArray();
        }

        public static RuntimeTraceSessionStatusView[] GetRecentSessionStatusViewArr_Func(int _limit)
        {
            if (_limit <= 0)
                return Array.Empty<RuntimeTraceSessionStatusView>();

            return GetSessionStatusViewArr_Func()
                .Take(_limit)
                .ToArray();
        }

        public static long GetTotalTraceBytes_Func()
        {
            long totalBytes = 0L;
            RuntimeTraceSessionStatusView[] sessionStatusViewArr = GetSessionStatusViewArr_Func();
            foreach (RuntimeTraceSessionStatusView statusView in sessionStatusViewArr)
            {
                totalBytes += statusView.totalBytes;
            }

            return totalBytes;
        }

        public static bool TryGetSessionDetail_Func(
            string _sessionId,
            out RuntimeTraceSessionDetailData _detailData,
            int _eventLimit = 40,
            int _snapshotLimit = 20)
        {
            FlushCurrentSession_Func();
            _detailData = null;

            if (TryResolveSessionDirectory_Func(ref _sessionId, out string sessionDirectoryAbsolutePath) == false)
                return false;

            _detailData = new()
            {
                manifest = TryReadJson_Func<RuntimeTraceManifestData>(Path.Combine(sessionDirectoryAbsolutePath, ManifestFileName)),
                summary = TryReadJson_Func<RuntimeTraceSummaryData>(Path.Combine(sessionDirectoryAbsolutePath, SummaryFileName)),
                recentEventArr = ReadRecentJsonLineArr_Func<RuntimeTraceEventEntry>(Path.Combine(sessionDirectoryAbsolutePath, EventsFileName), _eventLimit),
                recentSnapshotArr = ReadRecentJsonLineArr_Func<RuntimeTraceSnapshotEntry>(Path.Combine(sessionDirectoryAbsolutePath, SnapshotsFileName), _snapshotLimit),
            };
            return true;
        }

        public static bool TryGetSessionDirectoryAbsolutePath_Func(string _sessionId, out string _sessionDirectoryAbsolutePath)
        {
            _sessionDirectoryAbsolutePath = string.Empty;
            return TryGetResolvedRootDirectory_Func(out _, out string rootAbsolutePath, false)
                   && Directory.Exists(rootAbsolutePath)
                   && TryFindSessionDirectoryAbsolutePath_Func(rootAbsolutePath, _sessionId, out _sessionDirectoryAbsolutePath);
        }

        public static bool DeleteSession_Func(string _sessionId, out string _message)
        {
            _message = string.Empty;

            if (string.IsNullOrWhiteSpace(_sessionId))
            {
                _message = "삭제할 sessionId가 비어 있음.";
                return false;
            }

            lock (SyncObj)
            {
                if (IsSessionRunningLocked_Func() && string.Equals(currentManifest.sessionId, _sessionId, StringComparison.Ordinal))
                {
                    _message = "실행 중인 런타임 세션은 삭제할 수 없음.";
                    return false;
                }
            }

            if (TryGetResolvedRootDirectory_Func(out _, out string rootAbsolutePath, false) == false)
            {
                _message = "런타임 추적 루트 경로를 확인하지 못함.";
                return false;
            }

            if (TryFindSessionDirectoryAbsolutePath_Func(rootAbsolutePath, _sessionId, out string sessionDirectoryAbsolutePath) == false)
            {
                _message = "세션 폴더를 찾지 못함. sessionId=" + _sessionId;
                return false;
            }

            Directory.Delete(sessionDirectoryAbsolutePath, true);
            _message = "세션 폴더 삭제 완료. sessionId=" + _sessionId;
            return true;
        }

        public static int DeleteCompletedSessionArr_Func(out string _message)
        {
            _message = string.Empty;
            RuntimeTraceSessionStatusView[] sessionStatusViewArr = GetSessionStatusViewArr_Func();
            int deletedCount = 0;
            var failedSessionIdList = new List<string>();

            foreach (RuntimeTraceSessionStatusView statusView in sessionStatusViewArr)
            {
                if (string.Equals(statusView.state, GetSessionStateString_Func(RuntimeTraceSessionState.Running), StringComparison.Ordinal))
                    continue;

                if (DeleteSession_Func(statusView.sessionId, out _))
                {
                    deletedCount++;
                    continue;
                }

                failedSessionIdList.Add(statusView.sessionId);
            }

            _message = failedSessionIdList.Count > 0
                ? $"완료 세션 삭제 {deletedCount}건, 실패 {failedSessionIdList.Count}건. failed={string.Join(",", failedSessionIdList)}"
                : $"완료 세션 삭제 완료. deleted={deletedCount}";
            return deletedCount;
        }

        private static int StopAllScopedDetail_Func(string _reason)
        {
            RuntimeTraceScopedDetailStateData[] activeStateArr;
            lock (SyncObj)
            {
                activeStateArr = activeScopedDetailStateList
                    .Select(CloneScopedDetailState_Func)
                    .ToArray();
            }

            int stoppedCount = 0;
            foreach (RuntimeTraceScopedDetailStateData stateData in activeStateArr)
            {
                if (stateData == null || string.IsNullOrWhiteSpace(stateData.scopeId))
                    continue;

                if (StopScopedDetail_Func(stateData.scopeId, _reason))
                {
                    stoppedCount++;
                }
            }

            return stoppedCount;
        }

        private static void FinalizeExpiredScopedDetailArr_Func()
        {
            RuntimeTraceScopedDetailStateData[] expiredStateArr = TakeExpiredScopedDetailStateArr_Func();
            if (expiredStateArr == null || expiredStateArr.Length == 0)
                return;

            foreach (RuntimeTraceScopedDetailStateData stateData in expiredStateArr)
            {
                RecordScopedDetailEndedMarker_Func(stateData);
            }

            TryNotifyRuntimeTraceStatusChanged_Func();
        }

        private static void FinalizeScopedDetailEventCount_Func(string[] _groupArr)
        {
            RuntimeTraceScopedDetailStateData[] endedStateArr = TakeEventCapReachedScopedDetailStateArr_Func(_groupArr);
            if (endedStateArr == null || endedStateArr.Length == 0)
                return;

            foreach (RuntimeTraceScopedDetailStateData stateData in endedStateArr)
            {
                RecordScopedDetailEndedMarker_Func(stateData);
            }

            TryNotifyRuntimeTraceStatusChanged_Func();
        }

        private static RuntimeTraceScopedDetailStateData[] TakeExpiredScopedDetailStateArr_Func()
        {
            lock (SyncObj)
            {
                if (activeScopedDetailStateList.Count <= 0)
                    return Array.Empty<RuntimeTraceScopedDetailStateData>();

                float currentRealtime = Time.realtimeSinceStartup;
                var expiredStateList = new List<RuntimeTraceScopedDetailStateData>();
                foreach (RuntimeTraceScopedDetailStateData stateData in activeScopedDetailStateList)
                {
                    if (stateData == null)
                        continue;

                    UpdateScopedDetailRemainingSecondsLocked_Func(stateData, currentRealtime);
                    if (stateData.durationSeconds <= 0.0f
                        || stateData.expiresAtRealtime <= 0.0f
                        || stateData.expiresAtRealtime > currentRealtime)
                        continue;

                    expiredStateList.Add(FinalizeScopedDetailStateLocked_Func(stateData, "expired"));
                }

                if (expiredStateList.Count <= 0)
                    return Array.Empty<RuntimeTraceScopedDetailStateData>();

                activeScopedDetailStateList.RemoveAll(_item => expiredStateList.Contains(_item));

                // var. 마지막 scoped detail scope 가 만료로 닫히는 시점에도
                // 지연 보관하던 상세 이벤트를 먼저 실제 로그로 편입한 뒤 flush 합니다.
                if (activeScopedDetailStateList.Count <= 0)
                {
                    FlushDeferredEventEntryQueueLocked_Func();
                    FlushPendingWritesLocked_Func(true);
                }
                return expiredStateList.Select(CloneScopedDetailState_Func).ToArray();
            }
        }

        private static RuntimeTraceScopedDetailStateData[] TakeEventCapReachedScopedDetailStateArr_Func(string[] _groupArr)
        {
            if (_groupArr == null || _groupArr.Length == 0)
                return Array.Empty<RuntimeTraceScopedDetailStateData>();

            lock (SyncObj)
            {
                if (activeScopedDetailStateList.Count <= 0)
                    return Array.Empty<RuntimeTraceScopedDetailStateData>();

                float currentRealtime = Time.realtimeSinceStartup;
                var endedStateList = new List<RuntimeTraceScopedDetailStateData>();
                foreach (RuntimeTraceScopedDetailStateData stateData in activeScopedDetailStateList)
                {
                    if (stateData == null || stateData.groupArr == null || stateData.groupArr.Length == 0)
                        continue;

                    UpdateScopedDetailRemainingSecondsLocked_Func(stateData, currentRealtime);
                    if (HasIntersectingGroup_Func(stateData.groupArr, _groupArr) == false)
                        continue;

                    stateData.currentEventCount++;
                    if (stateData.maxEventCount <= 0 || stateData.currentEventCount < stateData.maxEventCount)
                        continue;

                    endedStateList.Add(FinalizeScopedDetailStateLocked_Func(stateData, "event_cap_reached"));
                }

                if (endedStateList.Count <= 0)
                    return Array.Empty<RuntimeTraceScopedDetailStateData>();

                activeScopedDetailStateList.RemoveAll(_item => endedStateList.Contains(_item));

                // var. 이벤트 수 상한으로 scope 가 종료되는 경우도 세션 timeline 을 이어 붙인 뒤 종료 마커를 남깁니다.
                if (activeScopedDetailStateList.Count <= 0)
                {
                    FlushDeferredEventEntryQueueLocked_Func();
                    FlushPendingWritesLocked_Func(true);
                }
                return endedStateList.Select(CloneScopedDetailState_Func).ToArray();
            }
        }

        private static bool TryEndScopedDetail_Func(
            string _scopeId,
            string _reason,
            out RuntimeTraceScopedDetailStateData _endedStateData)
        {
            _endedStateData = null;

            lock (SyncObj)
            {
                RuntimeTraceScopedDetailStateData activeStateData = activeScopedDetailStateList.FirstOrDefault(_item =>
                    string.Equals(_item.scopeId, _scopeId, StringComparison.Ordinal));
                if (activeStateData == null)
                    return false;

                activeScopedDetailStateList.Remove(activeStateData);
                _endedStateData = CloneScopedDetailState_Func(
                    FinalizeScopedDetailStateLocked_Func(activeStateData, _reason));

                // var. 수동 종료나 세션 종료로 마지막 scoped detail scope 가 닫히면
                // 지연 보관하던 상세 이벤트를 실제 로그로 편입한 뒤 flush 합니다.
                if (activeScopedDetailStateList.Count <= 0)
                {
                    FlushDeferredEventEntryQueueLocked_Func();
                    FlushPendingWritesLocked_Func(true);
                }
                return true;
            }
        }

        private static RuntimeTraceScopedDetailStateData FinalizeScopedDetailStateLocked_Func(
            RuntimeTraceScopedDetailStateData _stateData,
            string _reason)
        {
            if (_stateData == null)
                return null;

            float currentRealtime = Time.realtimeSinceStartup;
            _stateData.remainingSeconds = 0.0f;
            _stateData.endedAtRealtime = currentRealtime;
            _stateData.endedAtUtc = GetUtcNowIso8601_Func();
            _stateData.endedReason = NormalizeScopedDetailEndReason_Func(_reason);
            _stateData.state = string.Equals(_stateData.endedReason, "expired", StringComparison.OrdinalIgnoreCase)
                ? "expired"
                : "ended";

            recentScopedDetailStateList.Insert(0, _stateData);
            TrimRecentScopedDetailStateListLocked_Func();
            return _stateData;
        }

        private static void UpdateScopedDetailRemainingSecondsLocked_Func(
            RuntimeTraceScopedDetailStateData _stateData,
            float _currentRealtime)
        {
            if (_stateData == null)
                return;

            _stateData.remainingSeconds = _stateData.durationSeconds > 0.0f && _stateData.expiresAtRealtime > 0.0f
                ? Mathf.Max(0.0f, _stateData.expiresAtRealtime - _currentRealtime)
                : 0.0f;
        }

        private static void SortActiveScopedDetailStateListLocked_Func()
        {
            activeScopedDetailStateList.Sort((_left, _right) =>
            {
                float leftExpires = _left.durationSeconds > 0.0f && _left.expiresAtRealtime > 0.0f
                    ? _left.expiresAtRealtime
                    : float.PositiveInfinity;
                float rightExpires = _right.durationSeconds > 0.0f && _right.expiresAtRealtime > 0.0f
                    ? _right.expiresAtRealtime
                    : float.PositiveInfinity;

                int compareResult = leftExpires.CompareTo(rightExpires);
                if (compareResult != 0)
                    return compareResult;

                return string.CompareOrdinal(_left.scopeId, _right.scopeId);
            });
        }

        private static void TrimRecentScopedDetailStateListLocked_Func()
        {
            if (recentScopedDetailStateList.Count <= MaxRetainedScopedDetailStateCount)
                return;

            recentScopedDetailStateList.RemoveRange(MaxRetainedScopedDetailStateCount, recentScopedDetailStateList.Count - MaxRetainedScopedDetailStateCount);
        }

        private static bool HasIntersectingGroup_Func(string[] _leftGroupArr, string[] _rightGroupArr)
        {
            if (_leftGroupArr == null || _rightGroupArr == null || _leftGroupArr.Length == 0 || _rightGroupArr.Length == 0)
                return false;

            foreach (string leftGroup in _leftGroupArr)
            {
                if (string.IsNullOrWhiteSpace(leftGroup))
                    continue;

                if (Array.Exists(_rightGroupArr, _rightGroup => string.Equals(leftGroup, _rightGroup, StringComparison.OrdinalIgnoreCase)))
                    return true;
            }

            return false;
        }

        private static string NormalizeScopedDetailEndReason_Func(string _reason)
        {
            return string.IsNullOrWhiteSpace(_reason) ? "manual" : _reason.Trim();
        }

        private static RuntimeTraceScopedDetailStateData CloneScopedDetailState_Func(
            RuntimeTraceScopedDetailStateData _sourceData)
        {
            if (_sourceData == null)
                return null;

            return new RuntimeTraceScopedDetailStateData
            {
                scopeId = _sourceData.scopeId,
                groupArr = _sourceData.groupArr != null ? _sourceData.groupArr.ToArray() : Array.Empty<string>(),
                startedAtUtc = _sourceData.startedAtUtc,
                expiresAtUtc = _sourceData.expiresAtUtc,
                endedAtUtc = _sourceData.endedAtUtc,
                durationSeconds = _sourceData.durationSeconds,
                remainingSeconds = _sourceData.remainingSeconds,
                maxEventCount = _sourceData.maxEventCount,
                currentEventCount = _sourceData.currentEventCount,
                source = _sourceData.source,
                note = _sourceData.note,
                state = _sourceData.state,
                endedReason = _sourceData.endedReason,
                startedAtRealtime = _sourceData.startedAtRealtime,
                expiresAtRealtime = _sourceData.expiresAtRealtime,
                endedAtRealtime = _sourceData.endedAtRealtime,
            };
        }

        private static void RecordScopedDetailStartedMarker_Func(RuntimeTraceScopedDetailStateData _stateData)
        {
            if (_stateData == null)
                return;

            Record_Func(
                RuntimeTraceLogKind.Marker,
                ScopedDetailStartedEventId,
                "Runtime trace scoped detail started.",
                RuntimeTraceSink.TraceStore,
                BuildScopedDetailStateFieldArr_Func(_stateData));
        }

        private static void RecordScopedDetailEndedMarker_Func(RuntimeTraceScopedDetailStateData _stateData)
        {
            if (_stateData == null)
                return;

            Record_Func(
                RuntimeTraceLogKind.Marker,
                ScopedDetailEndedEventId,
                "Runtime trace scoped detail ended.",
                RuntimeTraceSink.TraceStore,
                BuildScopedDetailStateFieldArr_Func(_stateData));
        }

        private static RuntimeTraceFieldData[] BuildScopedDetailStateFieldArr_Func(RuntimeTraceScopedDetailStateData _stateData)
        {
            if (_stateData == null)
                return Array.Empty<RuntimeTraceFieldData>();

            return MergeFieldArr_Func(
                new[]
                {
                    Field_Func("scopeId", _stateData.scopeId),
                    Field_Func("groupText", _stateData.groupArr != null ? string.Join(",", _stateData.groupArr) : string.Empty),
                    Field_Func("startedAtUtc", _stateData.startedAtUtc),
                    Field_Func("expiresAtUtc", _stateData.expiresAtUtc),
                    Field_Func("endedAtUtc", _stateData.endedAtUtc),
                    Field_Func("durationSeconds", _stateData.durationSeconds),
                    Field_Func("remainingSeconds", _stateData.remainingSeconds),
                    Field_Func("maxEventCount", _stateData.maxEventCount),
                    Field_Func("currentEventCount", _stateData.currentEventCount),
                    Field_Func("source", _stateData.source),
                    Field_Func("note", _stateData.note),
                    Field_Func("state", _stateData.state),
                    Field_Func("endedReason", _stateData.endedReason),
                });
        }

        private static string GetUtcIso8601FromRealtime_Func(float _afterSeconds)
        {
            DateTimeOffset nowUtc = DateTimeOffset.UtcNow;
            DateTimeOffset dateTimeOffsetResult = nowUtc.AddSeconds(_afterSeconds);
            return dateTimeOffsetResult.ToString("o");
        }

        internal static void TickDriver_Func()
        {
            if (IsSupportedEnvironment_Func() == false)
                return;

            isQuitting = false;
            EnsureRuntimeHooks_Func();
            EnsureDriver_Func();

            if (TryGetCachedConfig_Func(out RuntimeTraceConfigData configData, true) == false)
                return;

            if (configData.isEnabled == false)
            {
                EndSession_Func(RuntimeTraceSessionState.Cancelled, "Runtime trace disabled while session was active.");
                return;
            }

            FinalizeExpiredScopedDetailArr_Func();

            if (TryEnsureSession_Func() == false)
                return;

            float snapshotIntervalSeconds = Mathf.Max(0.1f, configData.snapshotIntervalSeconds <= 0.0f ? DefaultSnapshotIntervalSeconds : configData.snapshotIntervalSeconds);
            FlushCurrentSessionIfDue_Func();

            if (Time.realtimeSinceStartup < nextSnapshotAtRealtime)
                return;

            CaptureSnapshot_Func("interval");
            nextSnapshotAtRealtime = Time.realtimeSinceStartup + snapshotIntervalSeconds;
            FlushCurrentSessionIfDue_Func();
        }

        internal static void NotifyDriverDestroyed_Func()
        {
            if (isQuitting)
                return;

            EndSession_Func(RuntimeTraceSessionState.Ended, "Runtime trace driver destroyed.");
        }

        internal static void NotifyApplicationQuitting_Func()
        {
            isQuitting = true;
            EndSession_Func(RuntimeTraceSessionState.Ended, "Application quitting.");
        }

        private static void EnsureRuntimeHooks_Func()
        {
            if (isRuntimeHooksRegistered)
                return;

            isRuntimeHooksRegistered = true;
            SceneManager.sceneLoaded -= OnSceneLoaded_Func;
            SceneManager.sceneLoaded += OnSceneLoaded_Func;
            Application.quitting -= NotifyApplicationQuitting_Func;
            Application.quitting += NotifyApplicationQuitting_Func;
        }

        private static void OnSceneLoaded_Func(Scene _scene, LoadSceneMode _loadSceneMode)
        {
            Record_Func(
                RuntimeTraceLogKind.Lifecycle,
                "SceneLoaded",
                "Scene loaded. name=" + _scene.name,
                RuntimeTraceSink.TraceStore,
                Field_Func("sceneName", _scene.name),
                Field_Func("loadSceneMode", _loadSceneMode));
        }

        private static void EnsureDriver_Func()
        {
            if (runtimeTraceDriver != null)
                return;

            RuntimeTraceDriver existingDriver = UnityEngine.Object.FindObjectOfType<RuntimeTraceDriver>();
            if (existingDriver != null)
            {
                runtimeTraceDriver = existingDriver;
                return;
            }

            GameObject driverGameObject = new(DriverGameObjectName)
            {
                hideFlags = HideFlags.HideAndDontSave,
            };
            UnityEngine.Object.DontDestroyOnLoad(driverGameObject);
            runtimeTraceDriver = driverGameObject.AddComponent<RuntimeTraceDriver>();
        }

        private static bool TryEnsureSession_Func()
        {
            if (IsSupportedEnvironment_Func() == false)
                return false;

            lock (SyncObj)
            {
                if (IsSessionRunningLocked_Func())
                    return true;
            }

            if (TryGetCachedConfig_Func(out RuntimeTraceConfigData configData, true) == false)
                return false;

            if (configData.isEnabled == false || string.IsNullOrWhiteSpace(configData.rootAbsolutePath))
                return false;

            bool isSessionStarted = false;
            lock (SyncObj)
            {
                if (IsSessionRunningLocked_Func())
                    return true;

                DateTimeOffset kstNow = GetKstNow_Func();
                string sessionId = BuildSessionId_Func(kstNow);
                string sessionDateDirectoryName = BuildSessionDateDirectoryName_Func(kstNow);
                string sessionFolderRelativePath = BuildSessionFolderRelativePath_Func(configData.rootRelativePath, sessionId);
                currentSessionFolderAbsolutePath = Path.Combine(configData.rootAbsolutePath, sessionDateDirectoryName, sessionId);
                currentManifestFileAbsolutePath = Path.Combine(currentSessionFolderAbsolutePath, ManifestFileName);
                currentSummaryFileAbsolutePath = Path.Combine(currentSessionFolderAbsolutePath, SummaryFileName);
                currentEventsFileAbsolutePath = Path.Combine(currentSessionFolderAbsolutePath, EventsFileName);
                currentSnapshotsFileAbsolutePath = Path.Combine(currentSessionFolderAbsolutePath, SnapshotsFileName);

                Directory.CreateDirectory(currentSessionFolderAbsolutePath);

                currentManifest = new RuntimeTraceManifestData
                {
                    sessionId = sessionId,
                    projectName = Application.productName,
                    productName = Application.productName,
                    state = GetSessionStateString_Func(RuntimeTraceSessionState.Running),
                    startedAtUtc = GetUtcNowIso8601_Func(),
                    endedAtUtc = string.Empty,
                    lastTouchedAtUtc = GetUtcNowIso8601_Func(),
                    rootRelativePath = configData.rootRelativePath,
                    rootAbsolutePath = configData.rootAbsolutePath,
                    sessionFolderRelativePath = sessionFolderRelativePath,
                    activeSceneName = GetActiveSceneName_Func(),
                    eventCount = 0,
                    snapshotCount = 0,
                    lastRealtimeSinceStartup = Time.realtimeSinceStartup,
                    startupFieldArr = CaptureProviderFieldArr_Func(_item => _item.CaptureSessionFieldArr_Func()),
                    summaryFieldArr = Array.Empty<RuntimeTraceFieldData>(),
                };

                WriteJson_Func(currentManifestFileAbsolutePath, currentManifest);
                WriteJson_Func(currentSummaryFileAbsolutePath, new RuntimeTraceSummaryData
                {
                    sessionId = sessionId,
                    state = GetSessionStateString_Func(RuntimeTraceSessionState.Running),
                    summaryMessage = "Runtime trace session is running.",
                    startedAtUtc = currentManifest.startedAtUtc,
                    endedAtUtc = string.Empty,
                    durationSeconds = 0.0,
                    eventCount = 0,
                    snapshotCount = 0,
                    summaryFieldArr = Array.Empty<RuntimeTraceFieldData>(),
                });

                RuntimeTraceEventEntry startEntry = BuildEventEntry_Func(
                    RuntimeTraceLogKind.Lifecycle,
                    "SessionStarted",
                    null,
                    "Runtime trace session started.",
                    RuntimeTraceSink.TraceStore,
                    MergeFieldArr_Func(
                        currentManifest.startupFieldArr,
                        new[]
                        {
                            Field_Func("rootRelativePath", configData.rootRelativePath),
                            Field_Func("snapshotIntervalSeconds", configData.snapshotIntervalSeconds),
                            Field_Func("defaultConsoleMirror", configData.isDefaultConsoleMirrorEnabled),
                        }));
                pendingEventJsonLineList.Add(BuildJsonLine_Func(startEntry));
                currentManifest.eventCount++;
                isManifestDirty = true;

                RuntimeTraceSnapshotEntry startSnapshot = BuildSnapshotEntry_Func("session_start");
                pendingSnapshotJsonLineList.Add(BuildJsonLine_Func(startSnapshot));
                currentManifest.snapshotCount++;
                isManifestDirty = true;

                nextSnapshotAtRealtime = Time.realtimeSinceStartup + Mathf.Max(0.1f, configData.snapshotIntervalSeconds <= 0.0f ? DefaultSnapshotIntervalSeconds : configData.snapshotIntervalSeconds);
                nextFlushAtRealtime = Time.realtimeSinceStartup + DefaultFlushIntervalSeconds;
                FlushPendingWritesLocked_Func(true);
                isSessionStarted = true;
            }
            if (isSessionStarted)
            {
                TryNotifyRuntimeTraceStatusChanged_Func();
            }
            return isSessionStarted;
        }

        private static RuntimeTraceEventEntry BuildEventEntry_Func(
            RuntimeTraceLogKind _logKind,
            string _eventId,
            string[] _groupArr,
            string _message,
            RuntimeTraceSink _sink,
            RuntimeTraceFieldData[] _fieldArr)
        {
            return new RuntimeTraceEventEntry
            {
                sessionId = currentManifest != null ? currentManifest.sessionId : string.Empty,
                entryId = Guid.NewGuid().ToString("N"),
                kind = _logKind.ToString(),
                eventId = _eventId ?? string.Empty,
                groupArr = _groupArr ?? Array.Empty<string>(),
                message = _message ?? string.Empty,
                sink = _sink.ToString(),
                sceneName = GetActiveSceneName_Func(),
                frameCount = Time.frameCount,
                realtimeSinceStartup = Time.realtimeSinceStartup,
                createdAtUtc = GetUtcNowIso8601_Func(),
                fieldArr = _fieldArr ?? Array.Empty<RuntimeTraceFieldData>(),
            };
        }

        private static RuntimeTraceSnapshotEntry BuildSnapshotEntry_Func(string _reason)
        {
            return new RuntimeTraceSnapshotEntry
            {
                sessionId = currentManifest != null ? currentManifest.sessionId : string.Empty,
                entryId = Guid.NewGuid().ToString("N"),
                reason = _reason ?? string.Empty,
                sceneName = GetActiveSceneName_Func(),
                frameCount = Time.frameCount,
                realtimeSinceStartup = Time.realtimeSinceStartup,
                createdAtUtc = GetUtcNowIso8601_Func(),
                fieldArr = CaptureProviderFieldArr_Func(_item => _item.CaptureSnapshotFieldArr_Func()),
            };
        }

        private static RuntimeTraceFieldData[] CaptureProviderFieldArr_Func(Func<IRuntimeTraceProvider, RuntimeTraceFieldData[]> _captureDel)
        {
            var fieldList = new List<RuntimeTraceFieldData>();

            foreach (IRuntimeTraceProvider provider in ProviderList)
            {
                if (provider == null)
                    continue;

                RuntimeTraceFieldData[] providerFieldArr;
                try
                {
                    providerFieldArr = _captureDel?.Invoke(provider);
                }
                catch (Exception exception)
                {
                    fieldList.Add(Field_Func(provider.ProviderId + ".captureError", exception.Message));
                    continue;
                }

                if (providerFieldArr == null || providerFieldArr.Length == 0)
                    continue;

                foreach (RuntimeTraceFieldData fieldData in providerFieldArr)
                {
                    if (fieldData == null || string.IsNullOrWhiteSpace(fieldData.key))
                        continue;

                    fieldList.Add(new RuntimeTraceFieldData(provider.ProviderId + "." + fieldData.key, fieldData.value));
                }
            }

            return fieldList.ToArray();
        }

        private static RuntimeTraceFieldData[] MergeFieldArr_Func(params RuntimeTraceFieldData[][] _fieldMatrix)
        {
            if (_fieldMatrix == null || _fieldMatrix.Length == 0)
                return Array.Empty<RuntimeTraceFieldData>();

            var mergedFieldList = new List<RuntimeTraceFieldData>();
            foreach (RuntimeTraceFieldData[] fieldArr in _fieldMatrix)
            {
                if (fieldArr == null)
                    continue;

                foreach (RuntimeTraceFieldData fieldData in fieldArr)
                {
                    if (fieldData == null || string.IsNullOrWhiteSpace(fieldData.key))
                        continue;

                    mergedFieldList.Add(fieldData);
                }
            }

            return mergedFieldList.ToArray();
        }

        private static bool TryGetRuntimeTraceHelper_Func(out RuntimeTraceProjectHelper _runtimeTraceHelper)
        {
            _runtimeTraceHelper = null;

            try
            {
                LibraryRemocon libraryRemocon = LibraryRemocon.Instance;
                if (libraryRemocon == null || libraryRemocon.projectHelper == null)
                    return false;

                _runtimeTraceHelper = libraryRemocon.projectHelper.GetOrCreateRuntimeTrace_Func();
                return _runtimeTraceHelper != null;
            }
            catch
            {
                return false;
            }
        }

        private static void TryNotifyRuntimeTraceStatusChanged_Func()
        {
            if (TryGetRuntimeTraceHelper_Func(out RuntimeTraceProjectHelper runtimeTraceHelper) == false)
                return;

            try
            {
                runtimeTraceHelper.NotifyRuntimeTraceStatusChanged_Func();
            }
            catch
            {
            }
        }

        private static bool TryResolveSessionDirectory_Func(ref string _sessionId, out string _sessionDirectoryAbsolutePath)
        {
            _sessionDirectoryAbsolutePath = string.Empty;
            if (TryGetResolvedRootDirectory_Func(out _, out string rootAbsolutePath, false) == false || Directory.Exists(rootAbsolutePath) == false)
                return false;

            if (string.IsNullOrWhiteSpace(_sessionId))
            {
                RuntimeTraceSessionStatusView recentStatusView = GetSessionStatusViewArr_Func().FirstOrDefault();
                if (recentStatusView == null)
                    return false;

                _sessionId = recentStatusView.sessionId;
            }

            return TryFindSessionDirectoryAbsolutePath_Func(rootAbsolutePath, _sessionId, out _sessionDirectoryAbsolutePath);
        }

        private static IEnumerable<DirectoryInfo> EnumerateSessionDirectoryInfoArr_Func(DirectoryInfo _rootDirectoryInfo)
        {
            if (_rootDirectoryInfo == null || _rootDirectoryInfo.Exists == false)
                yield break;

            foreach (DirectoryInfo childDirectoryInfo in _rootDirectoryInfo.GetDirectories())
            {
                if (IsSessionDirectory_Func(childDirectoryInfo))
                {
                    yield return childDirectoryInfo;
                    continue;
                }

                foreach (DirectoryInfo grandChildDirectoryInfo in childDirectoryInfo.GetDirectories())
                {
                    if (IsSessionDirectory_Func(grandChildDirectoryInfo))
                    {
                        yield return grandChildDirectoryInfo;
                    }
                }
            }
        }

        private static bool IsSessionDirectory_Func(DirectoryInfo _directoryInfo)
        {
            return _directoryInfo != null
                   && _directoryInfo.Exists
                   && (File.Exists(Path.Combine(_directoryInfo.FullName, ManifestFileName))
                       || File.Exists(Path.Combine(_directoryInfo.FullName, SummaryFileName)));
        }

        private static RuntimeTraceSessionStatusView BuildSessionStatusView_Func(DirectoryInfo _sessionDirectoryInfo)
        {
            RuntimeTraceManifestData manifestData = TryReadJson_Func<RuntimeTraceManifestData>(Path.Combine(_sessionDirectoryInfo.FullName, ManifestFileName));
            RuntimeTraceSummaryData summaryData = TryReadJson_Func<RuntimeTraceSummaryData>(Path.Combine(_sessionDirectoryInfo.FullName, SummaryFileName));
            FileInfo[] fileInfoArr = _sessionDirectoryInfo.Exists ? _sessionDirectoryInfo.GetFiles("*", SearchOption.AllDirectories) : Array.Empty<FileInfo>();
            long totalBytes = 0L;
            foreach (FileInfo fileInfo in fileInfoArr)
            {
                totalBytes += fileInfo.Length;
            }

            string sessionId = manifestData != null && string.IsNullOrWhiteSpace(manifestData.sessionId) == false
                ? manifestData.sessionId
                : _sessionDirectoryInfo.Name;
            string sessionFolderRelativePath = manifestData != null && string.IsNullOrWhiteSpace(manifestData.sessionFolderRelativePath) == false
                ? manifestData.sessionFolderRelativePath
                : _sessionDirectoryInfo.Name;

            return new RuntimeTraceSessionStatusView
            {
                sessionId = sessionId,
                state = NormalizeSessionStateForStatusView_Func(
                    sessionId,
                    summaryData != null && string.IsNullOrWhiteSpace(summaryData.state) == false
                        ? summaryData.state
                        : manifestData != null && string.IsNullOrWhiteSpace(manifestData.state) == false
                            ? manifestData.state
                            : string.Empty),
                fileCount = fileInfoArr.Length,
                totalBytes = totalBytes,
                totalBytesText = GetByteText_Func(totalBytes),
                startedAtUtc = manifestData != null ? manifestData.startedAtUtc : string.Empty,
                endedAtUtc = summaryData != null && string.IsNullOrWhiteSpace(summaryData.endedAtUtc) == false
                    ? summaryData.endedAtUtc
                    : manifestData != null ? manifestData.endedAtUtc : string.Empty,
                lastTouchedAtUtc = manifestData != null ? manifestData.lastTouchedAtUtc : string.Empty,
                hasSummary = summaryData != null,
                sessionFolderRelativePath = sessionFolderRelativePath,
            };
        }

        private static T TryReadJson_Func<T>(string _filePath) where T : class
        {
            try
            {
                if (File.Exists(_filePath) == false)
                    return null;

                string rawText = File.ReadAllText(_filePath, Utf8NoBom);
                if (string.IsNullOrWhiteSpace(rawText))
                    return null;

                return JsonUtility.FromJson<T>(rawText);
            }
            catch
            {
                return null;
            }
        }

        private static T[] ReadRecentJsonLineArr_Func<T>(string _filePath, int _limit) where T : class
        {
            if (_limit <= 0 || File.Exists(_filePath) == false)
                return Array.Empty<T>();

            string[] lineArr = File.ReadAllLines(_filePath, Utf8NoBom);
            if (lineArr == null || lineArr.Length == 0)
                return Array.Empty<T>();

            var resultList = new List<T>();
            for (int index = lineArr.Length - 1; index >= 0 && resultList.Count < _limit; index--)
            {
                string rawLine = lineArr[index];
                if (string.IsNullOrWhiteSpace(rawLine))
                    continue;

                try
                {
                    T item = JsonUtility.FromJson<T>(rawLine);
                    if (item != null)
                    {
                        resultList.Add(item);
                    }
                }
                catch
                {
                }
            }

            resultList.Reverse();
            return resultList.ToArray();
        }

        private static bool IsSessionRunningLocked_Func()
        {
            return currentManifest != null
                   && string.Equals(currentManifest.state, GetSessionStateString_Func(RuntimeTraceSessionState.Running), StringComparison.Ordinal);
        }

        private static string NormalizeSessionStateForStatusView_Func(string _sessionId, string _state)
        {
            string runningStateString = GetSessionStateString_Func(RuntimeTraceSessionState.Running);
            if (string.Equals(_state, runningStateString, StringComparison.Ordinal) == false)
                return _state ?? string.Empty;

            lock (SyncObj)
            {
                if (IsSessionRunningLocked_Func()
                    && currentManifest != null
                    && string.Equals(currentManifest.sessionId, _sessionId, StringComparison.Ordinal))
                {
                    return runningStateString;
                }
            }

            return GetSessionStateString_Func(RuntimeTraceSessionState.Ended);
        }

        private static string GetSessionStateString_Func(RuntimeTraceSessionState _sessionState)
        {
            return _sessionState.ToString().ToLowerInvariant();
        }

        private static string GetActiveSceneName_Func()
        {
            Scene activeScene = SceneManager.GetActiveScene();
            return activeScene.IsValid() ? activeScene.name : string.Empty;
        }

        private static string BuildSessionId_Func()
        {
            return BuildSessionId_Func(GetKstNow_Func());
        }

        private static string BuildSessionId_Func(DateTimeOffset _kstNow)
        {
            return _kstNow.ToString("yyyyMMdd_HHmmss");
        }

        private static string BuildSessionDateDirectoryName_Func(DateTimeOffset _kstDateTime)
        {
            return EvmenoArtifactPathUtility.BuildDateFolderName_Func(_kstDateTime);
        }

        private static string BuildSessionDateDirectoryNameFromSessionId_Func(string _sessionId)
        {
            if (string.IsNullOrWhiteSpace(_sessionId) || _sessionId.Length < 8)
                return string.Empty;

            if (DateTime.TryParseExact(
                    _sessionId.Substring(0, 8),
                    "yyyyMMdd",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out DateTime sessionDate) == false)
            {
                return string.Empty;
            }

            return EvmenoArtifactPathUtility.BuildDateFolderName_Func(sessionDate);
        }

        private static string SanitizeFileName_Func(string _name)
        {
            if (string.IsNullOrWhiteSpace(_name))
                return string.Empty;

            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char invalidChar in invalidChars)
            {
                _name = _name.Replace(invalidChar.ToString(), string.Empty);
            }

            return _name.Replace(' ', '_');
        }

        private static string GetUtcNowIso8601_Func()
        {
            return DateTime.UtcNow.ToString("o");
        }

        private static DateTimeOffset GetKstNow_Func()
        {
            return DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(9));
        }

        private static string BuildJsonLine_Func<T>(T _data)
        {
            return JsonUtility.ToJson(_data, false) + Environment.NewLine;
        }

        private static void WriteJson_Func<T>(string _filePath, T _data)
        {
            if (string.IsNullOrWhiteSpace(_filePath))
                return;

            string directoryPath = Path.GetDirectoryName(_filePath);
            if (string.IsNullOrWhiteSpace(directoryPath) == false)
            {
                Directory.CreateDirectory(directoryPath);
            }

            string json = JsonUtility.ToJson(_data, true);
            File.WriteAllText(_filePath, json, Utf8NoBom);
        }

        private static void AppendJsonLine_Func<T>(string _filePath, T _data)
        {
            if (string.IsNullOrWhiteSpace(_filePath))
                return;

            string directoryPath = Path.GetDirectoryName(_filePath);
            if (string.IsNullOrWhiteSpace(directoryPath) == false)
            {
                Directory.CreateDirectory(directoryPath);
            }

            string json = JsonUtility.ToJson(_data, false) + Environment.NewLine;
            File.AppendAllText(_filePath, json, Utf8NoBom);
        }

        private static bool TryGetCachedConfig_Func(out RuntimeTraceConfigData _configData, bool _isAutoGeneratePathAsset, bool _isForceRefresh = false)
        {
            if (_isForceRefresh == false
                && hasCachedConfigData
                && Time.realtimeSinceStartup < nextConfigRefreshAtRealtime
                && cachedConfigData != null)
            {
                _configData = cachedConfigData;
                return true;
            }

            if (TryGetConfig_Func(out RuntimeTraceConfigData latestConfigData, _isAutoGeneratePathAsset))
            {
                cachedConfigData = latestConfigData;
                hasCachedConfigData = true;
                nextConfigRefreshAtRealtime = Time.realtimeSinceStartup + DefaultConfigRefreshIntervalSeconds;
                _configData = cachedConfigData;
                return true;
            }

            if (hasCachedConfigData && cachedConfigData != null)
            {
                _configData = cachedConfigData;
                return true;
            }

            _configData = null;
            return false;
        }

        private static bool IsSupportedEnvironment_Func()
        {
#if UNITY_EDITOR
            return Application.isPlaying;
#else
            return false;
#endif
        }

        private static void FlushCurrentSession_Func()
        {
            lock (SyncObj)
            {
                FlushPendingWritesLocked_Func(true);
            }
        }

        private static void FlushCurrentSessionIfDue_Func()
        {
            lock (SyncObj)
            {
                FlushPendingWritesLocked_Func(false);
            }
        }

        private static void FlushDeferredEventEntryQueueLocked_Func()
        {
            if (pendingDeferredEventEntryList.Count <= 0)
                return;

            for (int index = 0; index < pendingDeferredEventEntryList.Count; index++)
            {
                RuntimeTraceEventEntry eventEntry = pendingDeferredEventEntryList[index];
                if (eventEntry == null)
                    continue;

                pendingEventJsonLineList.Add(BuildJsonLine_Func(eventEntry));
            }

            pendingDeferredEventEntryList.Clear();

            if (currentManifest != null)
            {
                currentManifest.lastTouchedAtUtc = GetUtcNowIso8601_Func();
                currentManifest.activeSceneName = GetActiveSceneName_Func();
                currentManifest.lastRealtimeSinceStartup = Time.realtimeSinceStartup;
                isManifestDirty = true;
            }
        }

        private static void FlushPendingWritesLocked_Func(bool _isForceFlush)
        {
            if (IsSessionRunningLocked_Func() == false && _isForceFlush == false)
                return;

            bool hasPendingEventLine = pendingEventJsonLineList.Count > 0;
            bool hasPendingSnapshotLine = pendingSnapshotJsonLineList.Count > 0;
            bool isBufferedWriteReady = pendingEventJsonLineList.Count >= DefaultBufferedWriteThreshold
                                        || pendingSnapshotJsonLineList.Count >= DefaultBufferedWriteThreshold;
            bool isFlushIntervalReady = Time.realtimeSinceStartup >= nextFlushAtRealtime;
            if (_isForceFlush == false && hasPendingEventLine == false && hasPendingSnapshotLine == false && isManifestDirty == false)
                return;

            if (_isForceFlush == false && isBufferedWriteReady == false && isFlushIntervalReady == false)
                return;

            if (hasPendingEventLine)
            {
                File.AppendAllText(currentEventsFileAbsolutePath, string.Concat(pendingEventJsonLineList), Utf8NoBom);
                pendingEventJsonLineList.Clear();
            }

            if (hasPendingSnapshotLine)
            {
                File.AppendAllText(currentSnapshotsFileAbsolutePath, string.Concat(pendingSnapshotJsonLineList), Utf8NoBom);
                pendingSnapshotJsonLineList.Clear();
            }

            if (isManifestDirty && currentManifest != null)
            {
                WriteJson_Func(currentManifestFileAbsolutePath, currentManifest);
                isManifestDirty = false;
            }

            nextFlushAtRealtime = Time.realtimeSinceStartup + DefaultFlushIntervalSeconds;
        }

        private static string GetByteText_Func(long _bytes)
        {
            double value = _bytes;
            string[] unitArr = { "B", "KB", "MB", "GB" };
            int unitIndex = 0;
            while (value >= 1024.0 && unitIndex < unitArr.Length - 1)
            {
                value /= 1024.0;
                unitIndex++;
            }

            return string.Format("{0:0.##} {1}", value, unitArr[unitIndex]);
        }

        private static string CombineRelativePath_Func(string _leftPath, string _rightPath)
        {
            string leftPath = (_leftPath ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            string rightPath = (_rightPath ?? string.Empty).Replace('\\', '/').TrimStart('/');

            if (string.IsNullOrWhiteSpace(leftPath))
                return rightPath;

            if (string.IsNullOrWhiteSpace(rightPath))
                return leftPath;

            return leftPath + "/" + rightPath;
        }

        public static string BuildSessionFolderRelativePath_Func(string _rootRelativePath, string _sessionId)
        {
            string sessionDateDirectoryName = BuildSessionDateDirectoryNameFromSessionId_Func(_sessionId);
            if (string.IsNullOrWhiteSpace(sessionDateDirectoryName))
            {
                sessionDateDirectoryName = BuildSessionDateDirectoryName_Func(GetKstNow_Func());
            }

            return CombineRelativePath_Func(
                _rootRelativePath,
                CombineRelativePath_Func(sessionDateDirectoryName, _sessionId));
        }

        private static bool TryFindSessionDirectoryAbsolutePath_Func(string _rootAbsolutePath, string _sessionId, out string _sessionDirectoryAbsolutePath)
        {
            _sessionDirectoryAbsolutePath = string.Empty;
            if (string.IsNullOrWhiteSpace(_rootAbsolutePath) || string.IsNullOrWhiteSpace(_sessionId))
                return false;

            if (TryBuildValidatedSessionDirectoryAbsolutePath_Func(_rootAbsolutePath, _sessionId, out string directSessionDirectoryAbsolutePath)
                && Directory.Exists(directSessionDirectoryAbsolutePath))
            {
                _sessionDirectoryAbsolutePath = directSessionDirectoryAbsolutePath;
                return true;
            }

            string sessionDateDirectoryName = BuildSessionDateDirectoryNameFromSessionId_Func(_sessionId);
            if (string.IsNullOrWhiteSpace(sessionDateDirectoryName) == false
                && TryBuildValidatedSessionDirectoryAbsolutePath_Func(
                    _rootAbsolutePath,
                    CombineRelativePath_Func(sessionDateDirectoryName, _sessionId),
                    out string dateSessionDirectoryAbsolutePath)
                && Directory.Exists(dateSessionDirectoryAbsolutePath))
            {
                _sessionDirectoryAbsolutePath = dateSessionDirectoryAbsolutePath;
                return true;
            }

            // var. 과거 구조에서는 루트 직하에 바로 sessionId 폴더가 위치했으므로
            // 두 구조를 모두 순회하여 동일 sessionId를 찾습니다.
            var rootDirectoryInfo = new DirectoryInfo(_rootAbsolutePath);
            if (rootDirectoryInfo.Exists == false)
                return false;

            DirectoryInfo sessionDirectoryInfo = rootDirectoryInfo
                .GetDirectories(_sessionId, SearchOption.AllDirectories)
                .FirstOrDefault(_item => IsSessionDirectory_Func(_item));
            if (sessionDirectoryInfo == null)
                return false;

            return TryBuildValidatedSessionDirectoryAbsolutePath_Func(
                _rootAbsolutePath,
                GetRelativePathFromRoot_Func(_rootAbsolutePath, sessionDirectoryInfo.FullName),
                out _sessionDirectoryAbsolutePath);
        }

        private static string GetRelativePathFromRoot_Func(string _rootAbsolutePath, string _childAbsolutePath)
        {
            string normalizedRootAbsolutePath = Path.GetFullPath(_rootAbsolutePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string normalizedChildAbsolutePath = Path.GetFullPath(_childAbsolutePath);
            if (normalizedChildAbsolutePath.StartsWith(normalizedRootAbsolutePath, StringComparison.OrdinalIgnoreCase) == false)
                return string.Empty;

            return normalizedChildAbsolutePath
                .Substring(normalizedRootAbsolutePath.Length)
                .Replace('\\', '/');
        }

        private static bool TryBuildValidatedSessionDirectoryAbsolutePath_Func(
            string _rootAbsolutePath,
            string _sessionId,
            out string _sessionDirectoryAbsolutePath)
        {
            _sessionDirectoryAbsolutePath = string.Empty;
            if (string.IsNullOrWhiteSpace(_rootAbsolutePath) || string.IsNullOrWhiteSpace(_sessionId))
                return false;

            string normalizedRootAbsolutePath = Path.GetFullPath(_rootAbsolutePath);
            string candidateSessionDirectoryAbsolutePath = Path.GetFullPath(Path.Combine(normalizedRootAbsolutePath, _sessionId));
            string rootWithSeparator = normalizedRootAbsolutePath
                .Replace('\\', '/')
                .TrimEnd('/') + "/";
            if (candidateSessionDirectoryAbsolutePath.Replace('\\', '/')
                    .StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase) == false)
                return false;

            _sessionDirectoryAbsolutePath = candidateSessionDirectoryAbsolutePath;
            return true;
        }

        private static double GetDurationSeconds_Func(string _startedAtUtc, string _endedAtUtc)
        {
            if (DateTime.TryParse(_startedAtUtc, null, DateTimeStyles.RoundtripKind, out DateTime startedAtUtc) == false)
                return 0.0;

            if (DateTime.TryParse(_endedAtUtc, null, DateTimeStyles.RoundtripKind, out DateTime endedAtUtc) == false)
                return 0.0;

            return Math.Max(0.0, (endedAtUtc - startedAtUtc).TotalSeconds);
        }

        private static bool ShouldSkipTraceStoreByGroupFilter_Func(RuntimeTraceSink _sink, string[] _groupArr)
        {
            if ((_sink & RuntimeTraceSink.TraceStore) == 0)
                return false;

            if (_groupArr == null || _groupArr.Length == 0)
                return false;

            if (TryGetCachedConfig_Func(out RuntimeTraceConfigData configData, false) == false || configData == null)
                return false;

            string[] includedGroupArr = configData.includedGroupArr ?? Array.Empty<string>();
            string[] excludedGroupArr = configData.excludedGroupArr ?? Array.Empty<string>();

            if (excludedGroupArr.Length > 0 && _groupArr.Any(_group =>
                    excludedGroupArr.Any(_excluded => string.Equals(_excluded, _group, StringComparison.OrdinalIgnoreCase))))
            {
                return true;
            }

            if (includedGroupArr.Length == 0)
                return false;

            bool isIncluded = _groupArr.Any(_group =>
                includedGroupArr.Any(_included => string.Equals(_included, _group, StringComparison.OrdinalIgnoreCase)));
            return isIncluded == false;
        }

        private static string[] NormalizeGroupArr_Func(IEnumerable<string> _groupCollection)
        {
            if (_groupCollection == null)
                return Array.Empty<string>();

            var normalizedGroupList = new List<string>();
            foreach (string rawGroup in _groupCollection)
            {
                if (string.IsNullOrWhiteSpace(rawGroup))
                    continue;

                string normalizedGroup = rawGroup.Trim();
                if (normalizedGroupList.Exists(_item => string.Equals(_item, normalizedGroup, StringComparison.OrdinalIgnoreCase)))
                    continue;

                normalizedGroupList.Add(normalizedGroup);
            }

            return normalizedGroupList.ToArray();
        }

        private static RuntimeTraceSink ResolveEffectiveSink_Func(RuntimeTraceSink _sink)
        {
            if ((_sink & RuntimeTraceSink.TraceStore) == 0)
                return _sink;

            if ((_sink & RuntimeTraceSink.Console) != 0)
                return _sink;

            if (TryGetCachedConfig_Func(out RuntimeTraceConfigData configData, false) && configData.isDefaultConsoleMirrorEnabled)
                return _sink | RuntimeTraceSink.Console;

            return _sink;
        }

        private static void MirrorConsole_Func(
            RuntimeTraceLogKind _logKind,
            string _eventId,
            string _message,
            RuntimeTraceFieldData[] _fieldArr,
            RuntimeTraceSink _sink,
            string[] _groupArr)
        {
            if ((_sink & RuntimeTraceSink.Console) == 0)
                return;

            var stringBuilder = new StringBuilder();
            stringBuilder.Append("[RuntimeTrace]");
            if (string.IsNullOrWhiteSpace(_eventId) == false)
            {
                stringBuilder.Append(" [").Append(_eventId).Append(']');
            }

            if (_groupArr != null && _groupArr.Length > 0)
            {
                stringBuilder.Append(" {").Append(string.Join(", ", _groupArr)).Append('}');
            }

            if (string.IsNullOrWhiteSpace(_message) == false)
            {
                stringBuilder.Append(' ').Append(_message);
            }

            if (_fieldArr != null && _fieldArr.Length > 0)
            {
                stringBuilder.Append(" | ");
                for (int index = 0; index < _fieldArr.Length; index++)
                {
                    RuntimeTraceFieldData fieldData = _fieldArr[index];
                    if (fieldData == null)
                        continue;

                    if (index > 0)
                    {
                        stringBuilder.Append(", ");
                    }

                    stringBuilder.Append(fieldData.key).Append('=').Append(fieldData.value);
                }
            }

            switch (_logKind)
            {
                case RuntimeTraceLogKind.Warning:
                    Debug.LogWarning(stringBuilder.ToString());
                    break;

                case RuntimeTraceLogKind.Error:
                case RuntimeTraceLogKind.Assertion:
                    Debug.LogError(stringBuilder.ToString());
                    break;

                default:
                    Debug.Log(stringBuilder.ToString());
                    break;
            }
        }

        #endregion
    }
}
