namespace Evmeno.DynamicData
{
    /// <summary>
    /// DynamicData 인터페이스입니다.
    /// </summary>
    public interface IDynamicValue
    {
        /// <summary>
        /// Key값입니다.
        /// </summary>
        string GetDyKey { get; }
    }
}
