/*
 * Receives pointer callbacks from Unity's EventSystems on one object and passes each one to the
 * InputSystem_Manager singleton. The manager then calls the matching method on every model in this
 * controller's catchedInputModelArr. Every callback first checks GetIsInputable, so a controller
 * that is switched off or has no models drops the event. Press, enter and exit can first be
 * offered to OnRedirect_Func, which hands the event to the controller the manager judges closest
 * to the pointer. Drag and release events go straight to the manager, which acts on the controller
 * it stored at press time.
 */
using Evmeno.CatchInterface;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Evmeno.InputSystem
{
    public class InputController_Script : SerializedMonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
    {
        #region " 1. IInputModel / IGetInputController인터페이스 "
        /// <summary>
        /// Contract for objects that react to a controller's input. The manager calls one method
        /// per event on each model, reaching it through CatchInterface.Get.
        /// </summary>
        public interface IInputModel : ICatch_C
        {
            void OnMouseDown_Func();
            void OnDragBegin_Func();
            void OnDragging_Func();
            void OnDragEnd_Func();
            void OnMouseUp_Func();
            void OnMouseEnter_Func();
            void OnMouseExit_Func();

        }
        /// <summary>
        /// Lets other code expose the InputController_Script it is attached to.
        /// </summary>
        public interface IGetInputController
        {
            InputController_Script GetInputControllerClass { get; }
        }
        #endregion " 1. IInputModel / IGetInputController인터페이스 "

        #region " 2. 대상설정 "
        /// <summary>
        /// Models the manager notifies for this controller. GetIsInputable and TryGetModelArr_Func
        /// both test this array with IsHave_Func, so an array that fails that check makes the
        /// controller ignore input.
        /// </summary>
        [SerializeField]
        private CatchInterface<IInputModel>[] catchedInputModelArr = new CatchInterface<IInputModel>[0];
        [SerializeField]
        private Collider2D col2D;
        /// <summary>
        /// Runtime switch set by SetInputable_Func. False makes every pointer callback return
        /// early. It also hides this controller from the manager's closest-controller searches,
        /// which skip controllers whose GetIsInputable is false.
        /// </summary>
        [SerializeField]
        private bool isInputable = true;
        [SerializeField]
        private IInputModel[] inputModelArr = new IInputModel[0];
        /// <summary>
        /// True only when isInputable is set and catchedInputModelArr passes IsHave_Func.
        /// </summary>
        public bool GetIsInputable
        {
            get
            {
                if (!this.isInputable) return false;
                if(!catchedInputModelArr.IsHave_Func(_rank_int: 1)) return false;
                return true;
            }
        }
        #endregion " 2. 대상설정 "



        #region " # Init_Func "
        public void Init_Func()
        {
            CheckObsolete_Func();

            Deactivate_Func(_isInit: true);
        }
        #endregion " # Init_Func "

        #region " # Activate_Func "
        public void Activate_Func()
        {
            CheckObsolete_Func();
        }

        /// <summary>
        /// Sets inputModelArr to null when it passes IsHave_Func. The manager reaches models only
        /// through catchedInputModelArr, by way of TryGetModelArr_Func.
        /// </summary>
        private void CheckObsolete_Func()
        {
            if(this.inputModelArr.IsHave_Func(_rank_int: 1))
            {
                this.inputModelArr = null;
            }
        }
        #endregion " # Activate_Func "

        #region " # SetInputable_Func "
        public void SetInputable_Func(bool _isInputable)
        {
            this.isInputable = _isInputable;
        }
        #endregion " # SetInputable_Func "

        #region " [인터페이스구현]Input이벤트 "
        #region " # desc "
        #region " 실행한 Script의 Input시스템 "
        /// <summary>
        /// A direct EventSystems press passes false, so this call is never redirected.
        /// </summary>
        public void OnPointerDown(PointerEventData _eventData)
        {
            this.OnPointDown_Func(_eventData, false);
        }
        #endregion " 실행한 Script의 Input시스템 "

        #region " 강제호출 Script의 Input시스템 "
        /// <summary>
        /// Entry point for other scripts, which redirect by default. _eventData.position is in
        /// screen space despite the local's name; the manager converts it with the camera because
        /// _isPointerPosInWorld stays false. When OnRedirect_Func forwards a press, it calls this
        /// method with false on the chosen controller, so the redirect cannot loop.
        /// </summary>
        public void OnPointDown_Func(PointerEventData _eventData, bool _isRedirect = true)
        {
            if (this.GetIsInputable == false) return;
            if (_isRedirect && InputSystem_Manager.Instance.OnRedirect_Func(this, _eventData, InputType.MouseDown)) return;
            Vector2 _worldPos = _eventData.position;
            InputSystem_Manager.Instance.OnMouseDown_Func(this, _worldPos);
        }
        #endregion " 강제호출 Script의 Input시스템 "
        #endregion " # desc "

        #region " # OnBeginDrag "
        /// <summary>
        /// Drag events are not redirected. The manager works on the controller stored by the last
        /// accepted press, so this controller only gates the call through GetIsInputable.
        /// </summary>
        public void OnBeginDrag(PointerEventData _eventData)
        {
            if (this.GetIsInputable == false) return;
            InputSystem_Manager.Instance.OnDragBegin_Func();
        }
        #endregion " # OnBeginDrag "

        #region " # OnDrag "
        /// <summary>
        /// Passes true to mark the call as coming from EventSystems. While the manager drives
        /// dragging itself, it ignores such calls.
        /// </summary>
        public void OnDrag(PointerEventData _eventData)
        {
            if (this.GetIsInputable == false) return;
            InputSystem_Manager.Instance.OnDragging_Func(true);
        }
        #endregion " # OnDrag "

        #region " # OnEndDrag "     
        public void OnEndDrag(PointerEventData _eventData)
        {
            if (this.GetIsInputable == false) return;
            InputSystem_Manager.Instance.OnDragEnd_Func();
        }
        #endregion " # OnEndDrag "

        #region " # OnPointerUp "
        public void OnPointerUp(PointerEventData _eventData)
        {
            if (this.GetIsInputable == false) return;
            InputSystem_Manager.Instance.OnMouseUp_Func();
        }
        #endregion " # OnPointerUp "

        #region " # OnInputEnter "
        public void OnPointerEnter(PointerEventData _eventData)
        {
            if (this.GetIsInputable == false) return;
            // The chosen controller runs OnPointerEnter, whose own OnRedirect_Func call finds
            // itself closest at the same position and returns false, so it goes on to the manager.
            if (InputSystem_Manager.Instance.OnRedirect_Func(this, _eventData, InputType.MouseEnter)) return;
            InputSystem_Manager.Instance.OnMouseEnter_Func(this);
        }
        #endregion " # OnInputEnter "

        #region " # OnInputExit "
        public void OnPointerExit(PointerEventData _eventData)
        {
            if (this.GetIsInputable == false) return;
            if (InputSystem_Manager.Instance.OnRedirect_Func(this, _eventData, InputType.MouseExit)) return;
            InputSystem_Manager.Instance.OnMouseExit_Func(this);
        }
        #endregion " # OnInputExit "
        #endregion " [인터페이스구현]Input이벤트 "

        #region " # TryGetModelArr_Func "
        /// <summary>
        /// Always hands out catchedInputModelArr, even when it returns false because the array
        /// fails IsHave_Func.
        /// </summary>
        public bool TryGetModelArr_Func(out CatchInterface<IInputModel>[] _catchInputModelArr)
        {
            _catchInputModelArr = this.catchedInputModelArr;
            return catchedInputModelArr.IsHave_Func(_rank_int: 1);      
        }
        #endregion " # TryGetModelArr_Func "

        #region " # Deactivate_Func "
        public void Deactivate_Func(bool _isInit = false)
        {

        }
        #endregion " # Deactivate_Func "
    }
}
