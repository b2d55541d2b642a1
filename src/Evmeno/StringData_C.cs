using System;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// A serialized string value kept by a config asset.
    /// </summary>
    [Serializable]
    public class StringData_C
    {
        [SerializeField] private string value;
    }
}
