using System;
using System.Collections.Generic;
using System.Text;
using Evmeno;
using Evmeno.SDK;
using Evmeno.SDK.EventLog;
using UnityEngine;

/// <summary>
/// RedBall Stage별 상호작용 결과 상세값을 하나의 string 배치 이벤트 로그로 정리하는 전용 배치 핸들러이다.
/// 상호작용 흔적 로그와 분리해 Prop 선택/완성 로그의 안정성을 유지한다.
/// 1회 요청은 Stage 번호 / 총 플레이 시간 / 시도 번호와 1개 이상의 상세값을 함께 전송한다.
/// 1=> Stage002Box, 2=> Stage003Route, 4=> Stage005Color, 6=> Stage007Bath,
/// 7=> Stage008Tissue, 8=> Stage009Candy, 9=> Stage010Pinata, 10=> Stage011Machine,
/// 11=> Stage012Artist, 12=> Stage013Animal, 13=> Stage014Door, 14=> Stage015Craft
/// </summary>
[CreateAssetMenu(menuName = "Evmeno/TrackingLog/RedBall Stage Detail Trace Buffer Handler", fileName = "RedBallStageDetailTraceEventLogBufferHandler")]
public sealed class RedBallStageDetailTraceEventLogBufferHandler : EventLogBufferHandler
{
    #region Const

    /// <summary>
    /// Stage 상세 Trace 버전 식별자이다.
    /// </summary>
    public const string TraceVersion = "sd1";

    #region Stage Detail

    /// <summary>
    /// Stage Detail 항목의 Stage 번호 인덱스이다.
    /// </summary>
    private const int StageDetailParam_StageID = 0;

    /// <summary>
    /// Stage Detail 항목의 해당 판 총 플레이 시간 인덱스이다.
    /// </summary>
    private const int StageDetailParam_TotalPlayTimeSec = 1;

    /// <summary>
    /// Stage Detail 항목의 현재 시도 번호 인덱스이다.
    /// </summary>
    private const int StageDetailParam_AttemptNo = 2;

    /// <summary>
    /// Stage Detail 항목의 Stage 상세 스키마 Key 인덱스이다.
    /// </summary>
    private const int StageDetailParam_StageDetailSchemaKey = 3;

    /// <summary>
    /// Stage Detail 항목의 상세 Key 인덱스이다.
    /// </summary>
    private const int StageDetailParam_DetailKey = 4;

    /// <summary>
    /// Stage Detail 항목의 상세 대상 Key 인덱스이다.
    /// </summary>
    private const int StageDetailParam_TargetKey = 5;

    /// <summary>
    /// Stage Detail 항목의 상세 값 인덱스이다.
    /// </summary>
    private const int StageDetailParam_Value = 6;

    /// <summary>
    /// Stage Detail 항목의 상세 결과 식별자 인덱스이다.
    /// </summary>
    private const int StageDetailParam_Result = 7;
    #endregion
    #endregion

    /// <summary>
    /// 이번 배치 전송의 명시적 Trace 사유이다.
    /// 수동 Stage 종료 flush에서 StageEnd 대신 사용된다.
    /// </summary>
    private string manualTraceReason;
    #region Public Func

    /// <summary>
    /// Stage 종료 직전에 저장된 Stage 상세 배치를 flush할 때 명시적인 Trace 사유를 전달한다.
    /// Manual flush 사유에서만 사용된다.
    /// </summary>
    public void SetManualTraceReason_Func(string _traceReason)
    {
        manualTraceReason = _traceReason;
    }
    #endregion

    #region Override

    /// <summary>
    /// Stage 상세 압축 문자열에 등장할 수 있는 Key Set을 반환한다.
    /// </summary>
    public override IEnumerable<string> GetCompressedKeyEnumerable_Func()
    {
        yield return "SD";
    }

