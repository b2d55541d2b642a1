/*
 * Switches between scenes through a pluggable transition handler. TransitionToScene_Func ignores
 * requests made during a transition or for the current scene. It then has the handler run two
 * callbacks in order. The start callback deactivates the old scene manager and activates the new
 * one. The complete callback calls ActivateDone on the new scene, records it as current and clears
 * isTransitioning. The three handlers differ only in what happens around those callbacks, and
 * SceneType and TransitionType wrap an int with implicit conversions both ways.
 */
using System.Collections.Generic;
using Evmeno.FrameWork;
using Evmeno.Loading;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Evmeno.SceneTransition
{
    [System.Serializable]
    public class SimpleTransitionHandler : ITransitionHandler
    {
        /// <summary>
        /// No visuals: start and complete run at once, in that order.
        /// </summary>
        public void OnTransition_Func(TransitionType _transitionType, System.Action _onTransitionStart, System.Action _onTransitionComplete)
        {
            _onTransitionStart?.Invoke();
            _onTransitionComplete?.Invoke();
        }
    }

    [System.Serializable]
    public class LoadingTransitionHandler : ITransitionHandler
    {
        [SerializeField] private Dictionary<TransitionType, UI_Loading_Transition_Script> transitionLoadingDic;

        public void OnTransition_Func(TransitionType _transitionType, System.Action _onTransitionStart, System.Action _onTransitionComplete)
        {
            UI_Loading_Transition_Script _uiLoadingClass;
            // When a loading screen is mapped for the type, start runs once it is shown and
            // complete runs once it is hidden again. Unmapped types run both callbacks at once.
            if (transitionLoadingDic.TryGetValue(_transitionType, out _uiLoadingClass))
            {
                LoadingSystem_Manager.Instance.OnLoading_Func(_uiLoadingClass, () =>
                {
                    _onTransitionStart?.Invoke();
                    LoadingSystem_Manager.Instance.OffLoading_Func(_uiLoadingClass, () =>
                    {
                        _onTransitionComplete?.Invoke();
                    });
                });
            }
            else
            {
                _onTransitionStart?.Invoke();
                _onTransitionComplete?.Invoke();
            }
        }
    }

    [System.Serializable]
    public class IdleWaitTransitionHandler : ITransitionHandler
    {
        [SerializeField] private Dictionary<TransitionType, UI_Loading_Transition_Script> transitionLoadingDic =
            new Dictionary<TransitionType, UI_Loading_Transition_Script>();

        /// <summary>
        /// Complete callback held until OutTransition_Func finishes the transition.
        /// </summary>
        private System.Action currentTransitionCompleteDel;
        /// <summary>
        /// True once the loading screen is up and the start callback has run. OutTransition_Func
        /// does nothing until then.
        /// </summary>
        private bool isWaitingForIdleComplete = false;
        /// <summary>
        /// Loading screen to hide in OutTransition_Func.
        /// </summary>
        private UI_Loading_Transition_Script currentUiLoadingClass;

        public bool IsWaitingForIdleComplete => isWaitingForIdleComplete;

        public void OnTransition_Func(TransitionType _transitionType, System.Action _onTransitionStart, System.Action _onTransitionComplete)
        {
            UI_Loading_Transition_Script _uiLoadingClass;
            if (transitionLoadingDic.TryGetValue(_transitionType, out _uiLoadingClass))
            {
                // Stored before loading begins so OutTransition_Func can complete the transition
                // later.
                currentTransitionCompleteDel = _onTransitionComplete;
                isWaitingForIdleComplete = false;

                // Unlike LoadingTransitionHandler, the screen stays up after start runs until
                // OutTransition_Func is called.
                LoadingSystem_Manager.Instance.OnLoading_Func(_uiLoadingClass, () =>
                {
                    isWaitingForIdleComplete = true;
                    currentUiLoadingClass = _uiLoadingClass;
                    _onTransitionStart?.Invoke();
                });
            }
            else
            {
                _onTransitionStart?.Invoke();
                _onTransitionComplete?.Invoke();
            }
        }

        public void OutTransition_Func()
        {
            if (isWaitingForIdleComplete == false)
            {
                return;
            }

            // When the loading system is already inactive, the stored complete callback runs at
            // once without hiding anything.
            if (LoadingSystem_Manager.Instance.IsActivate == false)
            {
                System.Action _callback = currentTransitionCompleteDel;

                currentTransitionCompleteDel = null;

                _callback();

                return;
            }

            // Otherwise the screen is hidden first, the stored state is cleared, and then the
            // transition completes.
            LoadingSystem_Manager.Instance.OffLoading_Func(currentUiLoadingClass, () =>
            {
                isWaitingForIdleComplete = false;
                System.Action _callback = currentTransitionCompleteDel;

                currentTransitionCompleteDel = null;
                currentUiLoadingClass = null;

                _callback?.Invoke();
            });
        }
    }

    public abstract class SceneTransitionSystem_Manager : Manager_C
    {
        /// <summary>
        /// Set during layer-0 init, so it is null before that.
        /// </summary>
        public static SceneTransitionSystem_Manager Instance;

        /// <summary>
        /// Scene managers looked up by scene type for exit, activate and done calls.
        /// </summary>
        [SerializeField, TabGroup("Scene Manager")] private Dictionary<SceneType, ISceneManager> sceneManagerDic = new Dictionary<SceneType, ISceneManager> ();

        [SerializeField, TabGroup("Transition Handler")]
        private ITransitionHandler transitionHandler;

        /// <summary>
        /// During a transition this still names the old scene; it changes only when the transition
        /// completes.
        /// </summary>
        protected SceneType currentSceneType = SceneType.None;

        /// <summary>
        /// Blocks new transitions until the handler calls the complete callback.
        /// </summary>
        private bool isTransitioning = false;

        public abstract SceneType GetBeginSceneType { get; }
        public SceneType GetCurrentSceneType => currentSceneType;
        public bool IsTransitioning => isTransitioning;
        /// <summary>
        /// Subclasses may return false to keep the current BGM playing across transitions.
        /// </summary>
        public virtual bool IsBgmOffWhenTransition => true;

        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                Instance = this;

                Deactivate_Func(_isInit: true);
            }
        }

        public virtual void Activate_Func()
        {
            currentSceneType = SceneType.None;

            // The first call bypasses the handler and the guards so the begin scene starts
            // directly.
            TransitionToScene_Func(GetBeginSceneType, _isFirstCall: true);
        }

        public void TransitionToScene_Func(SceneType _enterSceneType, TransitionType _transitionType = default, bool _isFirstCall = false)
        {
            if (_isFirstCall)
            {
                // The first entry sets the current scene immediately and passes None to
                // ActivateDone as the previous scene.
                currentSceneType = _enterSceneType;

                ISceneManager _iSceneManager = sceneManagerDic.GetValue_Func(_enterSceneType);

                _iSceneManager.Activate_Func();
                _iSceneManager.ActivateDone_Func(SceneType.None);//첫번째 인자값은 이전 씬의 의미인데 처음 접속이니 None을 주었다.

                return;
            }

            if (isTransitioning)
            {
                return;
            }

            //동일한 씬을 호출하면 그냥 나가십시오
            if (currentSceneType == _enterSceneType)
            {
                return;
            }

            // An omitted TransitionType is default with ID 0, which converts to int 0, so it is
            // replaced by Default.
            if (_transitionType == 0)
            {
                _transitionType = TransitionType.Default;
            }

            isTransitioning = true;
            // The exit scene is captured before the handler runs, because both callbacks need it
            // and the current scene changes only at completion.
            SceneType _exitSceneType = currentSceneType;

            if (IsBgmOffWhenTransition)
            {
                SoundSystem_Manager.Instance.OffCurrentBgm_Func();
            }

            transitionHandler.OnTransition_Func(
                _transitionType: _transitionType,
                _onTransitionStart: () =>
                {
                    OnExitScene_Func(_exitSceneType, _enterSceneType);
                    OnEnterSceneStart_Func(_enterSceneType);
                },
                _onTransitionComplete: () =>
                {
                    OnEnterSceneDone_Func(_exitSceneType, _enterSceneType);
                    // Set after ActivateDone so the same-scene check compares against the old
                    // scene for the whole transition.
                    currentSceneType = _enterSceneType;

                    isTransitioning = false;
                });
        }

        protected virtual void OnExitScene_Func(SceneType _exitSceneType, SceneType _enterSceneType)
        {
            ISceneManager _iExitSceneManager = sceneManagerDic.GetValue_Func(_exitSceneType);

            _iExitSceneManager.Deactivate_Func(_enterSceneType); 
        }

        protected virtual void OnEnterSceneStart_Func(SceneType _enterSceneType)
        {
            ISceneManager _iEnterSceneManager = sceneManagerDic.GetValue_Func(_enterSceneType);

            _iEnterSceneManager.Activate_Func();
        }

        protected virtual void OnEnterSceneDone_Func(SceneType _exitSceneType, SceneType _enterSceneType)
        {
            ISceneManager _iEnterSceneManager = sceneManagerDic.GetValue_Func(_enterSceneType);

            _iEnterSceneManager.ActivateDone_Func(_exitSceneType);
        }

        public void OutTransition_Func()
        {
            // Only IdleWaitTransitionHandler waits for an explicit end. With any other handler
            // this call does nothing.
            IdleWaitTransitionHandler _idleWaitTransitionHandler = transitionHandler as IdleWaitTransitionHandler;

            if (_idleWaitTransitionHandler != null)
            {
                _idleWaitTransitionHandler.OutTransition_Func();
            }
        }

        public void Deactivate_Func(bool _isInit = false)
        {
            isTransitioning = false;
        }
    }

    /// <summary>
    /// Int-backed scene id. The implicit conversions let the int constants be passed directly, as
    /// in TransitionToScene_Func(SceneType.Ingame).
    /// </summary>
    public struct SceneType
    {
        public const int None = 0;

        public const int Lobby        = 2000000000;
        public const int Ingame       = Lobby + 10;


        [SerializeField] public int ID;

        public static implicit operator int(SceneType value)
        {
            return value.ID;
        }

        public static implicit operator SceneType(int value)
        {
            return new SceneType() { ID = value };
        }
    }

    /// <summary>
    /// Int-backed transition id. ID 0 (None) is treated by TransitionToScene_Func as a request for
    /// Default.
    /// </summary>
    public struct TransitionType
    {
        public const int None = 0;

        public const int Default = 2000000000;


        [SerializeField] public int ID;

        public static implicit operator int(TransitionType value)
        {
            return value.ID;
        }

        public static implicit operator TransitionType(int value)
        {
            return new TransitionType() { ID = value };
        }
    }
}
