namespace Evmeno
{
    /// <summary>
    /// 런타임 트레이스 필드를 공급하는 인터페이스입니다.
    /// </summary>
    public interface IRuntimeTraceProvider
    {
        /// <summary>
        /// Identifies which provider supplied the captured trace fields.
        /// </summary>
        string ProviderId { get; }

        /// <summary>
        /// Each capture returns the fields for one trace stage: session, snapshot or summary.
        /// </summary>
        RuntimeTraceFieldData[] CaptureSessionFieldArr_Func();
        RuntimeTraceFieldData[] CaptureSnapshotFieldArr_Func();
        RuntimeTraceFieldData[] CaptureSummaryFieldArr_Func();
    }
}
