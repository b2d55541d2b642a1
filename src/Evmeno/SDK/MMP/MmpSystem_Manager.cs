/*
 * Base for MMP event managers: subclasses send events in OnEventOverride_Func and report setup
 * through OnInitializeDone_Func, whose success flag gates OnEvent_Func. Init_Func at layer 0
 * publishes the manager as Instance unless isActive is off.
 */
using Evmeno.FrameWork;
using UnityEngine;

namespace Evmeno.SDK.MMP
{
    public abstract class MmpSystem_Manager : Manager_C
    {
        public const string LogStr = "Evmeno MMP) ";

        #region Static
        /// <summary>
        /// Set only by Init_Func at layer 0, so it is not set while isActive is false.
        /// </summary>
        public static MmpSystem_Manager Instance;
        #endregion


        #region Member
        [SerializeField]
        private bool isActive = true;
        protected bool isInitialize = false;
        #endregion

        protected abstract void OnEventOverride_Func(string _eventName, params ParamData[] _paramDataArr);


        public bool IsInitialize => isInitialize;


        public override void Init_Func(int _layer)
        {
            // Returns before the layer switch, so Instance is not assigned.
            if(isActive == false)
            {
                Debug.Log(LogStr + "Manager is not active.");
                return;
            }


            switch(_layer)
            {
                case 0:
                    Instance = this;
                    break;
            }
        }


        //Member Function
        /// <summary>
        /// MMP 이벤트 보내기 함수
        /// </summary>
        /// <param name="_eventName"> 보낼 이벤트 이름 </param>
        /// <param name="_paramDataArr"> 보낼 이벤트에 포함되어 있을 파라미터 배열 </param>
        public void OnEvent_Func(string _eventName, params ParamData[] _paramDataArr)
        {
            //초기화가 안되었다면 이벤트 호출 x
            if(isInitialize == false)
            {
                // Events sent before a successful OnInitializeDone_Func are dropped without any
                // log.
                return;
            }

            OnEventOverride_Func(_eventName, _paramDataArr);

            // Logged only after the override returns.
            OnEventDone_Func(_eventName);
        }


        protected void OnInitializeDone_Func(bool _isSuccess, string _msg  = null)
        {
            // A failed init leaves isInitialize false, so later events stay dropped.
            isInitialize = _isSuccess;

            string result = LogStr + "Init Result : " + _isSuccess;

            // Appends the message only when it is not blank, giving e.g. "Evmeno MMP) Init Result
            // : False / (Msg) " followed by the message.
            if(false == Evmeno_Library.IsNullOrWhiteSpace_Func(_msg))
            {
                result = StringBuilder_C.Append_Func(result, " / (Msg) ", _msg);
            }

            Debug.Log(result);
        }


        protected void OnEventDone_Func(string _eventName)
        {
            Debug.Log(LogStr + "OnEvent) " + _eventName);
        }
    }
}
