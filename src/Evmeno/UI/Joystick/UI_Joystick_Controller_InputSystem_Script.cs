/*
 * Polls the primary mouse button every frame and turns press, hold and release into begin, drag
 * and end calls on the shared model.
 */
using UnityEngine;

namespace Evmeno.UI.Joystick
{
    public class UI_Joystick_Controller_InputSystem_Script : UI_Joystick_Controller_Script
    {
        public override ControllerType GetControllerType => ControllerType.InputSystem;

        void Update()
        {
            // When the model reports it cannot be controlled, the frame sends nothing to the
            // model, including a release.
            if (modelClass.IsControlable_Func() == false) return;

            var mousePosition = UnityEngine.Input.mousePosition;

            // The down check must come first, since GetMouseButton is also true on the press
            // frame; on the release frame GetMouseButton is false, so the up branch is reached.
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                modelClass.OnDragBegin_Func(mousePosition);
            }
            else if (UnityEngine.Input.GetMouseButton(0))
            {
                modelClass.OnDrag_Func(mousePosition);
            }
            else if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                modelClass.OnDragEnd_Func();
            }
        }
    }
}
