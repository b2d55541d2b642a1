using UnityEngine;

namespace Evmeno.EventSystem
{
    /// <summary>
    ///     이벤트를 발생시키기 위해서 조건을 충족시키는 스크립트.
    ///     모든 조건이 충족될 경우, 다음 단계로 넘어갑니다.
    ///     이 클래스를 상속받는 조건 스크립트는, BeginEvent 안에서 등록합니다.
    /// </summary>
    public abstract class Event_Condition : MonoBehaviour, ILogic_C, IEventClass
    {
        public abstract ConditionType GetConditionType { get; }
        public abstract bool IsConditionDone_Func();
        /// <summary>
        /// Explicit implementation routes ILogic_C checks to IsConditionDone_Func, so subclasses
        /// override only that.
        /// </summary>
        bool ILogic_C.IsLogicallyTrue_Func() => IsConditionDone_Func();
        /// <summary>
        /// Null when the ConditionType is not an ISobjDropdown.
        /// </summary>
        SobjDropdown.ISobjDropdown IEventClass.GetISobjDropdownKey => GetConditionType as SobjDropdown.ISobjDropdown;
        IEventKey IEventClass.GetIEventKey => GetConditionType;
    }
}
