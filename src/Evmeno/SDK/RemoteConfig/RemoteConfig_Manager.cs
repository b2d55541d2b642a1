/*
 * Base for remote config managers, exposing the instance initialized at layer zero as a static
 * singleton.
 */
using UnityEngine;
using Evmeno.FrameWork;

namespace Evmeno.SDK.RemoteConfig
{
    public abstract class RemoteConfig_Manager : Manager_C
    {
        #region Field

        public const string LogStr = "Evmeno RemoteConfig) ";

        #endregion

        #region Property

        public static RemoteConfig_Manager Instance { get; private set; }

        #endregion

        #region Function

        public override void Init_Func(int _layer)
        {
            // Other layers leave Instance unchanged, and a later layer-zero call replaces it.
            if (_layer == 0)
                Instance = this;
        }

        #endregion
    }
}
