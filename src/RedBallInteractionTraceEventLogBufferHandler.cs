using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Evmeno;
using Evmeno.SDK;
using Evmeno.SDK.EventLog;
using UnityEngine;

/// <summary>
/// RedBall 상호작용 흔적을 하나의 string 배치 이벤트 로그로 정리하는 전용 배치 핸들러이다.
///
/// 입력된 상호작용 항목은 Trace 문자열에 순서대로 추가되며,
/// CanFlushOnAppend_Func에서 Select가 아닌 항목이 추가되면 즉시 전송을 허용한다.
///
/// Trace 문자열: v2|[SSV]|[SSV]...
/// SSV(Select): [Sequence]:S:[TotalPlayTimeSec]:[PropKey]
/// SSV(Drop): [Sequence]:D:[TotalPlayTimeSec]:[PropKey]:[DropTargetKey]:[DropResult]
/// PropKey: string(Select / Drop에서 사용한 Prop Key, 없으면 "UnknownProp")
/// DropTargetKey: string(Drop 대상 객체 Key, 없으면 "None")
/// DropResult: string(NoReaction, InvalidTarget, Rejected, StateChanged, Consumed, Spawned, Clear, Reset)
/// 배치 파라미터: StageID / TotalPlayTimeSec / TraceReason / SelectCount / DropCount / ResultSummary / Trace / IsTruncated / AttemptNo / TraceVersion
/// StageID / TotalPlayTimeSec / AttemptNo는 마지막 항목의 값이며, 항목에 값이 없으면 직전 항목의 값을 유지한다.
/// </summary>
[CreateAssetMenu(menuName = "Evmeno/TrackingLog/RedBall Interaction Trace Buffer Handler", fileName = "RedBallInteractionTraceEventLogBufferHandler")]
public sealed class RedBallInteractionTraceEventLogBufferHandler : EventLogBufferHandler
{
    #region Const

    /// <summary>
    /// Trace 버전 식별자이다.
    /// </summary>
    public const string TraceVersion = "v2";

    #region Select

    /// <summary>
    /// 선택 흔적의 현재 StageID 인덱스이다.
    /// </summary>
    private const int SelectParam_StageID = 0;

    /// <summary>
    /// 선택 흔적의 해당 판 진행 시간 인덱스이다.
    /// </summary>
    private const int SelectParam_TotalPlayTimeSec = 1;

    /// <summary>
    /// 선택 흔적의 현재 AttemptNo 인덱스이다.
    /// </summary>
    private const int SelectParam_AttemptNo = 2;

    /// <summary>
    /// 선택 흔적의 Prop Key 인덱스이다.
    /// </summary>
    private const int SelectParam_PropKey = 3;
    #endregion

    #region Drop

    /// <summary>
    /// Drop 흔적의 현재 StageID 인덱스이다.
    /// </summary>
    private const int DropParam_StageID = 0;

    /// <summary>
    /// Drop 흔적의 해당 판 진행 시간 인덱스이다.
    /// </summary>
    private const int DropParam_TotalPlayTimeSec = 1;

    /// <summary>
    /// Drop 흔적의 현재 AttemptNo 인덱스이다.
    /// </summary>
    private const int DropParam_AttemptNo = 2;

    /// <summary>
    /// Drop 흔적의 Prop Key 인덱스이다.
    /// </summary>
    private const int DropParam_PropKey = 3;

    /// <summary>
    /// Drop 흔적의 대상 객체 Key 인덱스이다.
    /// </summary>
    private const int DropParam_TargetKey = 4;

    /// <summary>
    /// Drop 흔적의 판정 결과 인덱스이다.
    /// </summary>
    private const int DropParam_DropResult = 5;
    #endregion

    #endregion

    /// <summary>
    /// 이번 배치 전송의 명시적 Trace 사유이다.
    /// 수동 Stage 종료 flush에서 StageEnd 대신 사용된다.
    /// </summary>
    private string manualTraceReason;
    #region Public Func

