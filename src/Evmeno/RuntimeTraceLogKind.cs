namespace Evmeno
{
    /// <summary>
    /// 런타임 트레이스 로그 종류입니다.
    /// </summary>
    public enum RuntimeTraceLogKind
    {
        /// <summary>
        /// Lifecycle is zero, so an unset kind reads as Lifecycle.
        /// </summary>
        Lifecycle = 0,
        Marker = 1,
        State = 2,
        Snapshot = 3,
        Assertion = 4,
        Warning = 5,
        Error = 6,
    }
}
