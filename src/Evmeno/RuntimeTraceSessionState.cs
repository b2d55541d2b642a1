namespace Evmeno
{
    /// <summary>
    /// 런타임 트레이스 세션 상태입니다.
    /// </summary>
    public enum RuntimeTraceSessionState
    {
        /// <summary>
        /// None means no session has started yet.
        /// </summary>
        None = 0,
        Running = 1,
        Ended = 2,
        Failed = 3,
        Cancelled = 4,
    }
}
