using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// 서버데이터 그룹 인터페이스입니다.
    /// </summary>
    public interface IServerDataGroup
    {
        /// <summary>
        /// Data count bounds the IDs passed to the getter.
        /// </summary>
        int GetDataNum { get; }
        void GetServerData_Func(int _dataID, out IServerData _iServerData);
    }
}
