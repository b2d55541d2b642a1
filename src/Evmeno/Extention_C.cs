using UnityEngine;

namespace Evmeno
{
    public static class Extention_C
    {
        /// <summary>
        /// Compares _value against _standard: More means _value is greater, Below means at most
        /// _standard, and so on. None compares nothing and is false.
        /// </summary>
        public static bool IsCompare_Func(float _standard, CompareType _compareType, float _value)
        {
            switch (_compareType)
            {
                case CompareType.More: return _standard < _value;
                case CompareType.Less: return _value < _standard;
                case CompareType.Above: return _standard <= _value;
                case CompareType.Below: return _value <= _standard;
                case CompareType.Equal: return Mathf.Approximately(_value, _standard);
                case CompareType.Unequal: return !Mathf.Approximately(_value, _standard);
            }
            return false;
        }
    }
}
