/*
 * Base for attribution managers. Init_Func sets the static Instance only when the manager is
 * active and called with layer 0. Subclasses report setup through OnInitializeDone_Func, and until
 * it reports success OnEvent_Func drops every event. Events that pass go to the subclass's
 * OnEventOverride_Func and are then logged.
 */
using UnityEngine;
using Evmeno.FrameWork;

namespace Evmeno.SDK.Attribution
    {
    public abstract class AttributionSystem_Manager : Manager_C
        {
        public const string LogStr = "Evmeno Attribution) ";
        public static AttributionSystem_Manager Instance;

        protected bool isInitialize;
        [SerializeField] private bool isActive = true;

        public bool IsInitialize => isInitialize;

        #region Override

        public override void Init_Func(int _layer)
            {
            if (!isActive)
                {
                Debug.Log($"{LogStr}Manager is not active.");
                return;
                }
            // Other layers leave Instance unchanged, and nothing here sets isInitialize, so events
            // stay blocked until OnInitializeDone_Func reports success.
            if (_layer == 0)
                Instance = this;
            }

        public void OnEvent_Func(string _eventName, params ParamData[] _paramDataArr)
            {
            if (!isInitialize)
                return;
            OnEventOverride_Func(_eventName, _paramDataArr);
            OnEventDone_Func(_eventName);
            }

        protected abstract void OnEventOverride_Func(string _eventName, params ParamData[] _paramDataArr);

        #endregion

        #region Core

        protected void OnInitializeDone_Func(bool _isSuccess, string _msg = null)
            {
            // A false result also clears an earlier success, so later events are dropped again.
            isInitialize = _isSuccess;
            string logStr = $"{LogStr}Init Result : {_isSuccess}";
            if (!Evmeno_Library.IsNullOrWhiteSpace_Func(_msg))
                logStr = $"{logStr} / (Msg) {_msg}";
            Debug.Log(logStr);
            }

        protected void OnEventDone_Func(string _eventName)
            {
            Debug.Log($"{LogStr}OnEvent) {_eventName}");
            }

        #endregion
        }
    }
