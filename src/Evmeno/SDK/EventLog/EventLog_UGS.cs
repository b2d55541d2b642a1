/*
 * Connects the event log manager to Unity Gaming Services Analytics. At layer 0, Init_Func starts
 * Unity Services initialization without waiting for it; until UnityServices reports Initialized,
 * the base class does not send to the server and only saves locally. At layer 2, Init_Func applies
 * an external user ID. OnLogOverride_Func turns each event into a TrackingLogEvt with typed
 * parameters and records it. The flush and consent methods do nothing before initialization.
 */
using Evmeno.SDK.EventLog;
using System;
using System.Threading.Tasks;
using Unity.Services.Analytics;
using Unity.Services.Core;
using UnityEngine;

namespace Evmeno.SDK.EventLog
{
    // 유니티 게임 서비스 이벤트 로그 - 조상
    public abstract class EventLog_UGS : EventLog_Manager
    {
        /// <summary>
        /// When true, consent-based collection starts right after initialization succeeds;
        /// otherwise it starts only when OnDataCollection_Func is called with Agree.
        /// </summary>
        [SerializeField] private bool isAutoDataCollection = true;
        /// <summary>
        /// Only read when EvmenoLibrary_C.IsTestMode is true; initialization then goes ahead only
        /// if this flag is set.
        /// </summary>
        [SerializeField] private bool isTestMode;

        /// <summary>
        /// Returns a status text instead of an ID when server sending is off or initialization has
        /// not finished, so anything that displays this value shows that text.
        /// </summary>
        public string GetUserID
        {
            get
            {
                if (!IsServerEventLogSend)
                    return "서버 전송 비활성";

                if (!IsInitialize)
                    return "초기화 대기";

                return AnalyticsService.Instance.GetAnalyticsUserID();
            }
        }

        /// <summary>
        /// Reads the global Unity Services state, so initialization done elsewhere in the app also
        /// counts.
        /// </summary>
        public override bool IsInitialize => UnityServices.State == ServicesInitializationState.Initialized;

        public override void Init_Func(int _layer)
        {
            base.Init_Func(_layer);

            // This check runs at every layer but logs only at layer 0; the test-mode check below
            // logs at every layer it stops.
            if (!IsServerEventLogSend)
            {
                if (_layer == 0)
                    Debug.Log("Evmeno EventLog) UGS Initializing... Cancelled. (Server EventLog Off)");
                return;
            }

            if (EvmenoLibrary_C.IsTestMode)
            {
                if (!isTestMode)
                {
                    Debug.Log("Evmeno EventLog) UGS Initializing... Cancelled. (Test Mode)");
                    return;
                }
            }

            if (_layer == 0) // 초기 시작
            {
                Debug.Log("Evmeno EventLog) UGS Initializing...");

                // The returned Task is not awaited. The method catches its own exceptions, and
                // events logged before it finishes are not sent to the server.
                OnInitializeStart();
            }
            else if (_layer == 2)
            {
                // Passes no ID and asks for no logging, so the ID comes from GetCustomUserID_Func;
                // nothing is set when that returns null, which is the default.
                SetCustomUserID_Func(null, false);
            }
        }

        /// <summary>
        /// 초기화 시작하는 메서드!
        /// </summary>
        private async Task OnInitializeStart()
        {
            try
            {
                await UnityServices.InitializeAsync();

                if (isAutoDataCollection)
                    OnDataCollection_Func(DataCollectionType.Agree);

                // GetUserID now returns the analytics ID, because the state is Initialized.
                OnInitializeDone_Func(true, "UserID : " + GetUserID);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                OnInitializeDone_Func(false, "Exception : " + e.Message);
            }
        }

