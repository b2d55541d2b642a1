using System;
using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// Save model of the user: the common settings here, the project's data in the subclass.
    /// </summary>
    [Serializable]
    public class UserData_C
    {
        /// <summary>
        /// Unknown until the first start picks the default language.
        /// </summary>
        public SystemLanguage langType;
        public bool isFullScreen;
        public bool isBgmOn;
        public bool isSfxOn;
        public float bgmVolumeMultiple;
        public float sfxVolumeMultiple;

        public UserData_C()
        {
            langType = SystemLanguage.Unknown;
            isFullScreen = true;
            isBgmOn = true;
            isSfxOn = true;
            bgmVolumeMultiple = 1f;
            sfxVolumeMultiple = 1f;
        }
    }
}
