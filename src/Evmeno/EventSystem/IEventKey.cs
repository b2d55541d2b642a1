using UnityEngine;

namespace Evmeno.EventSystem
{
    /// <summary>
    /// 이벤트 키 인터페이스입니다.
    /// </summary>
    public interface IEventKey
    {
        /// <summary>
        /// 키 타입
        /// </summary>
        public EventType GetEventType { get; }
    }
}
