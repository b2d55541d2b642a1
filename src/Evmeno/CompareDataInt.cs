using System;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// A standard value and how a checked value must compare with it.
    /// </summary>
    [Serializable]
    public struct CompareDataInt
    {
        [SerializeField] private int value;
        [SerializeField] private CompareType compareType;

        public CompareDataInt(int _value, CompareType _compareType)
        {
            value = _value;
            compareType = _compareType;
        }

        public bool IsCompare_Func(int _value) => Extention_C.IsCompare_Func(value, compareType, _value);
    }
}
