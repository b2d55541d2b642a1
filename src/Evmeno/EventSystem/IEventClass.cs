using UnityEngine;

namespace Evmeno.EventSystem
{
    /// <summary>
    /// 이벤트 클래스 인터페이스입니다.
    /// </summary>
    public interface IEventClass
    {
        /// <summary>
        /// Dropdown 키(Adrs)를 가져옵니다.
        /// </summary>
        public SobjDropdown.ISobjDropdown GetISobjDropdownKey { get; }

        /// <summary>
        /// 이벤트 키를 가져옵니다.
        /// </summary>
        public IEventKey GetIEventKey { get; }
    }
}
