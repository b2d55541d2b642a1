/*
 * Routes analytics events either straight out or through named buffers, and can also write each
 * event that goes out as one JSON line in a local file for this session. OnLog_Func is the single
 * entry point: when logging is available it offers the event to TryAppendEventLogBuffer_Func, and
 * only events the buffers do not claim are written locally and passed to the subclass's
 * OnLogOverride_Func for server sending. SetEventLogBufferSetting_Func configures the buffers by
 * mapping source event keys to buffer runtime objects. A flush can come from an append limit, an
 * explicit call, app pause or quit, and it re-enters OnLog_Func in Immediate mode so the combined
 * event skips buffering. Init_Func at layer 0 must run before any logging or buffer setup, because
 * it creates the collections the other methods use.
 */
using Evmeno.FrameWork;
using Evmeno.SDK;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Evmeno.SDK.EventLog
{
    // 전반적인 이벤트 로그
    public abstract class EventLog_Manager : Manager_C
    {
        public const string LogStr = "Evmeno EventLog) ";

        private const string DefaultLocalEventLogFolderName = "이벤트 로그";
        private const string LocalEventLogFilePrefix = "EventLog";
        private const string LocalEventLogFileExtension = ".jsonl";

        /// <summary>
        /// Static handle set at layer 0 of Init_Func; if several managers initialize, the last one
        /// to run wins.
        /// </summary>
        public static EventLog_Manager Instance;

        /// <summary>
        /// Server sending also needs IsInitialize to be true; while it is false, events are neither
        /// queued nor sent to the server, and are only saved locally when local saving is on.
        /// </summary>
        [SerializeField] private bool isServerEventLogSend = true;
        /// <summary>
        /// Passed through SanitizePathSegment_Func before use, so a blank value falls back to the
        /// default folder name and invalid file-name characters become '_'.
        /// </summary>
        [SerializeField] private string localEventLogFolderName = DefaultLocalEventLogFolderName;

        protected List<ParamData> paramDataList;
        protected HashSet<string> paramNameHashSet;

        /// <summary>
        /// Maps a source event key to a buffer key; each source key maps to at most one buffer, the
        /// first one registered in SetEventLogBufferSetting_Func.
        /// </summary>
        private Dictionary<string, string> sourceEventLogKeyToBufferKeyDic;
        /// <summary>
        /// Maps a buffer key to its runtime state; a buffer can be here without any source keys,
        /// and then it is flushed only explicitly or on pause and quit.
        /// </summary>
        private Dictionary<string, EventLogBufferRuntimeData> bufferRuntimeDataDic;

        [SerializeField] private bool isLocalEventLogSave;
        /// <summary>
        /// Created lazily by GetLocalEventLogUserID_Func and kept for this instance's lifetime, so
        /// every line written in one run shares it.
        /// </summary>
        private string localEventLogSessionUserID;
        /// <summary>
        /// Cached after first use, so one run writes to one file even if the user ID or folder
        /// setting changes later.
        /// </summary>
        private string localEventLogFilePath;
        /// <summary>
        /// Local saving alone makes logging available even before the server side has initialized.
        /// </summary>
        public bool IsEventLogAvailable => (IsServerEventLogSend && IsInitialize) || IsLocalEventLogSave;
        public bool IsServerEventLogSend => isServerEventLogSend;
        public bool IsLocalEventLogSave => isLocalEventLogSave;
        public string GetLocalEventLogRootPath => Path.Combine(GetLocalSaveRootPath_Func(), GetSafeLocalEventLogFolderName_Func());
        public string GetLocalEventLogUserRootPath => Path.Combine(GetLocalEventLogRootPath, GetSafeLocalEventLogUserID_Func());
        public abstract bool IsInitialize { get; }

        protected abstract void OnLogOverride_Func(string _eventName, params ParamData[] _paramDataArr);

        /// <summary>
        /// Only layer 0 does work here. Calling it again replaces the collections and so drops the
        /// buffer setup and any buffered state.
        /// </summary>
        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;     // 매니저 - 인스턴스 생성

                paramDataList = new List<ParamData>();
                paramNameHashSet = new HashSet<string>();

                sourceEventLogKeyToBufferKeyDic = new Dictionary<string, string>();
                bufferRuntimeDataDic = new Dictionary<string, EventLogBufferRuntimeData>();
            }
        }

        public void OnLog_Func(string _eventName, string _key, object _value) =>
            OnLog_Func(_eventName, new ParamData(_key, _value));

        public void OnLog_Func(string _eventName, params ParamData[] _paramDataArr) =>
            OnLog_Func(_eventName, EventLogSendMode.Auto, _paramDataArr);

        public void OnLog_Func(string _eventName, EventLogSendMode _sendMode, params ParamData[] _paramDataArr)
        {
            // Read before the availability check, so when only local saving is on, the event is
            // still written to the file but not sent.
            bool isServerLogSend = isServerEventLogSend && IsInitialize;    // 서버 로그 전송할지

            if (!IsEventLogAvailable)
                return;     // 거부 - 전송 불가능

            // True means a buffer took the event, or BufferOnly mode dropped it, so it must not
            // also be written or sent here; flushData is only valid when this append triggered a
            // flush.
            if (TryAppendEventLogBuffer_Func(_eventName, _sendMode, _paramDataArr, out EventLogBufferFlushData flushData))
            {
                if (flushData.IsValid)
                    OnEventLogBufferFlush_Func(flushData);

                return;
            }

            // Reached for Immediate mode, for unmapped events in Auto mode and for flushed buffer
            // output; the local write catches its own exceptions, so a disk failure does not stop
            // the server send below.
            TryWriteLocalEventLog_Func(_eventName, _paramDataArr);

            if (isServerLogSend)
                OnLogOverride_Func(_eventName, _paramDataArr);  // 재정의
        }

        /// <summary>
        /// Virtual so a subclass can supply its own ID; by default this is "LocalSession_" plus a
        /// GUID written as 32 hex digits without hyphens, generated once per instance.
        /// </summary>
        protected virtual string GetLocalEventLogUserID_Func()
        {
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(localEventLogSessionUserID))
                localEventLogSessionUserID = "LocalSession_" + Guid.NewGuid().ToString("N");

            return localEventLogSessionUserID;
        }

        /// <summary>
        /// Uses the LibraryRemocon root when that singleton exists, otherwise a fixed subfolder of
        /// Application.persistentDataPath.
        /// </summary>
        private string GetLocalSaveRootPath_Func()
        {
            if (LibraryRemocon.Instance != null)
                return LibraryRemocon.Instance.GetLocalSaveRootPath;

            return Path.Combine(Application.persistentDataPath, "카라리");
        }

        private string GetSafeLocalEventLogFolderName_Func() =>
            SanitizePathSegment_Func(localEventLogFolderName, DefaultLocalEventLogFolderName);

        private string GetSafeLocalEventLogUserID_Func() =>
            SanitizePathSegment_Func(GetLocalEventLogUserID_Func(), "UnknownUser");

        private void TryWriteLocalEventLog_Func(string _eventName, ParamData[] _paramDataArr)
        {
            if (!isLocalEventLogSave)
                return;

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_eventName))
                return;

            try
            {
                string filePath = GetLocalEventLogFilePath_Func();
                string jsonLine = BuildLocalEventLogJsonLine_Func(_eventName, GetLocalEventLogUserID_Func(), _paramDataArr);
                // UTF8Encoding(false) writes no byte-order mark, so repeated appends never put one
                // in the middle of the file; the trailing newline keeps one JSON object per line.
                File.AppendAllText(filePath, jsonLine + Environment.NewLine, new UTF8Encoding(false));
            }
            catch (Exception exception)
            {
                // The exception is logged and swallowed, so the event is only missing from the
                // file and OnLog_Func carries on.
                Debug.LogException(exception);
                Debug.LogError("Evmeno EventLog) Local EventLog Write Failed : " + _eventName);
            }
        }

        private string GetLocalEventLogFilePath_Func()
        {
            if (!Evmeno_Library.IsNullOrWhiteSpace_Func(localEventLogFilePath))
                return localEventLogFilePath;

            // The directory is created only on this first call. The file name is "EventLog_"
            // followed by the local date and time to the second and then ".jsonl", so two runs
            // started in the same second append to the same file.
            string localEventLogRootPath = GetLocalEventLogUserRootPath;
            System.IO.Directory.CreateDirectory(localEventLogRootPath);
            string fileName = LocalEventLogFilePrefix
                            + "_"
                            + System.DateTime.Now.ToString("yyyy-MM-dd_HHmmss", CultureInfo.InvariantCulture)
                            + LocalEventLogFileExtension;

            localEventLogFilePath = System.IO.Path.Combine(localEventLogRootPath, fileName);
            return localEventLogFilePath;
        }

        /// <summary>
        /// Replaces every character listed by Path.GetInvalidFileNameChars with '_', so "a/b"
        /// becomes "a_b"; a blank value is replaced by the fallback first, and the fallback goes
        /// through the same replacement.
        /// </summary>
        private static string SanitizePathSegment_Func(string _value, string _fallback)
        {
            string result = !Evmeno_Library.IsNullOrWhiteSpace_Func(_value) ? _value : _fallback;
            char[] invalidPathCharArr = System.IO.Path.GetInvalidFileNameChars();
            for (int i = 0; i < invalidPathCharArr.Length; i++)
            {
                result = result.Replace(invalidPathCharArr[i], '_');
            }

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(result))
                return _fallback;

            return result;
        }

        /// <summary>
        /// Builds one line with a fixed field order: schemaVersion 1, utc as the round-trip UTC
        /// timestamp, userID, eventName, then a params object. For example, event "Start" with
        /// params ("lv", 3) and ("", 5) gives
        /// {"schemaVersion":1,"utc":"…","userID":"LocalSession_…","eventName":"Start","params":{"lv":3}},
        /// because the unnamed pair is skipped.
        /// </summary>
        private static string BuildLocalEventLogJsonLine_Func(string _eventName, string _userID, ParamData[] _paramDataArr)
        {
            StringBuilder jsonBuilder = new StringBuilder(256);
            jsonBuilder.Append('{');
            jsonBuilder.Append("\"schemaVersion\":1,");
            jsonBuilder.Append("\"utc\":");
            AppendJsonString_Func(jsonBuilder, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            jsonBuilder.Append(",\"userID\":");
            AppendJsonString_Func(jsonBuilder, _userID);
            jsonBuilder.Append(",\"eventName\":");
            AppendJsonString_Func(jsonBuilder, _eventName);
            jsonBuilder.Append(",\"params\":{");

            // The comma is decided after the skip check, so skipped entries never leave a leading
            // or doubled comma; duplicate names are written twice.
            bool isFirstParam = true;
            if (Evmeno_Library.IsHave_Func(_paramDataArr, 1))
            {
                for (int i = 0; i < _paramDataArr.Length; i++)
                {
                    ParamData paramData = _paramDataArr[i];
                    if (Evmeno_Library.IsNullOrWhiteSpace_Func(paramData.parameter))
                        continue;

                    if (!isFirstParam)
                        jsonBuilder.Append(',');

                    AppendJsonString_Func(jsonBuilder, paramData.parameter);
                    jsonBuilder.Append(':');
                    AppendJsonValue_Func(jsonBuilder, paramData.value);
                    isFirstParam = false;
                }
            }

            jsonBuilder.Append("}}");
            return jsonBuilder.ToString();
        }

        /// <summary>
        /// Writes bool, int and long as bare JSON literals and finite float or double values as
        /// invariant-culture numbers, so a comma decimal separator from the device culture cannot
        /// break the line.
        /// </summary>
        private static void AppendJsonValue_Func(StringBuilder _builder, object _value)
        {
            if (_value == null)
            {
                _builder.Append("null");
                return;
            }

            switch (_value)
            {
                case bool boolValue:
                    _builder.Append(boolValue ? "true" : "false");
                    return;
                case int intValue:
                    _builder.Append(intValue.ToString(CultureInfo.InvariantCulture));
                    return;
                case long longValue:
                    _builder.Append(longValue.ToString(CultureInfo.InvariantCulture));
                    return;
                case float floatValue:
                    if (!float.IsNaN(floatValue) && !float.IsInfinity(floatValue))
                    {
                        _builder.Append(floatValue.ToString(CultureInfo.InvariantCulture));
                        return;
                    }
                    // NaN and infinity have no JSON number form, so they fall through and are
                    // written as quoted ToString text; every other type, such as string, decimal
                    // or an enum, also ends up as a quoted string.
                    break;
                case double doubleValue:
                    if (!double.IsNaN(doubleValue) && !double.IsInfinity(doubleValue))
                    {
                        _builder.Append(doubleValue.ToString(CultureInfo.InvariantCulture));
                        return;
                    }
                    break;
            }

            AppendJsonString_Func(_builder, _value.ToString());
        }

        private static void AppendJsonString_Func(StringBuilder _builder, string _value)
        {
            _builder.Append('"');

            // A value for which IsNullOrWhiteSpace_Func is true is written as "", so text made
            // only of whitespace loses its content.
            if (!Evmeno_Library.IsNullOrWhiteSpace_Func(_value))
            {
                for (int i = 0; i < _value.Length; i++)
                {
                    char currentChar = _value[i];
                    switch (currentChar)
                    {
                        case '"':
                            _builder.Append("\\\"");
                            break;
                        case '\\':
                            _builder.Append("\\\\");
                            break;
                        case '\n':
                            _builder.Append("\\n");
                            break;
                        case '\r':
                            _builder.Append("\\r");
                            break;
                        case '\t':
                            _builder.Append("\\t");
                            break;
                        default:
                            if (currentChar < ' ')
                                _builder.Append("\\u" + ((int)currentChar).ToString("x4", CultureInfo.InvariantCulture));
                            else
                                _builder.Append(currentChar);
                            break;
                    }
                }
            }

            _builder.Append('"');
        }

        /// <summary>
        /// Replaces the whole buffer setup: both maps are cleared first, so a null group, a null
        /// resolver or an empty group leaves buffering off. The resolver turns each TKey into the
        /// string event key that OnLog_Func receives, and a buffer with a missing key, data, flush
        /// key or handler is skipped.
        /// </summary>
        protected void SetEventLogBufferSetting_Func<TKey>(EventLogBufferSettingDataGroup<TKey> _settingDataGroup, Func<TKey, string> _eventLogKeyResolver)
        {
            sourceEventLogKeyToBufferKeyDic.Clear();
            bufferRuntimeDataDic.Clear();

            if (_settingDataGroup == null)
                return;

            if (_eventLogKeyResolver == null)
                return;

            Dictionary<string, EventLogBufferData<TKey>> bufferDataDic = _settingDataGroup.GetBufferDataDic;
            if (!Evmeno_Library.IsHave_Func(bufferDataDic, 1))
                return;

            foreach (KeyValuePair<string, EventLogBufferData<TKey>> keyValuePair in bufferDataDic)
            {
                string bufferKey = keyValuePair.Key;
                EventLogBufferData<TKey> bufferData = keyValuePair.Value;
                if (Evmeno_Library.IsNullOrWhiteSpace_Func(bufferKey) || bufferData == null)
                    continue;

                string flushEventLogKey = _eventLogKeyResolver.Invoke(bufferData.GetFlushEventLogKey);
                if (Evmeno_Library.IsNullOrWhiteSpace_Func(flushEventLogKey))
                    continue;

                int flushCount = bufferData.GetFlushCount;
                float flushIntervalSec = bufferData.GetFlushIntervalSec;
                if (bufferData.GetBufferHandler == null)
                    continue;

                ValidateCompressedKey_Func(bufferKey, bufferData.GetBufferHandler);

                EventLogBufferRuntimeData runtimeData = new EventLogBufferRuntimeData(bufferKey,
                                                                                      flushEventLogKey,
                                                                                      flushIntervalSec,
                                                                                      flushCount,
                                                                                      bufferData.IsFlushOnPause,
                                                                                      bufferData.GetSoftPayloadFlushLength,
                                                                                      bufferData.GetMaxPayloadLength,
                                                                                      bufferData.GetBufferHandler);

                bufferRuntimeDataDic.Add(bufferKey, runtimeData);

                List<TKey> sourceEventLogKeyList = bufferData.GetSourceEventLogKeyList;
                if (!Evmeno_Library.IsHave_Func(sourceEventLogKeyList, 1))
                    continue;

                foreach (TKey sourceEventLogKeySrc in sourceEventLogKeyList)
                {
                    string sourceEventLogKey = _eventLogKeyResolver.Invoke(sourceEventLogKeySrc);
                    if (Evmeno_Library.IsNullOrWhiteSpace_Func(sourceEventLogKey))
                        continue;

                    // A source key already claimed by an earlier buffer stays with that buffer;
                    // which buffer counts as earlier follows the dictionary's enumeration order.
                    if (sourceEventLogKeyToBufferKeyDic.TryGetValue(sourceEventLogKey, out string registeredBufferKey))
                        continue;

                    sourceEventLogKeyToBufferKeyDic.Add(sourceEventLogKey, bufferKey);
                }
            }
        }

        /// <summary>
        /// Decides whether a buffer takes the event. Immediate mode always returns false. For a key
        /// with no buffer, Auto returns false so the caller sends the event directly, while
        /// BufferOnly returns true, which drops it. A mapped key with no runtime entry also returns
        /// true and is dropped.
        /// </summary>
        protected bool TryAppendEventLogBuffer_Func(string _eventLogKey,
                                                    EventLogSendMode _sendMode,
                                                    ParamData[] _paramDataArr,
                                                    out EventLogBufferFlushData _flushData)
        {
            _flushData = default(EventLogBufferFlushData);

            if (_sendMode == EventLogSendMode.Immediate)
                return false;

            if (!Evmeno_Library.IsHave_Func(sourceEventLogKeyToBufferKeyDic, 1))
            {
                if (_sendMode == EventLogSendMode.BufferOnly)
                    return true;

                return false;
            }

            if (!sourceEventLogKeyToBufferKeyDic.TryGetValue(_eventLogKey, out string bufferKey))
            {
                if (_sendMode == EventLogSendMode.BufferOnly)
                    return true;

                return false;
            }

            if (!bufferRuntimeDataDic.TryGetValue(bufferKey, out EventLogBufferRuntimeData runtimeData) || runtimeData == null)
                return true;

            runtimeData.Append_Func(_eventLogKey, _paramDataArr);

            // After the append, at most one flush is tried, in the order payload limit, count
            // limit, time limit. The time limit is only checked here, so a buffer that gets no new
            // events is never flushed by time in this code.
            if (runtimeData.IsFlushPayloadLimit_Func() && runtimeData.CanFlushOnAppend_Func(EventLogBufferFlushReason.PayloadLimit))
                TryFlushEventLogBuffer_Func(bufferKey, EventLogBufferFlushReason.PayloadLimit, out _flushData);
            else if (runtimeData.IsFlushCountLimit_Func() && runtimeData.CanFlushOnAppend_Func(EventLogBufferFlushReason.CountLimit))
                TryFlushEventLogBuffer_Func(bufferKey, EventLogBufferFlushReason.CountLimit, out _flushData);
            else if (runtimeData.IsFlushTimeLimit_Func() && runtimeData.CanFlushOnAppend_Func(EventLogBufferFlushReason.TimeLimit))
                TryFlushEventLogBuffer_Func(bufferKey, EventLogBufferFlushReason.TimeLimit, out _flushData);

            // Returns true even when no flush happened; _flushData then stays default, and the
            // caller checks IsValid.
            return true;
        }

        /// <summary>
        /// Returns false when no buffers exist or the key is unknown; otherwise the result and the
        /// flush data come from the runtime's TryFlush_Func. Nothing is sent here.
        /// </summary>
        public bool TryFlushEventLogBuffer_Func(string _bufferKey,
                                                EventLogBufferFlushReason _flushReason,
                                                out EventLogBufferFlushData _flushData)
        {
            _flushData = default(EventLogBufferFlushData);

            if (!Evmeno_Library.IsHave_Func(bufferRuntimeDataDic, 1))
                return false;

            if (!bufferRuntimeDataDic.TryGetValue(_bufferKey, out EventLogBufferRuntimeData runtimeData))
                return false;

            return runtimeData.TryFlush_Func(_flushReason, out _flushData);
        }

        /// <summary>
        /// Public entry for a manual flush; returns true whenever TryFlush_Func succeeded, even if
        /// the resulting data is not valid and nothing is sent.
        /// </summary>
        public bool FlushEventLogBuffer_Func(string _bufferKey,
                                             EventLogBufferFlushReason _flushReason)
        {
            if (!TryFlushEventLogBuffer_Func(_bufferKey, _flushReason, out EventLogBufferFlushData flushData))
                return false;

            if (flushData.IsValid)
                OnEventLogBufferFlush_Func(flushData);

            return true;
        }

        /// <summary>
        /// Sends the flushed payload as a new event in Immediate mode, which makes
        /// TryAppendEventLogBuffer_Func return false at once. This keeps the output from being
        /// buffered again and leaves the buffer map unchanged while
        /// FlushPauseEnabledEventLogBuffer_Func loops over it. OnLog_Func checks availability
        /// again, so with logging off the flushed data is discarded.
        /// </summary>
        protected virtual void OnEventLogBufferFlush_Func(EventLogBufferFlushData _flushData)
        {
            OnLog_Func(_flushData.eventLogKey,
                       EventLogSendMode.Immediate,
                       _flushData.paramDataArr);
        }

        /// <summary>
        /// Unity message; only the move into pause flushes, and resuming does nothing.
        /// </summary>
        protected virtual void OnApplicationPause(bool _isPause)
        {
            if (!_isPause)
                return;

            FlushPauseEnabledEventLogBuffer_Func();
        }

        protected virtual void OnApplicationQuit()
        {
            FlushPauseEnabledEventLogBuffer_Func();
        }

        /// <summary>
        /// Shared by pause and quit: flushes only buffers marked IsFlushOnPause, using reason
        /// AppPause in both cases.
        /// </summary>
        private void FlushPauseEnabledEventLogBuffer_Func()
        {
            if (!Evmeno_Library.IsHave_Func(bufferRuntimeDataDic, 1))
                return;

            foreach (EventLogBufferRuntimeData runtimeData in bufferRuntimeDataDic.Values)
            {
                if (!runtimeData.IsFlushOnPause)
                    continue;

                if (!runtimeData.TryFlush_Func(EventLogBufferFlushReason.AppPause, out EventLogBufferFlushData flushData))
                    continue;

                OnEventLogBufferFlush_Func(flushData);
            }
        }

        private void ValidateCompressedKey_Func(string _bufferKey, EventLogBufferHandler _handler)
        {
            IEnumerable<string> compressedKeyEnumerable = _handler.GetCompressedKeyEnumerable_Func();
            if (compressedKeyEnumerable == null)
                return;

            HashSet<string> compressedKeyHashSet = new HashSet<string>();
            foreach (string compressedKey in compressedKeyEnumerable)
            {
                if (Evmeno_Library.IsNullOrWhiteSpace_Func(compressedKey))
                    continue;

                compressedKeyHashSet.Add(compressedKey);
            }
        }

        // 초기화 결과 로그
        protected void OnInitializeDone_Func(bool _isSuccess, string _msg = null)
        {
            string logMsg = StringBuilder_C.Append_Func(LogStr, "Init Result : ", _isSuccess.ToString());
            if (!Evmeno_Library.IsNullOrWhiteSpace_Func(_msg))
                logMsg = StringBuilder_C.Append_Func(logMsg, " / (Msg) ", _msg);

            Debug.Log(logMsg);
        }

        // 로그 결과 로그
        protected void OnLogDone_Func(string _eventName) =>
            Debug.Log(StringBuilder_C.Append_Func(LogStr, "OnLogDone) Event Name : ", _eventName));

        protected enum AdLogType
        {
            None,

            Impression,
            Try,
            WatchDone,
            Fail
        }

        protected enum InappLogType
        {
            None,

            Impression,
            Try,
            Purchase,
            Cancel,
            Fail
        }
    }
}
