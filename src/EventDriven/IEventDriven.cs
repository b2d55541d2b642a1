using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using static Evmeno.InputSystem.InputController_Script;
using UnityEngine;

namespace EventDriven
{
    public interface IEventDriven : IInputModel, ICatch_C, IModuleComponent
    {
        /// <summary>
        /// Dynamic data is optional and defaults to null.
        /// </summary>
        public void OnAction_Func(ActionType _actionType, DynamicData _dyData = null);
    }
}
