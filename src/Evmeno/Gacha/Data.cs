using System;
using UnityEngine;

namespace Evmeno.Gacha
{
    /// <summary>
    /// 가챠 데이터입니다.
    /// </summary>
    [System.Serializable]
    public struct Data
    {
        /// <summary> 배열 id </summary>
        public int arrID;
        /// <summary> 유동 확률 </summary>
        public int floatingProbability;
    }
}
