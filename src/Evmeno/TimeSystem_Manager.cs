using System;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// The game clock. This base reads the device clock; UnbiasedTime_Manager overrides Now.
    /// </summary>
    public class TimeSystem_Manager : MonoBehaviour
    {
        public static TimeSystem_Manager Instance;

        private DateTime playStartTime;

        public virtual DateTime Now => DateTime.Now;

        /// <summary>
        /// Time since Init_Func by the clock; negative if the clock was set back since.
        /// </summary>
        public TimeSpan GetPlayTime => Now - playStartTime;

        /// <summary>
        /// Publishes the given manager as Instance and starts the play time from now.
        /// </summary>
        public virtual void Init_Func(TimeSystem_Manager _timeSystemManager)
        {
            Instance = _timeSystemManager;
            playStartTime = Now;
        }
    }
}
