using UnityEngine;

namespace Evmeno.Purchase
{
    /// <summary>
    /// 재화 비용 타입입니다.
    /// </summary>
    [System.Serializable]
    public struct CostData<T>
    {
        /// <summary> 재화 타입 </summary>
        [Tooltip("재화 타입")]
        public WealthType wealthType;

        /// <summary> 비용 </summary>
        [Tooltip("비용")]
        public T cost;
    }
}
