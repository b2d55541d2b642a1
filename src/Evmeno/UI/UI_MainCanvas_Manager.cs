/*
 * An abstract base for the main canvas manager: it publishes itself as a static instance, sizes
 * the canvas scaler to the screen and controls UI raycasts. Init_Func is called once per layer.
 * Layer 0 must run before any raycast call because it creates the controller list, and layer 2
 * chooses the scaler match. Controllers that block input are tracked in that list, and raycasting
 * returns only after they have released it.
 */
using Evmeno.FrameWork;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Evmeno.UI
{
    public abstract class UI_MainCanvas_Manager : Manager_C
    {
        public static UI_MainCanvas_Manager Instance;

        [SerializeField]
        private GameSystem_Manager.InitializeData[] initializeDataArr;
        [SerializeField]
        protected OrientationType orientationType = OrientationType.Portrait;
        [SerializeField]
        private GameSystem_Manager.IInitializer[] initializerArr = new GameSystem_Manager.IInitializer[0];
        [SerializeField]
        protected Canvas mainCanvas;
        [SerializeField]
        protected CanvasScaler canvasScaler;
        [SerializeField]
        protected GraphicRaycaster graphicRaycaster;
        [SerializeField]
        protected UnityEngine.EventSystems.EventSystem eventSystem;
        [SerializeField]
        protected StandaloneInputModule standaloneInputModule;
        private List<ICanvasRaycastController> iCanvasRaycastControllerList;
        public OrientationType GetOrientationType => orientationType;
        public UnityEngine.EventSystems.EventSystem GetEventSystem => eventSystem;
        public Canvas GetMainCanvas => mainCanvas;

        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;
                iCanvasRaycastControllerList = new List<ICanvasRaycastController>();
                Deactivate_Func(true);
            }
            else if (_layer == 2)
            {
                var screenSize = CameraSystem_Manager.GetScreenSize_Func();
                var screenAspect = screenSize.x / screenSize.y;
                var referenceResolution = GetReferenceResolution_Func();
                var referenceAspect = referenceResolution.x / referenceResolution.y;
                // Screens narrower than the reference match width (0) and all others match height
                // (1). For example, the portrait reference is 1080/2280 ≈ 0.47, so a 1080x1920
                // screen (0.56) matches height. With any other orientation the zero reference
                // gives NaN, the comparison is false and the match falls to 1.
                var match = screenAspect < referenceAspect ? 0 : 1;
                canvasScaler.matchWidthOrHeight = match;
            }

            if (initializeDataArr.IsHave_Func(1)) GameSystem_Manager.Initialize_Func(initializeDataArr, _layer);
        }

        public virtual void Activate_Func() { }

        public virtual void SetRaycastState_Func(bool _isOn)
        {
            graphicRaycaster.enabled = _isOn;
        }

        public virtual void OnRaycast_Func(ICanvasRaycastController _iCanvasRaycastController)
        {
            iCanvasRaycastControllerList.Remove_Func(_iCanvasRaycastController);

            // Raycasting comes back only once the list no longer passes IsHave_Func(1), so several
            // blocking callers must each call OnRaycast_Func.
            if (iCanvasRaycastControllerList.IsHave_Func(1) == false) SetRaycastState_Func(true);
        }

        public virtual void OffRaycast_Func(ICanvasRaycastController _iCanvasRaycastController)
        {
            // The blocking caller is recorded before the raycaster is switched off.
            iCanvasRaycastControllerList.AddNewItem_Func(_iCanvasRaycastController);
            SetRaycastState_Func(false);
        }

        public interface ICanvasRaycastController
        {
            string GetCallerKey { get; }
        }
        
        public virtual Vector2 GetReferenceResolution_Func()
        {
            // The reference size swaps its axes between portrait and landscape; any other
            // orientation returns a zero vector.
            if (orientationType == OrientationType.Portrait) return new Vector2(1080, 2280);
            else if (orientationType == OrientationType.Landscape) return new Vector2(2280, 1080);
            else return default;
        }

        public virtual void Deactivate_Func(bool _isInit = false) { }
    }
}
