using UnityEngine;

namespace Evmeno.PoolingSystem
{
    /// <summary>
    /// Key를 가진 풀링클래스 인터페이스입니다.
    /// </summary>
    public interface IPoolerWithKey : IPooler
    {
        /// <summary>
        /// 풀 Key
        /// </summary>
        public string GetPoolingKey { get; }
    }
}
