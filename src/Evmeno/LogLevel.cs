namespace Evmeno
{
    /// <summary>
    /// 로그 레벨입니다.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Levels step by ten, so comparisons can order severity.
        /// </summary>
        Log = 0,
        Warning = 10,
        Error = 20,
    }
}
