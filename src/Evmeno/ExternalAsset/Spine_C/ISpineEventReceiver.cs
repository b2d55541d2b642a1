using UnityEngine;
using Evmeno.CatchInterface;

namespace Evmeno.ExternalAsset.Spine_C
{
    /// <summary>
    /// Spine 이벤트 받기 인터페이스입니다.
    /// </summary>
    public interface ISpineEventReceiver : ICatch_C
    {
        void OnSpineEvent_Func(string _eventValue);
    }
}
