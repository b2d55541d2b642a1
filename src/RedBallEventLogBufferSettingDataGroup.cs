using System.Collections.Generic;
using Evmeno.SDK;
using Evmeno.SDK.EventLog;
using UnityEngine;

/// <summary>
/// RedBall 이벤트 로그 배치 전송 설정 데이터 그룹이다.
/// 공용 배치 설정 그룹을 상속하며, 정책별 배치 규칙을 관리한다.
/// </summary>
[CreateAssetMenu(menuName = "Evmeno/TrackingLog/RedBall EventLog Buffer Setting", fileName = "RedBallEventLogBufferSettingDataGroup")]
public sealed class RedBallEventLogBufferSettingDataGroup : EventLogBufferSettingDataGroup<EventLogKey>
{
    #region Static Func

    /// <summary>
    /// RedBall 기본 배치 설정 그룹을 코드로 생성한다.
    /// </summary>
    public static RedBallEventLogBufferSettingDataGroup CreateRedBallDefault_Func()
    {
        RedBallEventLogBufferSettingDataGroup resultValue = ScriptableObject.CreateInstance<RedBallEventLogBufferSettingDataGroup>();
        // Fills in only the RedBall entries, so an instance created in code carries exactly the
        // two default batch settings.
        resultValue.EnsureRedBallDefaultBufferData_Func();
        return resultValue;
    }

    #endregion

    #region Public Func

    /// <summary>
    /// RedBall에서 사용하는 배치 설정이 없으면 자동으로 기본값을 추가한다.
    /// 기존 Asset에 다른 설정이 포함되어 있어도 RedBall 설정만 보강한다.
    /// </summary>
    public void EnsureRedBallDefaultBufferData_Func()
    {
        // The two Ensure steps touch different keys, so their order does not matter and calling
        // this again adds nothing new.
        EnsureInteractionTraceBufferData_Func();
        EnsureStageDetailTraceBufferData_Func();
    }

    #endregion

    #region Private Func

    /// <summary>
    /// 상호작용 흔적 로그 배치 설정이 없으면 추가한다.
    /// 이미 존재하는 키를 덮어쓰지 않으므로 기존 인스펙터 수치는 보존된다.
    /// </summary>
    private void EnsureInteractionTraceBufferData_Func()
    {
        // An existing entry is kept even when its handler is null, unlike the stage detail entry,
        // which is replaced in that case.
        if (GetBufferDataDic.ContainsKey("RedBall_InteractionTrace") == true)
        {
            return;
        }

        // The handler is created only after the key check, so no stray instance is made when the
        // entry already exists.
        RedBallInteractionTraceEventLogBufferHandler bufferHandler = ScriptableObject.CreateInstance<RedBallInteractionTraceEventLogBufferHandler>();
        GetBufferDataDic.Add(
            "RedBall_InteractionTrace",
            new EventLogBufferData<EventLogKey>(
                new EventLogKey("EventLog_Interaction_Trace_Flush"),
                new List<EventLogKey>()
                {
                    new EventLogKey("EventLog_Interaction_Prop_Select"),
                    new EventLogKey("EventLog_Interaction_Prop_Drop"),
                },
                180.0f,
                100,
                true,
                3200,
                4096,
                bufferHandler));
    }

    /// <summary>
    /// 단계 상세 흔적 로그 배치 설정이 없으면 추가한다.
    /// handler 없이 저장된 오래된 배치 설정은 덮어써 배치 실패를 방지한다.
    /// </summary>
    private void EnsureStageDetailTraceBufferData_Func()
    {
        EventLogBufferData<EventLogKey> bufferData;
        // The entry counts as valid only when it exists, is not null and has a handler. Any other
        // stored value is overwritten with the defaults below.
        if (GetBufferDataDic.TryGetValue("RedBall_StageDetailTrace", out bufferData) == true &&
            bufferData != null &&
            bufferData.GetBufferHandler != null)
        {
            return;
        }

        RedBallStageDetailTraceEventLogBufferHandler bufferHandler = ScriptableObject.CreateInstance<RedBallStageDetailTraceEventLogBufferHandler>();
        // Uses indexer assignment rather than Add, because the key may already hold a stale entry.
        // Add would throw on a duplicate key.
        GetBufferDataDic["RedBall_StageDetailTrace"] = new EventLogBufferData<EventLogKey>(
            new EventLogKey("EventLog_Stage_Detail_Trace_Flush"),
            new List<EventLogKey>()
            {
                new EventLogKey("EventLog_Stage_Detail_Result"),
            },
            180.0f,
            100,
            true,
            3200,
            4096,
            bufferHandler);
    }

    #endregion
}