    /// <summary>
    /// Stage 종료 직전에 저장된 상호작용 배치를 flush할 때 명시적인 Trace 사유를 전달한다.
    /// Manual flush 사유에서만 사용된다.
    /// </summary>
    public void SetManualTraceReason_Func(string _traceReason)
    {
        manualTraceReason = _traceReason;
    }
    #endregion

    #region Override

    /// <summary>
    /// 상호작용 흔적 압축 문자열에 등장할 수 있는 Key Set을 반환한다.
    /// </summary>
    public override IEnumerable<string> GetCompressedKeyEnumerable_Func()
    {
        yield return "S";
        yield return "D";
    }

    /// <summary>
    /// 누적된 상호작용 항목 묶음으로 배치 이벤트 로그용 파라미터를 생성한다.
    /// 로그 데이터는 flush 시점에 조회한다.
    /// </summary>
    public override ParamData[] BuildFlushParamArr_Func(EventLogBufferFlushContext _context)
    {
        if (DataBase_Manager.Instance == null || DataBase_Manager.Instance.GetEventLog == null)
        {
            return new ParamData[0];
        }

        EventLogData targetEventLogData;
        if (DataBase_Manager.Instance.GetEventLog.TryGetData_Func(_context.flushEventLogKey, out targetEventLogData) == false ||
            targetEventLogData == null)
        {
            return new ParamData[0];
        }

        // Despite its name, this flag is sent as the IsTruncated parameter. It becomes true only
        // when the trace is cut to the payload limit.
        bool isGuaranteed = false;
        // 결과 분포는 Trace 문자열과 같은 이벤트를 1회 순회하며 함께 수집한다.
        Dictionary<string, int> resultCountDic = new Dictionary<string, int>();
        string stageID;
        float totalPlayTimeSec;
        int attemptNo;
        int dropCount;
        int selectCount;
        // The trace is rebuilt from the full append list on every flush. Result counts are filled
        // in the same pass, so they always match the trace entries.
        string actionTrace = BuildActionTrace_Func(
            _context.appendDataList,
            out stageID,
            out totalPlayTimeSec,
            out attemptNo,
            out selectCount,
            out dropCount,
            resultCountDic);

        // payload 제한보다 길면 잘린 문자열임을 표시한다.
        if (0 < _context.maxPayloadLength && _context.maxPayloadLength < actionTrace.Length)
        {
            // The cut is by character count and ignores entry boundaries, so the last entry may
            // end partway through. For example, with a limit of 4096 and a 4200-character trace,
            // the last 104 characters are dropped.
            actionTrace = actionTrace.Substring(0, _context.maxPayloadLength);
            isGuaranteed = true;
        }

        string traceReason = ResolveTraceReason_Func(_context.flushReason);
        // Result counts cover every Drop in the batch, including any Drops lost from a truncated
        // trace.
        string resultSummary = BuildResultSummary_Func(resultCountDic);

        // The array order must match param1 through param10 of the flush event data, because each
        // slot takes its name from the matching param field.
        ParamData[] paramDataArr = new ParamData[10];
        paramDataArr[0] = new ParamData(targetEventLogData.param1, stageID);
        paramDataArr[1] = new ParamData(targetEventLogData.param2, totalPlayTimeSec);
        paramDataArr[2] = new ParamData(targetEventLogData.param3, traceReason);
        paramDataArr[3] = new ParamData(targetEventLogData.param4, selectCount);
        paramDataArr[4] = new ParamData(targetEventLogData.param5, dropCount);
        paramDataArr[5] = new ParamData(targetEventLogData.param6, resultSummary);
        paramDataArr[6] = new ParamData(targetEventLogData.param7, actionTrace);
        paramDataArr[7] = new ParamData(targetEventLogData.param8, isGuaranteed);
        paramDataArr[8] = new ParamData(targetEventLogData.param9, attemptNo);
        paramDataArr[9] = new ParamData(targetEventLogData.param10, TraceVersion);
        return paramDataArr;
    }

