/*
 * Base for the joystick input sources, which share a serialized model reference and report their
 * kind.
 */
using Evmeno.FrameWork;
using UnityEngine;

namespace Evmeno.UI.Joystick
{
    public abstract class UI_Joystick_Controller_Script : MonoBehaviour
    {
        public enum ControllerType
        {
            None,
            InputSystem,
            PointerHandler
        }

        [SerializeField] protected UI_Joystick_Model_Script modelClass;

        public abstract ControllerType GetControllerType { get; }

        /// <summary>
        /// Init runs the deactivate hook with _isInit set, so overrides can tell setup apart from a
        /// real shutdown; both hooks are empty here.
        /// </summary>
        public virtual void Init_Func()
        {
            Deactivate_Func(_isInit: true);
        }

        public virtual void Activate_Func()
        {
        }

        public virtual void Deactivate_Func(bool _isInit = false)
        {
        }
    }
}
