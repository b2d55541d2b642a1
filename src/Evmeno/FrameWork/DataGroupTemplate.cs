/*
 * Abstract base for data group assets that report a type name string and allow optional
 * initialization.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Evmeno.FrameWork
{
    [System.Serializable]
    public abstract class DataGroupTemplate : SerializedScriptableObject
    {
        public abstract string GetTypeNameStr { get; }

        public virtual void Init_Func() { }
    }
}