    /// <summary>
    /// Trace 문자열 기준 payload 추정 길이이다.
    /// </summary>
    public override int GetEstimatedPayloadLength_Func(EventLogBufferFlushContext _context)
    {
        // Returns 0 for a null context or list. Otherwise the value is at least the length of the
        // "v2" prefix, because the trace always starts with the version.
        if (_context == null || _context.appendDataList == null)
        {
            return 0;
        }

        string stageID;
        float totalPlayTimeSec;
        int attemptNo;
        int dropCount;
        int selectCount;
        string actionTrace = BuildActionTrace_Func(
            _context.appendDataList,
            out stageID,
            out totalPlayTimeSec,
            out attemptNo,
            out selectCount,
            out dropCount,
            null);
        // Measures the untruncated trace only, so the ten flush parameters are not counted in the
        // estimate.
        return actionTrace.Length;
    }

    /// <summary>
    /// 마지막으로 추가된 항목이 Select이면 전송을 미루고,
    /// 그 외(Drop 등)에는 누적 카운트를 기다리지 않고 즉시 배치 전송을 허용한다.
    /// </summary>
    public override bool CanFlushOnAppend_Func(EventLogBufferFlushContext _context)
    {
        if (_context == null ||
            _context.appendDataList == null ||
            _context.appendDataList.Count <= 0)
        {
            // An empty or missing list allows a flush, so nothing here blocks the buffer from
            // emptying.
            return true;
        }

        EventLogBufferAppendData lastAppendData = _context.appendDataList[_context.appendDataList.Count - 1];
        if (lastAppendData != null && lastAppendData.sourceEventLogKey == "EventLog_Interaction_Prop_Select")
        {
            // Holding back after a Select keeps that Select and its following Drop in the same
            // batch. The Drop then allows the flush.
            return false;
        }

        return true;
    }

    /// <summary>
    /// 배치 전송이 끝나면 수동 Trace 사유를 초기화한다.
    /// </summary>
    public override void OnFlushed_Func(EventLogBufferFlushContext _context)
    {
        // Clearing the reason here stops it from carrying over to a later CountLimit or Interval
        // flush that uses the Manual branch.
        manualTraceReason = null;
    }
    #endregion

    #region Private Func

    /// <summary>
    /// 배치 전송 트리거를 Trace 사유로 변환한다.
    /// Manual에서 명시 사유가 없거나 그 외 사유이면 StageEnd를 사용한다.
    /// </summary>
    private string ResolveTraceReason_Func(EventLogBufferFlushReason _flushReason)
    {
        switch (_flushReason)
        {
            case EventLogBufferFlushReason.CountLimit:
                return "CountLimit";

            case EventLogBufferFlushReason.TimeLimit:
                return "Interval";

            case EventLogBufferFlushReason.AppPause:
                return "Background";

            case EventLogBufferFlushReason.PayloadLimit:
                return "PayloadLimit";

            case EventLogBufferFlushReason.Manual:
                // A reason that is null, empty or whitespace falls back to StageEnd.
                if (string.IsNullOrWhiteSpace(manualTraceReason) == true)
                {
                    return "StageEnd";
                }

                return manualTraceReason;

            default:
                return "StageEnd";
        }
    }

    /// <summary>
    /// Drop 결과별 건수를 NoReaction, InvalidTarget, Rejected, StateChanged, Consumed, Spawned, Clear, Reset 고정 순서의
    /// Key=Count;... 문자열로 직렬화한다.
    /// </summary>
    private static string BuildResultSummary_Func(Dictionary<string, int> _resultCountDic)
    {
        // The order is fixed, and all eight keys are always written, even with a count of 0. Keys
        // outside this list are counted in the dictionary but left out of the summary.
        string[] resultKeyArr = new string[]
        {
            "NoReaction",
            "InvalidTarget",
            "Rejected",
            "StateChanged",
            "Consumed",
            "Spawned",
            "Clear",
            "Reset",
        };
        StringBuilder resultSummaryBuilder = new StringBuilder();
        for (int i = 0; i < resultKeyArr.Length; i++)
        {
            string resultKey = resultKeyArr[i];
            int resultCount;
            _resultCountDic.TryGetValue(resultKey, out resultCount);
            if (0 < i)
            {
                resultSummaryBuilder.Append(';');
            }
            // For example, two Consumed and one Clear give
            // "NoReaction=0;InvalidTarget=0;Rejected=0;StateChanged=0;Consumed=2;Spawned=0;Clear=1;Reset=0".
            resultSummaryBuilder.Append(resultKey).Append('=').Append(resultCount);
        }
        return resultSummaryBuilder.ToString();
    }