    /// <summary>
    /// 누적된 Stage 상세 항목 묶음으로 배치 이벤트 로그용 파라미터를 생성한다.
    /// 배치 파라미터: StageID / Time / TraceReason / DetailCount / DetailSummary / Trace / IsTruncated / AttemptNo / SchemaKey / TraceVersion
    /// </summary>
    public override ParamData[] BuildFlushParamArr_Func(EventLogBufferFlushContext _context)
    {
        if (DataBase_Manager.Instance == null || DataBase_Manager.Instance.GetEventLog == null)
        {
            return new ParamData[0];
        }

        EventLogData targetEventLogData;
        if (DataBase_Manager.Instance.GetEventLog.TryGetData_Func(_context.flushEventLogKey, out targetEventLogData) == false
            || targetEventLogData == null)
        {
            return new ParamData[0];
        }

        // Sent as IsTruncated. It becomes true only when the detail trace is cut to
        // maxPayloadLength.
        bool isGuaranteed = false;
        // 결과 분포는 Trace 문자열과 같은 이벤트를 1회 순회하며 함께 수집한다.
        Dictionary<string, int> detailCountDic = new Dictionary<string, int>();
        string stageID;
        float totalPlayTimeSec;
        int attemptNo;
        string stageDetailSchemaKey;
        int detailCount;
        // Only EventLog_Stage_Detail_Result entries are read. The counts and summary are filled in
        // the same pass as the trace, so they match it.
        string stageDetailActionTrace = BuildDetailTrace_Func(
            _context.appendDataList,
            out stageID,
            out totalPlayTimeSec,
            out attemptNo,
            out stageDetailSchemaKey,
            out detailCount,
            detailCountDic);

        // payload 제한보다 길면 잘린 문자열임을 표시한다.
        if (0 < _context.maxPayloadLength && _context.maxPayloadLength < stageDetailActionTrace.Length)
        {
            // The cut is by character count and may split the last entry. DetailCount and the
            // summary still reflect every entry in the batch.
            stageDetailActionTrace = stageDetailActionTrace.Substring(0, _context.maxPayloadLength);
            isGuaranteed = true;
        }

        string traceReason = ResolveTraceReason_Func(_context.flushReason);
        string detailSummary = BuildDetailSummary_Func(detailCountDic);

        // The order must match param1 through param10 of the flush event data. This layout differs
        // from the interaction trace layout, where the detail summary and schema key take
        // different slots.
        ParamData[] paramDataArr = new ParamData[10];
        paramDataArr[0] = new ParamData(targetEventLogData.param1, stageID);
        paramDataArr[1] = new ParamData(targetEventLogData.param2, totalPlayTimeSec);
        paramDataArr[2] = new ParamData(targetEventLogData.param3, traceReason);
        paramDataArr[3] = new ParamData(targetEventLogData.param4, detailCount);
        paramDataArr[4] = new ParamData(targetEventLogData.param5, detailSummary);
        paramDataArr[5] = new ParamData(targetEventLogData.param6, stageDetailActionTrace);
        paramDataArr[6] = new ParamData(targetEventLogData.param7, isGuaranteed);
        paramDataArr[7] = new ParamData(targetEventLogData.param8, attemptNo);
        paramDataArr[8] = new ParamData(targetEventLogData.param9, stageDetailSchemaKey);
        paramDataArr[9] = new ParamData(targetEventLogData.param10, TraceVersion);
        return paramDataArr;
    }

    /// <summary>
    /// Trace 문자열 기준 payload 추정 길이이다.
    /// </summary>
    public override int GetEstimatedPayloadLength_Func(EventLogBufferFlushContext _context)
    {
        if (_context == null || _context.appendDataList == null)
        {
            return 0;
        }

        string stageID;
        float totalPlayTimeSec;
        int attemptNo;
        string stageDetailSchemaKey;
        int detailCount;
        string stageDetailActionTrace = BuildDetailTrace_Func(
            _context.appendDataList,
            out stageID,
            out totalPlayTimeSec,
            out attemptNo,
            out stageDetailSchemaKey,
            out detailCount,
            null);
        // Measures only the trace text. Entries from other source keys add nothing, so an empty
        // batch measures 3, the length of "sd1".
        return stageDetailActionTrace.Length;
    }

