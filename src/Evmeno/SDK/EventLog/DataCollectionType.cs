/*
 * Data collection consent states numbered 0 to 3, including Delete.
 */
using UnityEngine;

namespace Evmeno.SDK.EventLog
{
    /// <summary>
    /// 데이터수집 타입(동의여부)입니다.
    /// </summary>
    public enum DataCollectionType
    {
        None = 0,
        Agree = 1,
        Disagree = 2,
        Delete = 3,
    }
}
