using System;
using Evmeno;
using Evmeno.SDK;
using Evmeno.SDK.EventLog;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using VirtuosoChallenge;



namespace VirtuosoChallenge
{
    /// <summary>
    /// 프로젝트 전용 이벤트 로그 전송 관리자
    /// </summary>
    public class EventLog_Manager : EventLog_UGS
    {
        // 상호작용 추적 이벤트 로그
        public const string InteractionTraceBufferKey = "RedBall_InteractionTrace";

        // Stage 상세 추적 이벤트 로그
        public const string StageDetailTraceBufferKey = "RedBall_StageDetailTrace";


        // EventLog_Mgr 진입점
        public static EventLog_Manager Instance;

        [SerializeField] private RedBallEventLogBufferSettingDataGroup eventLogBufferSettingDataGroup;
        private string buildSessionCustomUserID;



        /// <summary>
        /// Instance and the custom user ID are set before base init, so the base reads the
        /// session-based ID when it starts.
        /// </summary>
        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;
                if (IsServerEventLogSend)
                {
                    SetCustomUserID_Func(null, false);
                }
            }

            base.Init_Func(_layer);

            // 상호작용 추적 이벤트 로그 버퍼 설정은 보조 초기화
            // - 기본 EventLog_UGS 초기화가 끝난 뒤 설정할 경우 Init_Func 재진입으로 구독 해제가 꼬일 수 있어 마지막에 등록합니다.
            if (_layer == 0)
            {
                InitRedBallEventLogBuffer_Func();
            }
        }



        /// <summary>
        /// RedBall 이벤트 로그 버퍼 초기화
        /// </summary>
        private void InitRedBallEventLogBuffer_Func()
        {
            RedBallEventLogBufferSettingDataGroup _bufferSettingDataGroup = eventLogBufferSettingDataGroup;
            if (_bufferSettingDataGroup == null)
            {
                // Without an assigned asset, a default group is built so the RedBall trace keys
                // are still registered.
                _bufferSettingDataGroup = RedBallEventLogBufferSettingDataGroup.CreateRedBallDefault_Func();
            }

            // Ensures the trace buffer entries exist even in an assigned asset that lacks them.
            _bufferSettingDataGroup.EnsureRedBallDefaultBufferData_Func();
            eventLogBufferSettingDataGroup = _bufferSettingDataGroup;

            // eventLogBufferSettingDataGroup = null 상태로 초기화하면
            // 기본 EventLog_UGS의 Default Buffer 설정으로 돌아가 InteractionTrace Key가 매칭되지 않습니다.
            SetEventLogBufferSetting_Func<EventLogKey>(_bufferSettingDataGroup, _eventLogKey => _eventLogKey?.GetKey);
        }



        /// <summary>
        /// 이벤트 로그 송신을 요청합니다.
        /// - 선언된 이벤트/버퍼 정책에 따라 즉시 전송 또는 버퍼 처리 수행
        /// </summary>
        /// <param name="_eventData">송신할 EventLog 선언 데이터</param>
        /// <param name="_paramDataArr">이벤트별 파라미터 목록</param>
        public void OnLogEvent_Func(EventLogData _eventData, params ParamData[] _paramDataArr)
        {
            OnLogEvent_Func(_eventData, EventLogSendMode.Auto, _paramDataArr);
        }


        /// <summary>
        /// 이벤트 로그 송신을 선언된 정책대로 요청합니다.
        /// - 선언된 이벤트/버퍼 정책에 따라 즉시 전송 또는 버퍼 처리 수행
        /// </summary>
        /// <param name="_eventData">송신할 EventLog 선언 데이터</param>
        /// <param name="_sendMode">자동 반복 로그의 전송 방식 오버라이드</param>
        /// <param name="_paramDataArr">이벤트별 파라미터 목록</param>
        public void OnLogEvent_Func(EventLogData _eventData, EventLogSendMode _sendMode, params ParamData[] _paramDataArr)
        {
            if (_eventData == null)
            {
                return;
            }

            // Disabled events stop here; OnLogOverride_Func checks again for calls that bypass
            // this path.
            if (!_eventData.isEnabled)
            {
                // 예: clipboard_save는 프로젝트에서 사용하지 않도록 끄고, 서버 송신 경로를 완전히 제외한다.
                return;
            }

            if (!IsEventLogAvailable)
            {
                return;
            }

            // 선언된 이벤트의 송신 방식에 따라 지연 모드와 즉시 모드를 분리한다.
            if (TryAppendEventLogBuffer_Func(_eventData.Key, _sendMode, _paramDataArr, out EventLogBufferFlushData _bufferFlushData))
            {
                if (_bufferFlushData.IsValid)
                {
                    SendImmediateEventLog_Func(_bufferFlushData.eventLogKey, _bufferFlushData.paramDataArr);
                }

                return;
            }

            SendImmediateEventLog_Func(_eventData.Key, _paramDataArr);
        }


        /// <summary>
        /// 상호작용 추적 이벤트 로그 버퍼를 수동 전송합니다.
        /// </summary>
        /// <param name="_traceReason">flush 요청 사유</param>
        public bool FlushInteractionTraceBuffer_Func(string _traceReason)
        {
            // 수동 flush에서 리플레이 start를 제거하려면 핸들러에 직접 사유 유무를 전달해야 한다.
            // - 너무 많은 리플레이 정보는 구매 요청 사유를 흐리고 이벤트 용량을 낭비한다.
            GetInteractionTraceEventLogBufferHandler_Func()?.SetManualTraceReason_Func(_traceReason);
            return FlushEventLogBuffer_Func(InteractionTraceBufferKey, EventLogBufferFlushReason.Manual);
        }


        /// <summary>
        /// Stage 상세 추적 이벤트 로그 버퍼를 수동 전송합니다.
        /// </summary>
        /// <param name="_traceReason">flush 요청 사유</param>
        public bool FlushStageDetailTraceBuffer_Func(string _traceReason)
        {
            // 수동 flush에서 Stage 리플레이 start를 제거하려면 핸들러에 직접 사유 유무를 전달해야 한다.
            // - Stage도 구매 요청 시 추가 리플레이 정보는 보내지 않는 정책을 공유한다.
            GetStageDetailTraceEventLogBufferHandler_Func()?.SetManualTraceReason_Func(_traceReason);
            return FlushEventLogBuffer_Func(StageDetailTraceBufferKey, EventLogBufferFlushReason.Manual);
        }


        /// <summary>
        /// 현재 설정된 상호작용 추적 버퍼 핸들러를 조회합니다.
        /// </summary>
        private RedBallInteractionTraceEventLogBufferHandler GetInteractionTraceEventLogBufferHandler_Func()
        {
            return GetInteractionTraceEventLogBufferHandler_Func(eventLogBufferSettingDataGroup);
        }


        /// <summary>
        /// 지정한 버퍼 설정에서 상호작용 추적 핸들러를 조회합니다.
        /// </summary>
        /// <param name="_eventLogBufferSettingDataGroup">조회할 버퍼 설정 DataGroup</param>
        /// <returns>등록된 상호작용 추적 버퍼 핸들러</returns>
        private static RedBallInteractionTraceEventLogBufferHandler GetInteractionTraceEventLogBufferHandler_Func(RedBallEventLogBufferSettingDataGroup _eventLogBufferSettingDataGroup)
        {
            if (_eventLogBufferSettingDataGroup == null)
                return null;

            // Both the missing-key case and the wrong handler type return null, so callers use the
            // null-conditional.
            if (!_eventLogBufferSettingDataGroup.GetBufferDataDic.TryGetValue(InteractionTraceBufferKey, out EventLogBufferData<EventLogKey> _bufferData))
                return null;

            if (_bufferData == null)
                return null;

            return _bufferData.GetBufferHandler as RedBallInteractionTraceEventLogBufferHandler;
        }


        /// <summary>
        /// 현재 설정된 Stage 상세 추적 버퍼 핸들러를 조회합니다.
        /// </summary>
        private RedBallStageDetailTraceEventLogBufferHandler GetStageDetailTraceEventLogBufferHandler_Func()
        {
            return GetStageDetailTraceEventLogBufferHandler_Func(eventLogBufferSettingDataGroup);
        }


        /// <summary>
        /// 지정한 버퍼 설정에서 Stage 상세 추적 핸들러를 조회합니다.
        /// </summary>
        /// <param name="_eventLogBufferSettingDataGroup">조회할 버퍼 설정 DataGroup</param>
        /// <returns>등록된 Stage 상세 추적 버퍼 핸들러</returns>
        private static RedBallStageDetailTraceEventLogBufferHandler GetStageDetailTraceEventLogBufferHandler_Func(RedBallEventLogBufferSettingDataGroup _eventLogBufferSettingDataGroup)
        {
            if (_eventLogBufferSettingDataGroup == null)
                return null;

            if (!_eventLogBufferSettingDataGroup.GetBufferDataDic.TryGetValue(StageDetailTraceBufferKey, out EventLogBufferData<EventLogKey> _bufferData))
                return null;

            if (_bufferData == null)
                return null;

            return _bufferData.GetBufferHandler as RedBallStageDetailTraceEventLogBufferHandler;
        }


        /// <summary>
        /// 단일 이벤트 로그를 즉시 송신합니다.
        /// - flush 모드에서는 버퍼 경유 없이 직접 송신
        /// </summary>
        /// <param name="_eventLogKey">송신할 이벤트 로그 Key</param>
        /// <param name="_paramDataArr">이벤트별 파라미터 목록</param>
        private void SendImmediateEventLog_Func(string _eventLogKey, params ParamData[] _paramDataArr)
        {
            // Forces Immediate so that flushed batches are not buffered again.
            OnLog_Func(_eventLogKey, EventLogSendMode.Immediate, _paramDataArr);
        }


        /// <summary>
        /// 비활성화된 EventLog Key의 송신을 차단한다.
        /// </summary>
        /// <param name="_eventName">송신할 이벤트 Key</param>
        /// <param name="_paramDataArr">호출자가 넘긴 이벤트 파라미터</param>
        protected override void OnLogOverride_Func(string _eventName, params ParamData[] _paramDataArr)
        {
            // Events not found in the table pass through, and only an explicit isEnabled false
            // blocks them.
            if (DataBase_Manager.Instance != null &&
                DataBase_Manager.Instance.GetEventLog != null &&
                DataBase_Manager.Instance.GetEventLog.TryGetData_Func(_eventName, out EventLogData _eventLogData) &&
                _eventLogData != null &&
                !_eventLogData.isEnabled)
            {
                // clipboard_save 같은 비활성 이벤트는 서버 이벤트, 기본 파라미터 리플레이 후보, 로컬 스트림 후보에서 모두 제외한다.
                return;
            }

            base.OnLogOverride_Func(_eventName, _paramDataArr);
        }


        /// <summary>
        /// 저장 활성화 빌드에서는 CustomUserID를 서버 이벤트로 보내지 않는다.
        /// - 서버 이벤트 전송 데이터까지 계정 귀속이나 추적ID로 연결하지 않기 위한 정책
        /// - 저장 비활성화 빌드는 실행 세션마다 새로 만든 세션 ID를 사용한다.
        /// </summary>
        protected override string GetCustomUserID_Func()
        {
            // With saving active, the server gets no custom ID at all.
            if (IsSaveActivate_Func())
            {
                return null;
            }

            // The ID is created once per run and cached, so all events in a session share it. A
            // restart produces a new one.
            if (buildSessionCustomUserID.IsNullOrWhiteSpace_Func())
            {
                buildSessionCustomUserID = $"RedBallSession_{Guid.NewGuid():N}";
            }

            return buildSessionCustomUserID;
        }


        /// <summary>
        /// 로컬/조회 Key에는 세션 ID가 있으면 그 값을, 없으면 기기 고유값을 사용한다.
        /// </summary>
        protected override string GetLocalEventLogUserID_Func()
        {
            // Priority order: session ID, then device ID, then the base fallback. The device ID is
            // used only for the local key, never for server events.
            string _customUserID = GetCustomUserID_Func();
            if (!_customUserID.IsNullOrWhiteSpace_Func())
            {
                return _customUserID;
            }

            string _deviceUniqueID = SystemInfo.deviceUniqueIdentifier;
            if (_deviceUniqueID.IsNullOrWhiteSpace_Func())
            {
                return base.GetLocalEventLogUserID_Func();
            }

            return _deviceUniqueID;
        }


        private bool IsSaveActivate_Func()
        {
            DataBase_Manager _dataBaseManager = DataBase_Manager.Instance;
            // When the database or the define data is not ready, saving is treated as active, so
            // no session ID is produced.
            if (_dataBaseManager == null || _dataBaseManager.GetDefine_C == null)
            {
                return true;
            }

            return _dataBaseManager.GetDefine_C.isSaveActivate;
        }
    }
}
