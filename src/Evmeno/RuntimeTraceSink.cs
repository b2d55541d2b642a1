using System;

namespace Evmeno
{
    /// <summary>
    /// 런타임 트레이스 출력 대상입니다.
    /// </summary>
    [Flags]
    public enum RuntimeTraceSink
    {
        None = 0,
        TraceStore = 1,
        Console = 2,
        /// <summary>
        /// Both is the union of the two flags, so it matches either sink.
        /// </summary>
        Both = TraceStore | Console,
    }
}
