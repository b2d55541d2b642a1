namespace Evmeno
{
    /// <summary>
    /// 런타임 트레이스 진입 출처입니다.
    /// </summary>
    public enum RuntimeTraceEntrySource
    {
        /// <summary>
        /// Zero means the entry source was never set.
        /// </summary>
        Unknown = 0,
        UserFlow = 1,
        CheatKey = 2,
        MCP = 3,
        AI = 4,
        Editor = 5,
        TestCode = 6,
    }
}
