namespace Evmeno
{
    /// <summary>
    /// 런타임 트레이스 진입 모드입니다.
    /// </summary>
    public enum RuntimeTraceEntryMode
    {
        /// <summary>
        /// Zero means the entry mode was never set.
        /// </summary>
        Unknown = 0,
        Normal = 1,
        Cheat = 2,
        AiMcp = 3,
    }
}
