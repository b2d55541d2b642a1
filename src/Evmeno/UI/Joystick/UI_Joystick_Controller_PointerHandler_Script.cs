/*
 * Relays EventSystem pointer down, move and up callbacks to the model as begin, drag and end
 * calls, using the event's screen position.
 */
using Evmeno.FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Evmeno.UI.Joystick
{
    public class UI_Joystick_Controller_PointerHandler_Script : UI_Joystick_Controller_Script, IPointerDownHandler, IPointerMoveHandler, IPointerUpHandler
    {
        public override ControllerType GetControllerType => ControllerType.PointerHandler;

        /// <summary>
        /// Unlike the polling controller, none of these handlers asks the model whether it is
        /// controllable first.
        /// </summary>
        void IPointerDownHandler.OnPointerDown(PointerEventData _eventData)
        {
            modelClass.OnDragBegin_Func(_eventData.position);
        }

        /// <summary>
        /// Pointer move is not tied to a press here, so every move event this object receives
        /// becomes a drag call.
        /// </summary>
        void IPointerMoveHandler.OnPointerMove(PointerEventData _eventData)
        {
            modelClass.OnDrag_Func(_eventData.position);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData _eventData)
        {
            modelClass.OnDragEnd_Func();
        }
    }
}
