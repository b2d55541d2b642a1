using System;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// A standard value and how a checked value must compare with it.
    /// </summary>
    [Serializable]
    public struct CompareDataFloat
    {
        [SerializeField] private float value;
        [SerializeField] private CompareType compareType;

        public CompareDataFloat(float _value, CompareType _compareType)
        {
            value = _value;
            compareType = _compareType;
        }

        public float GetValue => value;
        public CompareType GetCompareType => compareType;

        public bool IsCompare_Func(float _value) => Extention_C.IsCompare_Func(value, compareType, _value);
    }
}
