using UnityEngine;

namespace Evmeno.Gacha
{
    /// <summary>
    /// 가챠 결과 데이터입니다.
    /// </summary>
    [System.Serializable]
    public struct GachaResultData<T>
    {
        /// <summary> 결과값 </summary>
        public T resultType;
        /// <summary> 유동 확률 </summary>
        public int floatingProbability;
    }
}
