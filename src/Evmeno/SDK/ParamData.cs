/*
 * Pairs a parameter name with an untyped value, boxing value types when stored.
 */
namespace Evmeno.SDK
{
    /// <summary>
    /// 파라미터 데이타
    /// (Paramter data)
    /// </summary>
    public struct ParamData
    {
        public string parameter;
        public object value;

        public ParamData(string _parameter, object _value)
        {
            parameter = _parameter;
            value = _value;
        }
    }
}