    /// <summary>
    /// 배치 전송이 끝나면 수동 Trace 사유를 초기화한다.
    /// </summary>
    public override void OnFlushed_Func(EventLogBufferFlushContext _context)
    {
        // Clearing the reason here stops a stage-end reason from being reused by a later Manual
        // flush.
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
    /// 배치 안 Detail Key별 호출 건수를 사전순으로 결정적으로 직렬화한다.
    /// 예: CandyDelivered=2;DoorResponse=1.
    /// </summary>
    private static string BuildDetailSummary_Func(Dictionary<string, int> _detailCountDic)
    {
        // An empty batch sends an empty summary instead of a string of zero counts, because no
        // fixed key list exists.
        if (_detailCountDic == null || _detailCountDic.Count <= 0)
        {
            return string.Empty;
        }

        List<string> detailKeyList = new List<string>(_detailCountDic.Keys);
        // An ordinal sort keeps the order the same on every device and culture. Uppercase letters
        // sort before lowercase ones.
        detailKeyList.Sort(StringComparer.Ordinal);
        StringBuilder detailSummaryBuilder = new StringBuilder();
        for (int i = 0; i < detailKeyList.Count; i++)
        {
            if (0 < i)
            {
                detailSummaryBuilder.Append(';');
            }
            string detailKey = detailKeyList[i];
            detailSummaryBuilder.Append(detailKey).Append('=').Append(_detailCountDic[detailKey]);
        }
        return detailSummaryBuilder.ToString();
    }

    /// <summary>
    /// 누적된 Stage 상세 배열로 압축 문자열을 만든다.
    /// StageID / 해당 판 진행시간 / 판 번호 / 스키마 Key는 마지막 Detail 항목 값을 사용한다.
    /// </summary>
    private static string BuildDetailTrace_Func(
        IReadOnlyList<EventLogBufferAppendData> _appendDataList,
        out string _stageID,
        out float _totalPlayTimeSec,
        out int _attemptNo,
        out string _stageDetailSchemaKey,
        out int _detailCount,
        Dictionary<string, int> _detailCountDic)
    {
        _stageID = string.Empty;
        _totalPlayTimeSec = 0.0f;
        _attemptNo = 0;
        _stageDetailSchemaKey = string.Empty;
        _detailCount = 0;

        // The version is written first, so a batch with no detail entries still sends "sd1".
        StringBuilder stringBuilder = new StringBuilder(TraceVersion);
        if (_appendDataList == null)
        {
            return stringBuilder.ToString();
        }

        foreach (EventLogBufferAppendData appendData in _appendDataList)
        {
            if (appendData == null || appendData.paramDataArr == null ||
                appendData.sourceEventLogKey != "EventLog_Stage_Detail_Result")
            {
                continue;
            }

            // Each field keeps the value from the previous entry when it is missing. The schema
            // key sent is therefore the last one given, even if the stages are mixed.
            _stageID = GetStringValue_Func(appendData.paramDataArr, StageDetailParam_StageID, _stageID);
            _totalPlayTimeSec = GetFloatValue_Func(appendData.paramDataArr, StageDetailParam_TotalPlayTimeSec, _totalPlayTimeSec);
            _attemptNo = GetIntValue_Func(appendData.paramDataArr, StageDetailParam_AttemptNo, _attemptNo);
            _stageDetailSchemaKey = GetStringValue_Func(appendData.paramDataArr, StageDetailParam_StageDetailSchemaKey, _stageDetailSchemaKey);
            string detailKey = GetStringValue_Func(appendData.paramDataArr, StageDetailParam_DetailKey, string.Empty);
            string detailTargetKey = GetStringValue_Func(appendData.paramDataArr, StageDetailParam_TargetKey, string.Empty);
            string detailValue = GetStringValue_Func(appendData.paramDataArr, StageDetailParam_Value, string.Empty);
            string detailResult = GetStringValue_Func(appendData.paramDataArr, StageDetailParam_Result, string.Empty);

            _detailCount++;
            // The entry format is [Sequence]:SD:[DetailKey]:[TargetKey]=[Value]:[Result], and any
            // blank part becomes "-". For example, "|4:SD:DoorResponse:-=1:-".
            stringBuilder.Append('|')
                .Append(appendData.sequence)
                .Append(":SD:")
                .Append(NormalizeToken_Func(detailKey))
                .Append(':')
                .Append(NormalizeToken_Func(detailTargetKey))
                .Append('=')
                .Append(NormalizeToken_Func(detailValue))
                .Append(':')
                .Append(NormalizeToken_Func(detailResult));

            if (_detailCountDic != null)
            {
                // The raw detail key is used for counting, so a missing key is counted under an
                // empty-string key. The summary then shows it as "=n".
                if (_detailCountDic.ContainsKey(detailKey) == false)
                {
                    _detailCountDic.Add(detailKey, 0);
                }
                _detailCountDic[detailKey]++;
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// 압축 문자열의 구분자(|, :, ;, =)를 '_'로 바꿔 세부 문자열 형식을 보호한다.
    /// </summary>
    private static string NormalizeToken_Func(string _value)
    {
        if (string.IsNullOrWhiteSpace(_value) == true)
        {
            return "-";
        }

        // '=' is replaced as well, because here it separates the target from the value.
        return _value
            .Replace('|', '_')
            .Replace(':', '_')
            .Replace(';', '_')
            .Replace('=', '_');
    }

    #region Param Access

    /// <summary>
    /// Returns the fallback when the index is out of range or the value is null. Any other object
    /// is sent as its ToString text.
    /// </summary>
    private static string GetStringValue_Func(ParamData[] _paramDataArr, int _index, string _fallback)
    {
        ParamData paramData;
        if (_paramDataArr.TryGetItem_Func(_index, out paramData) == false || paramData.value == null)
        {
            return _fallback;
        }

        return paramData.value.ToString();
    }

    /// <summary>
    /// A boxed int is returned directly, and other values go through int.TryParse. The fallback is
    /// used when the value is missing or cannot be parsed.
    /// </summary>
    private static int GetIntValue_Func(ParamData[] _paramDataArr, int _index, int _fallback)
    {
        ParamData paramData;
        if (_paramDataArr.TryGetItem_Func(_index, out paramData) == false || paramData.value == null)
        {
            return _fallback;
        }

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
    /// Accepts a float, a double (narrowed to float) or a numeric string. Parsing uses the current
    /// culture.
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
        if (float.TryParse(paramData.value.ToString(), out parsedValue) == false)
        {
            return _fallback;
        }

        return parsedValue;
    }
    #endregion
    #endregion
}
