using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// 서버 데이터 인터페이스입니다.
    /// </summary>
    public interface IServerData
    {
        /// <summary>
        /// Server ID and data key identify one server-side record.
        /// </summary>
        int GetServerID { get; }
        string GetDataKey { get; }
    }
}
