namespace Evmeno
{
    /// <summary>
    /// 논리 판정 인터페이스입니다.
    /// </summary>
    public interface ILogic_C
    {
        /// <summary>
        /// Returns whether the implementer's condition currently holds.
        /// </summary>
        bool IsLogicallyTrue_Func();
    }
}