        /// <summary>
        /// Parameters with a blank name or a null value are skipped silently. Values other than
        /// int, float, string, bool, long and double are reported as errors and left out, whereas
        /// the local JSON file writes them as strings. The event is recorded even when some
        /// parameters were dropped.
        /// </summary>
        protected override void OnLogOverride_Func(string _eventName, params ParamData[] _paramDataArr)
        {
            if (string.IsNullOrWhiteSpace(_eventName))
            {
                Debug.LogError("Evmeno EventLog) Event name is null or empty");
                return;
            }

            TrackingLogEvt evt = new TrackingLogEvt(_eventName); // 추적 이벤트 로그 - 유니티 자동 전송 방지

            if (Evmeno_Library.IsHave_Func(_paramDataArr, 1)) // 파라미터 있으면
            {
                foreach (var item in _paramDataArr)
                {
                    if (!Evmeno_Library.IsNullOrWhiteSpace_Func(item.parameter) && item.value != null)
                    {
                        switch (item.value)
                        {
                            case int v:
                                evt.SetParameter_Func(item.parameter, v);
                                break;
                            case float v:
                                evt.SetParameter_Func(item.parameter, v);
                                break;
                            case string v:
                                evt.SetParameter_Func(item.parameter, v);
                                break;
                            case bool v:
                                evt.SetParameter_Func(item.parameter, v);
                                break;
                            case long v:
                                evt.SetParameter_Func(item.parameter, v);
                                break;
                            case double v:
                                evt.SetParameter_Func(item.parameter, v);
                                break;
                            default:
                                Debug.LogError(StringBuilder_C.Append_Func(LogStr, "Wrong Param Type : ", item.parameter, " / Value : ", item.value.ToString()));
                                break;
                        }
                    }
                }
            }

            try
            {
                AnalyticsService.Instance.RecordEvent(evt);
            }
            catch (Exception exc)
            {
                Debug.LogException(exc);
                Debug.LogError("Evmeno EventLog) Failed to record event: " + _eventName);
            }

            // Logged even when RecordEvent threw.
            OnLogDone_Func(_eventName);
        }

        /// <summary>
        /// Asks the analytics service to upload queued events now; before initialization it returns
        /// without doing anything.
        /// </summary>
        public void OnFlush_Func()
        {
            if (!IsInitialize)
                return;

            try
            {
                AnalyticsService.Instance.Flush();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        protected virtual string GetCustomUserID_Func() => null;

        /// <summary>
        /// A blank argument falls back to GetCustomUserID_Func, which returns null unless a
        /// subclass overrides it.
        /// </summary>
        public void SetCustomUserID_Func(string _customUserID = null, bool _isLog = true)
        {
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_customUserID))
                _customUserID = GetCustomUserID_Func();

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(_customUserID))
            {
                if (_isLog)
                    Debug.Log(StringBuilder_C.Append_Func(LogStr, "Set CustomUserID Null..."));
                return;
            }

            UnityServices.ExternalUserId = _customUserID; // 커스텀 유저 ID 넣기
            if (_isLog)
                Debug.Log(StringBuilder_C.Append_Func(LogStr, "Set CustomUserID Done : ", _customUserID));
        }

        public void OnDataCollection_Func(DataCollectionType _dataCollectionType)
        {
            // The request is logged before the initialization check, so a call made too early
            // leaves both this log and a warning but changes nothing.
            Debug.Log("Evmeno EventLog) DataCollection : " + _dataCollectionType);

            if (!IsInitialize)
            {
                Debug.LogWarning("Evmeno EventLog) Cannot set data collection: Not initialized");
                return;
            }

            try
            {
                switch (_dataCollectionType)
                {
                    case DataCollectionType.Agree:
                        {
                            AnalyticsService.Instance.StartDataCollection();
                            break;
                        }
                    case DataCollectionType.Disagree:
                        {
                            AnalyticsService.Instance.StopDataCollection();
                            break;
                        }
                    case DataCollectionType.Delete:
                        {
                            AnalyticsService.Instance.RequestDataDeletion();
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Debug.LogError(LogStr + $"Failed to set data collection: {_dataCollectionType}");
            }
        }
    }
}
