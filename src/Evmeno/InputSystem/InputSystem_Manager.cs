/*
 * Central singleton that turns pointer events from InputController_Script components into calls on
 * their models. A press stores the controller and the pointer's offset from it. Later drag and
 * release calls act on that stored controller until OnMouseUp_Func clears it. Each event returns
 * early when TryGetItem_Func finds an entry in iBlockList, and the manager keeps its own entry
 * there from Init_Func until Activate_Func, and again after Deactivate_Func. OnRedirect_Func and a
 * LateUpdate press fallback pick the controller under the pointer by lowest z, optionally widened
 * by a radius search, and subclasses can take over per-frame dragging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Evmeno.FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Evmeno.InputSystem
{
    public abstract class InputSystem_Manager : Manager_C, InputSystem_Manager.IInputBlock
    {
        /// <summary>
        /// Set by Init_Func at layer 0. Controllers reach the manager only through this field.
        /// </summary>
        public static InputSystem_Manager Instance;

        /// <summary>
        /// Controller of the press in progress. OnMouseDown_Func sets it; OnMouseUp_Func,
        /// OnControllerClear_Func and the block subscriptions clear it. The drag and release
        /// handlers check it for null.
        /// </summary>
        protected InputController_Script currentInputControllerClass;
        #region " 마우스 조정관련 "
        /// <summary>
        /// World-space radius for the fallback circle search. SetPointerCorrection_Func clamps it
        /// to at least 0, and a value of 0 disables that search.
        /// </summary>
        [SerializeField]
        private float pointerCorrectionRadius = 0.25f;
        [SerializeField]
        private bool isUsePointerCorrection;
        private Vector2 mousePosOffset;
        public Vector2 GetMousePosOffset => this.mousePosOffset;
        /// <summary>
        /// When set, GetPointerScreenPos reports pointerOverrideScreenPos instead of the real mouse
        /// position.
        /// </summary>
        private bool isPointerOverride;
        private Vector2 pointerOverrideScreenPos;
        private readonly List<RaycastResult> raycastResults = new List<RaycastResult>(32);
        /// <summary>
        /// Frame number of the last OnMouseDown_Func that reached its models. OnMouseDownSelf_Func
        /// compares it with Time.frameCount so one click is not handled twice. It starts at -1 so
        /// it matches no frame.
        /// </summary>
        private int handledMouseDownFrame = -1;
        /// <summary>
        /// Buffer reused by OverlapCircleNonAlloc. Any colliders beyond its length in one query are
        /// not seen.
        /// </summary>
        private Collider2D[] overlapColliderArr;
        #endregion " 마우스 조정관련"

        /// <summary>
        /// Holds the coroutine that drives dragging when IsDraggingControllByManager is true.
        /// IsDragging reports whether that coroutine is running.
        /// </summary>
        private CoroutineData dragCorData;

        // ↓Input의 기능 차단
        private List<IInputBlock> iBlockList;

        public Vector2 GetPointerScreenPos
        {
            get
            {
                if (!this.isPointerOverride)
                {
                    // The conversion to Vector2 drops the z of Input.mousePosition.
                    return Input.mousePosition;
                }

                return this.pointerOverrideScreenPos;
            }
        }
        public InputController_Script GetCurrentInputControllerClass => this.currentInputControllerClass;
        /// <summary>
        /// False here, so controllers' OnDrag calls drive dragging. A subclass that returns true
        /// makes OnDragBegin_Func start a per-frame coroutine, and calls from controllers' OnDrag
        /// are then ignored.
        /// </summary>
        public virtual bool IsDraggingControllByManager => false;
        public bool IsDragging => dragCorData.IsActivate;

        #region " 포인터보정관련 "
        protected virtual bool IsUsePointerCorrection => this.isUsePointerCorrection;
        protected virtual float PointerCorrectionRadius => this.pointerCorrectionRadius;
        /// <summary>
        /// Size of the overlap buffer. TryGetPointerCorrectedInputController_Func uses at least 1.
        /// </summary>
        protected virtual int OverlapCollidersCapacity => 10;
        #endregion " 포인터보정관련 "


        #region " # Init_Func "
        /// <summary>
        /// Only layer 0 does any work. The manager adds itself to iBlockList, so input stays
        /// blocked until Activate_Func removes that entry. Deactivate_Func with _isInit true skips
        /// re-adding the entry and stops any drag coroutine.
        /// </summary>
        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;

                iBlockList = new List<IInputBlock>();
                this.overlapColliderArr = new Collider2D[this.OverlapCollidersCapacity];

                this.iBlockList.Add(this);

                this.Deactivate_Func(_isInit: true);
            }
        }
        #endregion " # Init_Func "

        #region " # Activate_Func "
        /// <summary>
        /// Removes only the manager's own entry. Entries added through Subscribe_Block_Func remain
        /// and still stop events.
        /// </summary>
        public virtual void Activate_Func()
        {
            this.iBlockList.Remove(this);
        }
        #endregion " # Activate_Func "

        #region " # CheckProperties_Func "
        public void SetPointerCorrection_Func(bool _isUse, float _radius)
        {
            this.isUsePointerCorrection = _isUse;
            this.pointerCorrectionRadius = Mathf.Max(0f, _radius);
        }

        /// <summary>
        /// Makes GetPointerScreenPos return _screenPos until ClearPointerOverride_Func runs. Only
        /// the LateUpdate press fallback reads that property; EventSystems callbacks carry their
        /// own positions.
        /// </summary>
        public void SetPointerOverride_Func(Vector2 _screenPos)
        {
            this.isPointerOverride = true;
            this.pointerOverrideScreenPos = _screenPos;
        }

        public void ClearPointerOverride_Func()
        {
            this.isPointerOverride = false;
            this.pointerOverrideScreenPos = default;
        }
        #endregion " # CheckProperties_Func "

        #region " [이벤트] "
        #region " # OnMouseDown "
        /// <summary>
        /// Takes a screen position by default and converts it through the camera manager. Pass
        /// _isPointerPosInWorld true to skip that conversion.
        /// </summary>
        public void OnMouseDown_Func(InputController_Script _currentInputControllerClass, Vector2 _poinerPos, bool _isPointerPosInWorld = false)
        {
            if(this.iBlockList.TryGetItem_Func(out IInputBlock _iBlock, _rank_int: 0)) return;

            Vector2 _worldPos = _isPointerPosInWorld ? _poinerPos : CameraSystem_Manager.Instance.GetWorldPos_Func(_poinerPos);
            // Offset from the pointer to the controller. Example: a controller at (2, 3) and a
            // pointer at (1.5, 3) give (0.5, 0). It is stored before the model check, so it is
            // kept even for a controller with no models.
            this.mousePosOffset = (Vector2)_currentInputControllerClass.transform.position - _worldPos;
            this.currentInputControllerClass = _currentInputControllerClass;

            // Returns before the frame is marked. currentInputControllerClass is already set,
            // though, and that alone stops the LateUpdate fallback.
            if(!_currentInputControllerClass.TryGetModelArr_Func(out var _modelArr)) return;

            foreach (var _item in _modelArr)
            {
                _item.Get.OnMouseDown_Func();
            }

            this.handledMouseDownFrame = Time.frameCount;
        }
        #endregion " # OnMouseDown "

        #region " # OnDragBegin "
        public void OnDragBegin_Func()
        {
            if(this.iBlockList.TryGetItem_Func(out IInputBlock _iBlock, _rank_int: 0)) return;
            if(this.currentInputControllerClass is null) return;
            if(!this.currentInputControllerClass.TryGetModelArr_Func(out var _modelArr)) return;

            foreach (var _item in _modelArr)
            {
                _item.Get.OnDragBegin_Func();
            }

            // Only when a subclass takes over dragging is the per-frame coroutine started here.
            if(this.IsDraggingControllByManager)
                this.dragCorData.StartCoroutine_Func(OnDrag_Cor(), CoroutineStartType.StopAndStart);
        }
        #endregion " # OnDragBegin "

        #region " # OnDrag_Cor "
        /// <summary>
        /// Runs until OnDragEnd_Func or Deactivate_Func stops it. It calls OnDragging_Func with
        /// false once per frame, so the manager's own calls pass the filter that drops
        /// controller-driven ones.
        /// </summary>
        private IEnumerator OnDrag_Cor()
        {
            while (true)
            {
                Instance.OnDragging_Func(false);
                yield return null;
            }
        }
        #endregion " # OnDrag_Cor "

        #region " # OnDragging "
        /// <summary>
        /// _isCallInput is true for calls from a controller's OnDrag. While the manager drives
        /// dragging, those calls return at once, leaving only the coroutine's calls.
        /// </summary>
        public void OnDragging_Func(bool _isCallInput)
        {
            if(this.IsDraggingControllByManager)
            {
                if (_isCallInput) return;
            }

            if(this.iBlockList.TryGetItem_Func(out IInputBlock _iBlock, _rank_int: 0)) return;
            if(currentInputControllerClass == null) return;
            if(!this.currentInputControllerClass.TryGetModelArr_Func(out var _modelArr)) return;

            foreach (var _item in _modelArr)
            {
                _item.Get.OnDragging_Func();
            }
        }
        #endregion " # OnDragging "

        #region " # OnDragEnd "
        public void OnDragEnd_Func()
        {
            // The coroutine is stopped before the block check, so a block added mid-drag cannot
            // leave it running.
            if(this.IsDraggingControllByManager)
                this.dragCorData.StopCoroutine_Func();

            if(this.iBlockList.TryGetItem_Func(out IInputBlock _iBlock, _rank_int: 0)) return;
            if(this.currentInputControllerClass is null) return;
            if(!this.currentInputControllerClass.TryGetModelArr_Func(out var _modelArr)) return;

            foreach (var _item in _modelArr)
            {
                _item.Get.OnDragEnd_Func();
            }
        }
        #endregion " # OnDragEnd "

        #region " # OnMouseUp "
        public void OnMouseUp_Func()
        {
            if(this.iBlockList.TryGetItem_Func(out IInputBlock _iBlock, _rank_int: 0)) return;
            if(this.currentInputControllerClass == null) return;
            // A drag still running ends before the release, as EventSystems sends OnEndDrag after it.
            if(this.IsDragging) this.OnDragEnd_Func();

            // The controller is copied to a local and cleared first. A model that queries
            // GetCurrentInputControllerClass during its OnMouseUp_Func therefore gets null.
            InputController_Script _currentInputControllerClass = currentInputControllerClass;
            currentInputControllerClass = null;
            this.mousePosOffset = default;

            if(!_currentInputControllerClass.TryGetModelArr_Func(out var _modelArr)) return;

            foreach (var _item in _modelArr)
            {
                _item.Get.OnMouseUp_Func();
            }
        }
        #endregion " # OnMouseUp "

        #region " # OnMouseEnter "
        /// <summary>
        /// Unlike a press, enter and exit do not store the controller. They act only on the one
        /// passed in.
        /// </summary>
        public void OnMouseEnter_Func(InputController_Script _currentInputControllerClass)
        {
            if(this.iBlockList.TryGetItem_Func(out IInputBlock _iBlock, _rank_int: 0)) return;
            if(!_currentInputControllerClass.TryGetModelArr_Func(out var _modelArr)) return;

            foreach (var _item in _modelArr)
            {
                _item.Get.OnMouseEnter_Func();
            }
        }
        #endregion " # OnMouseEnter "

        #region " # OnMouseExit "
        public void OnMouseExit_Func(InputController_Script _currentInputControllerClass)
        {
            if(this.iBlockList.TryGetItem_Func(out IInputBlock _iBlock, _rank_int: 0)) return;
            if(!_currentInputControllerClass.TryGetModelArr_Func(out var _modelArr)) return;

            foreach (var _item in _modelArr)
            {
                _item.Get.OnMouseExit_Func();
            }
        }
        #endregion " # OnMouseExit "

        #region " # OnControllerClear "
        /// <summary>
        /// Drops the stored controller without notifying its models. A following drag or release
        /// then finds no controller and returns.
        /// </summary>
        public void OnControllerClear_Func()
        {
            this.currentInputControllerClass = null;
        }
        #endregion " # OnControllerClear "

        #region " # OnRedirect_Func "
        /// <summary>
        /// Returns true only when a different inputable controller is found under the pointer and
        /// the event was forwarded to it; the caller then stops. It returns false for null event
        /// data, for dragging while the manager drives it, when no controller is found, or when the
        /// closest controller is the caller itself. MouseDown is forwarded with redirect off, so
        /// the chosen controller handles it directly.
        /// </summary>
        public bool OnRedirect_Func(InputController_Script _checkController, PointerEventData _eventData, InputType _inputType)
        {
            if (_eventData == null) return false;
            if (_inputType == InputType.Dargging && IsDraggingControllByManager) return false;
            if(!TryGetClosestInputController_Func(_eventData.position, out InputController_Script _closestController)) return false;
            if(_closestController == null || _closestController == _checkController) return false;

            switch (_inputType)
            {
                case InputType.MouseDown: _closestController.OnPointDown_Func(_eventData, false); break;
                case InputType.DragBegin: _closestController.OnBeginDrag(_eventData); break;
                case InputType.Dargging: _closestController.OnDrag(_eventData); break;
                case InputType.DragEnd: _closestController.OnEndDrag(_eventData); break;
                case InputType.MouseUp: _closestController.OnPointerUp(_eventData); break;
                case InputType.MouseEnter: _closestController.OnPointerEnter(_eventData); break;
                case InputType.MouseExit: _closestController.OnPointerExit(_eventData); break;
            }

            return true;
        }

        /// <summary>
        /// Tries an exact overlap first. It falls back to the radius search only when no inputable
        /// controller lies under the point.
        /// </summary>
        protected virtual bool TryGetClosestInputController_Func(Vector2 _screenPos, out InputController_Script _closestController)
        {
            _closestController = null;
            Vector2 _worldPos = CameraSystem_Manager.Instance.GetWorldPos_Func(_screenPos);
            // An empty array means nothing is under the pointer, and the z search then returns
            // false.
            Collider2D[] _colArr = Physics2D.OverlapPointAll(_worldPos);
            int _colCount = _colArr != null ? _colArr.Length : 0;

            //Collider2D의 Z값이 작은 InputController_Script 참조
            if (TryGetClosestInputControllerByZ_Func(_colArr, _colCount, out _closestController))
            {
                return true;
            }

            return TryGetPointerCorrectedInputController_Func(_worldPos, out _closestController);
        }

        /// <summary>
        /// The lowest transform z wins, and ties keep the first collider in the array. Example:
        /// inputable controllers at z 0 and z -1, both under the point, give the one at -1.
        /// </summary>
        private bool TryGetClosestInputControllerByZ_Func(Collider2D[] _colArr, int _colCount, out InputController_Script _closestController)
        {
            _closestController = null;

            if (!_colArr.IsHave_Func(_rank_int: 1) || _colCount <= 0)
            {
                return false;
            }

            float _minZ = float.MaxValue;
            int _maxIdx = Mathf.Min(_colArr.Length, _colCount);

            for (int i = 0; i < _maxIdx; i++)
            {
                Collider2D _checkCol = _colArr[i];
                if(_checkCol == null) continue;
                if(!_checkCol.gameObject.TryGetComponent_Func(out InputController_Script _checkController)) continue;
                if(!_checkController.GetIsInputable) continue;

                // Uses the z of the controller's transform.
                float _checkZ = _checkController.transform.position.z;

                if(_checkZ < _minZ)
                {
                    _minZ = _checkZ;
                    _closestController = _checkController;
                }
            }

            return _closestController != null;
        }

        /// <summary>
        /// Returns false when correction is off or the radius is 0 or less. Otherwise the nearest
        /// inputable controller within the radius wins, measured to each collider's closest point;
        /// that distance is 0 for a collider that contains the point. Equal distances go to the
        /// lower z. Example: distances 0.1 and 0.2 pick the first, whatever their z.
        /// </summary>
        private bool TryGetPointerCorrectedInputController_Func(Vector2 _worldPos, out InputController_Script _closestController)
        {
            _closestController = null;

            if (!this.IsUsePointerCorrection)
            {
                return false;
            }

            float _radius = this.PointerCorrectionRadius;
            if (_radius <= 0f)
            {
                return false;
            }

            // Guards against a capacity of 0 or less returned by a subclass override.
            int _capacity = Mathf.Max(1, this.OverlapCollidersCapacity);
            // Reallocates the buffer when it fails the IsHave_Func check against the wanted
            // capacity.
            if (!this.overlapColliderArr.IsHave_Func(_rank_int: _capacity))
            {
                this.overlapColliderArr = new Collider2D[_capacity];
            }

            // Fills at most the buffer's length, dropping any extra colliders. Entries past _count
            // keep stale results from earlier queries, which is why the loop is bounded by _count.
            int _count = Physics2D.OverlapCircleNonAlloc(_worldPos, _radius, this.overlapColliderArr);
            if (_count <= 0)
            {
                return false;
            }

            float _minSqrDist = float.MaxValue;
            float _minZ = float.MaxValue;
            int _maxIdx = Mathf.Min(this.overlapColliderArr.Length, _count);

            for (int i = 0; i < _maxIdx; i++)
            {
                Collider2D _checkCol = this.overlapColliderArr[i];
                if (_checkCol == null) continue;
                if (!_checkCol.gameObject.TryGetComponent_Func(out InputController_Script _checkController)) continue;
                if (!_checkController.GetIsInputable) continue;

                float _sqrDist = (_checkCol.ClosestPoint(_worldPos) - _worldPos).sqrMagnitude;
                float _checkZ = _checkController.transform.position.z;

                // Mathf.Approximately treats near-equal float distances as a tie, so z decides.
                if (_sqrDist < _minSqrDist || (Mathf.Approximately(_sqrDist, _minSqrDist) && _checkZ < _minZ))
                {
                    _minSqrDist = _sqrDist;
                    _minZ = _checkZ;
                    _closestController = _checkController;
                }
            }

            return _closestController != null;
        }
        #endregion " # OnRedirect_Func "

        #region " # LateUpdate_Func "
        /// <summary>
        /// Fallback for presses that no controller reported. On the first frame of a left-button
        /// press it searches for a controller itself. On release it calls a hook that is empty
        /// here.
        /// </summary>
        private void LateUpdate()
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnMouseDownSelf_Func();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                OnMouseUpSelf_Func();
            }
        }
        #endregion " # LateUpdate_Func "

        #region " # OnMouseDownSelf_Func "
        protected virtual void OnMouseDownSelf_Func()
        {
            // Skips when a press is already in progress or OnMouseDown_Func already ran this
            // frame.
            if (this.currentInputControllerClass != null) return;
            if (this.handledMouseDownFrame == Time.frameCount) return;

            Vector2 _screenPos = this.GetPointerScreenPos;
            // Passes the screen position, so OnMouseDown_Func converts it through the camera.
            if (this.TryGetClosestInputController_Func(_screenPos, out InputController_Script _controller))
            {
                if(_controller != null)
                    this.OnMouseDown_Func(_controller, _screenPos);
            }
        }
        #endregion " # OnMouseDownSelf_Func "

        #region " # OnMouseUpSelf_Func "
        /// <summary>
        /// Empty hook run on a left-button release; subclasses can override it.
        /// </summary>
        protected virtual void OnMouseUpSelf_Func()
        {
        }
        #endregion " # OnMouseUpSelf_Func "
        #endregion " [이벤트] "

        #region " ** 입력Block 기능 **"
        #region " # SubscribeBlock_Func "
        /// <summary>
        /// Clears the stored controller first, so a press in progress gets no drag or release calls
        /// afterwards. Each call adds a new entry, even when the key is already present.
        /// </summary>
        public void Subscribe_Block_Func(string _blockKey)
        {
            OnControllerClear_Func();
            this.iBlockList.Add(new InputBlock(_blockKey));
        }
        public void Subscribe_Block_Func(IInputBlock _inputBlock)
        {
            OnControllerClear_Func();
            // Passes _canOverlap false to AddNewItem_Func, unlike the string overload, which
            // always adds.
            this.iBlockList.AddNewItem_Func(_inputBlock, _canOverlap: false);
        }
        #endregion " # SubscribeBlock_Func "

        #region " # UnsubscribeBlock_Func "
        /// <summary>
        /// Removes only the last entry whose key matches by IsCompare_Func. A key subscribed twice
        /// therefore needs two calls.
        /// </summary>
        public void Unsubscribe_Block_Func(string _blockKey)
        {
            for (int i = this.iBlockList.Count-1; i >= 0; i--)
            {
                IInputBlock _iBlock = this.iBlockList[i];
                if(_iBlock.GetBlockKey.IsCompare_Func(_blockKey))
                {
                    this.iBlockList.RemoveAt(i);
                    return;
                }
            }
        }
        public void Unsubscribe_Block_Func(IInputBlock _inputBlock)
        {
            this.iBlockList.Remove_Func(_inputBlock);
        }
        #endregion " # UnsubscribeBlock_Func "

        /// <summary>
        /// Puts the manager's own entry back unless it is already there, then stops any drag
        /// coroutine. During Init_Func the entry was just added, so _isInit skips the check.
        /// </summary>
        public virtual void Deactivate_Func(bool _isInit = false)
        {
            if(!_isInit && !this.iBlockList.Contains(this))
            {
                this.iBlockList.Add(this);
            }

            this.dragCorData.StopCoroutine_Func();
        }
        #endregion " ** 입력Block 기능 **"
        #region " IInputBlock인터페이스 "
        /// <summary>
        /// Key of the manager's own entry in iBlockList, the string InputSystem_Manager.
        /// </summary>
        string IInputBlock.GetBlockKey => nameof(InputSystem_Manager);
        /// <summary>
        /// Entry created by the string overload of Subscribe_Block_Func. It only carries the key
        /// used for removal.
        /// </summary>
        private class InputBlock : IInputBlock
        {
            private readonly string blockKey;
            public string GetBlockKey => this.blockKey;
            public InputBlock(string _blockKey)
            {
                this.blockKey = _blockKey;
            }
        }
        /// <summary>
        /// Type of the entries in iBlockList. Unsubscribe_Block_Func(string) compares GetBlockKey
        /// to find the entry to remove.
        /// </summary>
        public interface IInputBlock
        {
            string GetBlockKey { get; }
        }
        #endregion " IInputBlock인터페이스 "
    }
}
