/*
 * Supplies the current time from UnbiasedTime, retrying initialization when it has failed and
 * falling back to the device clock.
 */
using UnityEngine;
using System;
using UnbiasedTimeManager;

namespace Evmeno.TimeSystem
{
    public class UnbiasedTime_Manager : TimeSystem_Manager
    {
        public override DateTime Now
        {
            get
            {
                if (UnbiasedTime.Instance.IsFailed)
                    UnbiasedTime.Instance.Initialize();

                DateTime dateTimeNow = UnbiasedTime.Instance.dateTime;
                // Any year but 1900 gets the local UTC offset added, and a 1900 year is replaced
                // by DateTime.Now.
                if (dateTimeNow.Year != 1900)
                    dateTimeNow += DateTimeOffset.Now.Offset;
                else
                    dateTimeNow = DateTime.Now;
                
                return dateTimeNow;
            }
        }

        public override void Init_Func(TimeSystem_Manager _timeSystemManager)
        {
            base.Init_Func(_timeSystemManager);

            UnbiasedTime.Init();
            // Keeps the UnbiasedTime object alive across scene loads.
            DontDestroyOnLoad(UnbiasedTime.Instance.gameObject);
        }
    }

}
