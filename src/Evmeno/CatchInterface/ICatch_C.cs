using UnityEngine;

namespace Evmeno.CatchInterface
{
    /// <summary>
    /// 인스펙터 게임오브젝트, 컴포넌트 캐치 인터페이스입니다.
    /// </summary>
    public interface ICatch_C
    {
        /// <summary>
        /// 캐치한 게임오브젝트입니다.
        /// </summary>
        public GameObject GetObj { get; }

        /// <summary>
        /// 캐치한 게임오브젝트 이름입니다.
        /// </summary>
        public string GetCatchName { get; }
    }
}