    /// <summary>
    /// 누적된 액션 배열로 압축 문자열을 만든다.
    /// StageID / 해당 판 진행시간 / 판 번호는 마지막 항목의 값을 사용하며, 항목에 값이 없으면 직전 항목의 값을 유지한다.
    /// </summary>
    private static string BuildActionTrace_Func(
        IReadOnlyList<EventLogBufferAppendData> _appendDataList,
        out string _stageID,
        out float _totalPlayTimeSec,
        out int _attemptNo,
        out int _selectCount,
        out int _dropCount,
        Dictionary<string, int> _resultCountDic)
    {
        _stageID = string.Empty;
        _totalPlayTimeSec = 0.0f;
        _attemptNo = 0;
        _selectCount = 0;
        _dropCount = 0;

        // The version prefix is always written, so an empty batch still yields "v2".
        StringBuilder stringBuilder = new StringBuilder(TraceVersion);
        if (_appendDataList == null)
        {
            return stringBuilder.ToString();
        }

        foreach (EventLogBufferAppendData appendData in _appendDataList)
        {
            if (appendData == null || appendData.paramDataArr == null)
            {
                continue;
            }

            // Entries from any other source key are skipped and do not change the StageID, time or
            // counts.
            bool isSelect = appendData.sourceEventLogKey == "EventLog_Interaction_Prop_Select";
            bool isDrop = appendData.sourceEventLogKey == "EventLog_Interaction_Prop_Drop";
            if (isSelect == false && isDrop == false)
            {
                continue;
            }

            // Each getter falls back to the previous value, so a missing or unparsable field keeps
            // the value from the previous entry.
            _stageID = GetStringValue_Func(appendData.paramDataArr, isSelect ? SelectParam_StageID : DropParam_StageID, _stageID);
            _totalPlayTimeSec = GetFloatValue_Func(appendData.paramDataArr, isSelect ? SelectParam_TotalPlayTimeSec : DropParam_TotalPlayTimeSec, _totalPlayTimeSec);
            _attemptNo = GetIntValue_Func(appendData.paramDataArr, isSelect ? SelectParam_AttemptNo : DropParam_AttemptNo, _attemptNo);

            if (isSelect == true)
            {
                _selectCount++;
                string selectPropKey = GetStringValue_Func(appendData.paramDataArr, SelectParam_PropKey, string.Empty);
                string propKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(selectPropKey) ? selectPropKey : "UnknownProp";

                stringBuilder.Append('|')
                    .Append(appendData.sequence)
                    .Append(":S:")
                    .Append(FormatTotalPlayTimeSec_Func(_totalPlayTimeSec))
                    .Append(':')
                    .Append(NormalizeToken_Func(propKey));
            }
            else
            {
                _dropCount++;
                string propKey = GetStringValue_Func(appendData.paramDataArr, DropParam_PropKey, string.Empty);
                string targetKey = GetStringValue_Func(appendData.paramDataArr, DropParam_TargetKey, string.Empty);
                // A missing result defaults to NoReaction. A value present but blank is counted
                // under its raw text, while the trace shows "-".
                string dropResult = GetStringValue_Func(appendData.paramDataArr, DropParam_DropResult, "NoReaction");
                string normalizedPropKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(propKey) ? propKey : "UnknownProp";
                string normalizedTargetKey = !Evmeno_Library.IsNullOrWhiteSpace_Func(targetKey) ? targetKey : "None";

                stringBuilder.Append('|')
                    .Append(appendData.sequence)
                    .Append(":D:")
                    .Append(FormatTotalPlayTimeSec_Func(_totalPlayTimeSec))
                    .Append(':')
                    .Append(NormalizeToken_Func(normalizedPropKey))
                    .Append(':')
                    .Append(NormalizeToken_Func(normalizedTargetKey))
                    .Append(':')
                    .Append(NormalizeToken_Func(dropResult));

                if (_resultCountDic != null)
                {
                    // The raw result string is the counting key, so a result containing '|' or ':'
                    // is counted without the '_' replacement used in the trace.
                    if (_resultCountDic.ContainsKey(dropResult) == false)
                    {
                        _resultCountDic.Add(dropResult, 0);
                    }
                    _resultCountDic[dropResult]++;
                }
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// 해당 판 진행 시간 값을 정밀도 손실 없이 문화권과 무관한 형식으로 직렬화한다.
    /// </summary>
    private static string FormatTotalPlayTimeSec_Func(float _totalPlayTimeSec)
    {
        // G9 can round-trip any float, and the invariant culture keeps '.' as the decimal
        // separator, so a comma can never split a field. For example, 12.5f is written as "12.5".
        return _totalPlayTimeSec.ToString("G9", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 압축 문자열의 구분 문자(|, :, ;)를 '_'로 바꿔 세부 문자열 형식을 보호한다.
    /// </summary>
    private static string NormalizeToken_Func(string _value)
    {
        if (string.IsNullOrWhiteSpace(_value) == true)
        {
            return "-";
        }

        // ';' is replaced as well, even though this trace does not use it as a separator. '=' is
        // left unchanged.
        return _value.Replace('|', '_').Replace(':', '_').Replace(';', '_');
    }

    #region Param Access

    /// <summary>
    /// 배치 항목에 저장된 파라미터를 문자열로 꺼낸다.
    /// </summary>
    private static string GetStringValue_Func(ParamData[] _paramDataArr, int _index, string _fallback)
    {
        ParamData paramData;
        // TryGetItem_Func is expected to return false for an out-of-range index, so a short array
        // falls back instead of throwing.
        if (_paramDataArr.TryGetItem_Func(_index, out paramData) == false || paramData.value == null)
        {
            return _fallback;
        }

        return paramData.value.ToString();
    }

    /// <summary>
    /// 배치 항목에 저장된 정수 파라미터를 꺼낸다. 문자열로 저장된 값도 변환한다.
    /// </summary>
    private static int GetIntValue_Func(ParamData[] _paramDataArr, int _index, int _fallback)
    {
        ParamData paramData;
        if (_paramDataArr.TryGetItem_Func(_index, out paramData) == false || paramData.value == null)
        {
            return _fallback;
        }

        // Only a boxed int takes the direct path. A long, float or string goes through parsing, so
        // a value such as "3.0" returns the fallback.
        if (paramData.value is int)
        {
            return (int)paramData.value;
        }

        int parsedValue;
        if (int.TryParse(paramData.value.ToString(), out parsedValue) == false)
        {
            return _fallback;
        }

        return parsedValue;
    }

    /// <summary>
    /// 배치 항목에 저장된 부동소수점 파라미터를 꺼낸다. double 또는 문자열로 저장된 값도 변환한다.
    /// </summary>
    private static float GetFloatValue_Func(ParamData[] _paramDataArr, int _index, float _fallback)
    {
        ParamData paramData;
        if (_paramDataArr.TryGetItem_Func(_index, out paramData) == false || paramData.value == null)
        {
            return _fallback;
        }

        if (paramData.value is float)
        {
            return (float)paramData.value;
        }

        if (paramData.value is double)
        {
            return (float)(double)paramData.value;
        }

        float parsedValue;
        // This parse uses the current culture, unlike the invariant formatting above, so a string
        // such as "1.5" may parse differently by locale.
        if (float.TryParse(paramData.value.ToString(), out parsedValue) == false)
        {
            return _fallback;
        }

        return parsedValue;
    }
    #endregion
    #endregion
}
