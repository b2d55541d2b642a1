using Evmeno.CatchInterface;

namespace Evmeno.DynamicData
{
    /// <summary>
    /// DyData 받기 인터페이스입니다.
    /// </summary>
    public interface IReceiveDyData : ICatch_C
    {
        /// <summary>
        /// Receives dynamic data pushed to the caught object.
        /// </summary>
        void OnSendDyData_Func(DynamicData _dydata);
    }
}
