using System;
using System.Collections.Generic;
using Evmeno.FrameWork;

namespace Evmeno.Loading
{
    /// <summary>
    /// Puts loading screens up and takes them down. IsActivate is true while any loading screen is up.
    /// </summary>
    public abstract class LoadingSystem_Manager : Manager_C
    {
        private List<UI_Loading_Script> onLoadingList;

        public bool IsActivate => onLoadingList.Count > 0;

        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                onLoadingList = new List<UI_Loading_Script>();
            }
        }

        /// <summary>
        /// _doneDel runs once the loading screen is fully shown; for a transition preset, once the
        /// preset's own steps are done.
        /// </summary>
        public void OnLoading_Func(UI_Loading_Script _uiLoadingClass, Action _doneDel)
        {
            if (onLoadingList.Contains(_uiLoadingClass) == false)
                onLoadingList.Add(_uiLoadingClass);

            _uiLoadingClass.Activate_Func(_doneDel);
        }

        /// <summary>
        /// _doneDel runs once the loading screen is hidden.
        /// </summary>
        public void OffLoading_Func(UI_Loading_Script _uiLoadingClass, Action _doneDel)
        {
            onLoadingList.Remove(_uiLoadingClass);

            _uiLoadingClass.Deactivate_Func(_doneDel);
        }
    }
}
