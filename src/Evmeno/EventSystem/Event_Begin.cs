using UnityEngine;

namespace Evmeno.EventSystem
{
    /// <summary>
    ///     이벤트에서 이벤트 발동 조건이 확인되면, 이벤트를 시작합니다
    ///     대신 이 이벤트에서는 여러가지를 초기화하거나, 애니메이션을 재생하도록 만듭니다.
    /// </summary>
    public abstract class Event_Begin : MonoBehaviour, IEventClass
    {
        public abstract BeginType GetBeginType { get; }
        /// <summary>
        /// "as" yields null instead of throwing when the BeginType is not an ISobjDropdown.
        /// </summary>
        SobjDropdown.ISobjDropdown IEventClass.GetISobjDropdownKey => GetBeginType as SobjDropdown.ISobjDropdown;
        IEventKey IEventClass.GetIEventKey => GetBeginType;
    }
}
