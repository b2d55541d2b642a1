using UnityEngine;

namespace Evmeno.EventSystem
{
    /// <summary>
    /// One action of an event step, keyed by its action type; _isLast is true for the step's last
    /// action.
    /// </summary>
    public abstract class EventStep_Action : MonoBehaviour, IEventClass
    {
        public abstract ActionType GetActionType { get; }

        public abstract void OnAction_Func(bool _isLast);

        SobjDropdown.ISobjDropdown IEventClass.GetISobjDropdownKey => GetActionType as SobjDropdown.ISobjDropdown;

        IEventKey IEventClass.GetIEventKey => GetActionType;
    }
}
