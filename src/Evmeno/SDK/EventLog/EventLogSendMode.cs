using UnityEngine;

namespace Evmeno.SDK.EventLog
{
    /// <summary>
    /// EventLog 전송 방식입니다.
    /// </summary>
    public enum EventLogSendMode
    {
        /// <summary> 자동 </summary>
        Auto = 0,
        /// <summary> 즉시 전송 </summary>
        Immediate = 1,
        /// <summary> 버퍼에 저장만 </summary>
        BufferOnly = 2,
    }
}
