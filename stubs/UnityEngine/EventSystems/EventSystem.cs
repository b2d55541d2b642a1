// Stand-in for Unity's EventSystem. No raycasting: the host names the object under the pointer through the static
// calls PointerDown / PointerMove / PointerUp / Click, which deliver to the handler interfaces as Unity's input
// module does (press, click and drag handlers found on the target or its nearest parent that has one; enter and
// exit along the hierarchy). They also set Input's pointer position and left button. An object under a canvas whose
// GraphicRaycaster is switched off is not hit: the pointer is over nothing.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>The one pointer the host drives.</summary>
        static PointerEventData pointerData;
        static bool isPressed;

        static EventSystem()
        {
            EngineLoop.Resetting += () =>
            {
                pointerData = null;
                isPressed = false;
            };
        }

        static PointerEventData GetPointerData_Func() => pointerData ??= new PointerEventData();

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this) current = null;
        }

        #region host calls
        public static void PointerDown(GameObject target, Vector2 screenPos)
        {
            PointerEventData _data = GetPointerData_Func();
            target = Raycast_Func(target);
            SetPosition_Func(_data, screenPos);
            Input.SetMouseButton(0, true);
            Hover_Func(_data, target);

            _data.eligibleForClick = true;
            _data.dragging = false;

            GameObject _newPressed = ExecuteHierarchy_Func<IPointerDownHandler>(target, _h => _h.OnPointerDown(_data));
            if (_newPressed == null) _newPressed = GetEventHandler_Func<IPointerClickHandler>(target);

            _data.pointerPress = _newPressed;
            _data.pointerClick = GetEventHandler_Func<IPointerClickHandler>(target);
            _data.pointerDrag = GetEventHandler_Func<IDragHandler>(target);
            isPressed = true;
        }

        /// <summary>Moves the pointer onto target (null: over nothing); while pressed, the first move begins the drag.</summary>
        public static void PointerMove(GameObject target, Vector2 screenPos)
        {
            PointerEventData _data = GetPointerData_Func();
            target = Raycast_Func(target);
            SetPosition_Func(_data, screenPos);
            Hover_Func(_data, target);
            foreach (GameObject _go in GetChain_Func(target)) Execute_Func<IPointerMoveHandler>(_go, _h => _h.OnPointerMove(_data));

            if (!isPressed || _data.pointerDrag == null) return;
            if (!_data.dragging)
            {
                Execute_Func<IBeginDragHandler>(_data.pointerDrag, _h => _h.OnBeginDrag(_data));
                _data.dragging = true;
            }
            if (_data.pointerPress != _data.pointerDrag)
            {
                Execute_Func<IPointerUpHandler>(_data.pointerPress, _h => _h.OnPointerUp(_data));
                _data.eligibleForClick = false;
                _data.pointerPress = null;
            }
            Execute_Func<IDragHandler>(_data.pointerDrag, _h => _h.OnDrag(_data));
        }

        public static void PointerUp(GameObject target, Vector2 screenPos)
        {
            PointerEventData _data = GetPointerData_Func();
            target = Raycast_Func(target);
            SetPosition_Func(_data, screenPos);
            Input.SetMouseButton(0, false);

            Execute_Func<IPointerUpHandler>(_data.pointerPress, _h => _h.OnPointerUp(_data));
            GameObject _clickHandler = GetEventHandler_Func<IPointerClickHandler>(target);
            if (_data.eligibleForClick && _data.pointerClick != null && _data.pointerClick == _clickHandler)
            {
                Execute_Func<IPointerClickHandler>(_data.pointerClick, _h => _h.OnPointerClick(_data));
            }
            if (_data.pointerDrag != null && _data.dragging) Execute_Func<IEndDragHandler>(_data.pointerDrag, _h => _h.OnEndDrag(_data));

            _data.eligibleForClick = false;
            _data.pointerPress = null;
            _data.pointerClick = null;
            _data.pointerDrag = null;
            _data.dragging = false;
            isPressed = false;
            Hover_Func(_data, target);
        }

        /// <summary>Down and up on the target at its screen position.</summary>
        public static void Click(GameObject target)
        {
            Vector2 _screenPos = GetScreenPos_Func(target);
            PointerDown(target, _screenPos);
            PointerUp(target, _screenPos);
        }
        #endregion host calls

        /// <summary>The target, or null when the nearest GraphicRaycaster above it is switched off.</summary>
        static GameObject Raycast_Func(GameObject _target)
        {
            GraphicRaycaster _raycaster = _target != null ? _target.GetComponentInParent<GraphicRaycaster>() : null;
            return _raycaster != null && !_raycaster.enabled ? null : _target;
        }

        /// <summary>Objects under a Canvas sit at screen coordinates; others go through the main camera.</summary>
        static Vector2 GetScreenPos_Func(GameObject _target)
        {
            Vector3 _pos = _target.transform.position;
            if (_target.GetComponentInParent<Canvas>() != null || Camera.main == null) return _pos;
            return Camera.main.WorldToScreenPoint(_pos);
        }

        static void SetPosition_Func(PointerEventData _data, Vector2 _screenPos)
        {
            _data.position = _screenPos;
            Input.SetMousePosition(_screenPos);
        }

        /// <summary>Exit on the old hovered chain and enter on the new one, below their common parent.</summary>
        static void Hover_Func(PointerEventData _data, GameObject _target)
        {
            if (_data.pointerEnter == _target) return;
            List<GameObject> _oldChain = GetChain_Func(_data.pointerEnter);
            List<GameObject> _newChain = GetChain_Func(_target);
            foreach (GameObject _go in _oldChain)
            {
                if (_newChain.Contains(_go)) break;
                Execute_Func<IPointerExitHandler>(_go, _h => _h.OnPointerExit(_data));
            }
            _data.pointerEnter = _target;
            foreach (GameObject _go in _newChain)
            {
                if (_oldChain.Contains(_go)) break;
                Execute_Func<IPointerEnterHandler>(_go, _h => _h.OnPointerEnter(_data));
            }
        }

        /// <summary>The object and its parents, nearest first.</summary>
        static List<GameObject> GetChain_Func(GameObject _go)
        {
            List<GameObject> _chain = new List<GameObject>();
            for (Transform _trf = _go != null ? _go.transform : null; _trf != null; _trf = _trf.parent) _chain.Add(_trf.gameObject);
            return _chain;
        }

        /// <summary>Calls every active handler of T on the object; true when there was one.</summary>
        static bool Execute_Func<T>(GameObject _go, Action<T> _call) where T : class
        {
            if (_go == null) return false;
            bool _isHandled = false;
            foreach (Component _comp in _go.GetComponents<Component>())
            {
                if (!(_comp is T _handler)) continue;
                if (_comp is Behaviour _behaviour && !_behaviour.isActiveAndEnabled) continue;
                _call(_handler);
                _isHandled = true;
            }
            return _isHandled;
        }

        static GameObject ExecuteHierarchy_Func<T>(GameObject _root, Action<T> _call) where T : class
        {
            foreach (GameObject _go in GetChain_Func(_root))
            {
                if (Execute_Func(_go, _call)) return _go;
            }
            return null;
        }

        static GameObject GetEventHandler_Func<T>(GameObject _root) where T : class
        {
            foreach (GameObject _go in GetChain_Func(_root))
            {
                foreach (Component _comp in _go.GetComponents<Component>())
                {
                    if (!(_comp is T)) continue;
                    if (_comp is Behaviour _behaviour && !_behaviour.isActiveAndEnabled) continue;
                    return _go;
                }
            }
            return null;
        }
    }
}
