using UnityEngine;

namespace Evmeno.SDK.EventLog
{
    /// <summary>
    /// EventLog 버퍼 플러시 사유입니다.
    /// </summary>
    public enum EventLogBufferFlushReason
    {
        /// <summary> 무 </summary>
        None = 0,
        /// <summary> 버퍼 개수 임계치 도달 </summary>
        CountLimit = 1,
        /// <summary> 버퍼 시간 임계치 도달 </summary>
        TimeLimit = 2,
        /// <summary> 수동 플러시 호출 </summary>
        Manual = 3,
        /// <summary> 앱 백그라운드 전환 </summary>
        AppPause = 4,
        /// <summary> 버퍼 용량 임계치 도달 </summary>
        PayloadLimit = 5,
    }
}
