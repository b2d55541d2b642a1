/// <summary>
/// Distinguishes four call sources, numbered one to four, with None as zero.
/// </summary>
public enum CatchCallType : int {
    None         = 0,
    Reset        = 1,
    CatchBtn     = 2,
    UnitTest     = 3,
    Init         = 4,
}
