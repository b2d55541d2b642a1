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

        public virtual DateTime Now => DateTime.Now;

        /// <summary>
        /// Time since the game started, by the real-time clock of the frame loop, not the date clock
        /// (a subclass's Now is ready only after its Init_Func has run).
        /// </summary>
        public TimeSpan GetPlayTime => TimeSpan.FromSeconds(Time.realtimeSinceStartup);

        /// <summary>
        /// Publishes the given manager as Instance.
        /// </summary>
        public virtual void Init_Func(TimeSystem_Manager _timeSystemManager)
        {
            Instance = _timeSystemManager;
        }
    }
}
