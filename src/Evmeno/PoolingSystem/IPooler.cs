using UnityEngine;

namespace Evmeno.PoolingSystem
{
    /// <summary>
    /// 오브젝트 풀링 클래스 인터페이스입니다.
    /// </summary>
    public interface IPooler
    {
        /// <summary>
        /// Called by the pooling system when it initializes this object.
        /// </summary>
        public void InitializedByPoolingSystem();
    }
}
