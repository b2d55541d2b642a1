/*
 * Counts remaining seconds down on a coroutine held in corData, subtracting Time.deltaTime each
 * frame unless paused. Subscribers in notifyObs get the remaining time as a DateTime offset from
 * DateTime's default value. They get it on manual changes, and on timer frames while anyone is
 * subscribed. When the count reaches zero, either by frames or through MinusSec_Func, the done
 * callback runs and Deactivate_Func drops every subscriber, so subscriptions last one run.
 */
using Evmeno.Observer;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Evmeno.TimeWatch
{
    public class TimeWatch
    {
        #region Components
        float remainTime;

        bool isPause;

        Observer_Action<DateTime> notifyObs;

        CoroutineData corData;

        Action timeDoneDel;

        #endregion


        #region Properties

        public float GetRemainSec => remainTime;

        public DateTime GetRemainTime
        {
            get
            {
                // Example: remainTime 3.75 gives 3 whole seconds and then (3.75 - 3) * 1000 = 750
                // ms, so the result is 00:00:03.750 of day one. A zero or negative remainTime
                // leaves the default value.
                DateTime _finishedAt = new DateTime();
                int _remainSec = (int)remainTime;
                if (0 < _remainSec)
                    _finishedAt = _finishedAt.AddSeconds(_remainSec);
                int _remainMilsec = (int)((remainTime - _remainSec) * 1000);
                if (0 < _remainMilsec)
                    _finishedAt = _finishedAt.AddMilliseconds(_remainMilsec);
                return _finishedAt;
            }
        }

        public bool IsActivate => corData.IsActivate;

        public bool IsPause => isPause;
        #endregion


        public TimeWatch()
        {
            notifyObs = new Observer_Action<DateTime>();
            // Passing true resets the state without calling UnsubscribeAll_Func.
            Deactivate_Func(true);
        }

        /// <summary>
        /// 타임워치 실행 함수
        /// </summary>
        public void Activate_Func(int _addSec, Action _timeDoneDel, Action<DateTime> _del = null)
        {
            isPause = false;

            // Adds to whatever already remains. It also notifies before _del is subscribed, so
            // _del first hears from a later update.
            AddSec_Func(_addSec);

            timeDoneDel = _timeDoneDel;

            if (_del != null)
                Subscribe_Func(_del);

            // If remainTime is not above zero at this point, the loop is skipped and the done
            // callback fires straight away.
            corData.StartCoroutine_Func(OnTimer_Cor(), CoroutineStartType.StopAndStart);
        }

        public void AddSec_Func(int _addSec)
        {
            remainTime += _addSec;
            OnNotify_Func();
        }

        public void MinusSec_Func(int _addSec)
        {
            remainTime -= _addSec;
            OnNotify_Func();

            //도달하였는지.
            if(remainTime <= 0)
            {
                timeDoneDel?.Invoke();
                Deactivate_Func();
            }
                
        }

        IEnumerator OnTimer_Cor()
        {
            while (0 < remainTime)
            {
                // Yielding first puts the first decrement one frame after the start. While paused,
                // the loop keeps running without subtracting time.
                yield return null;

                if (IsPause)
                    continue;

                remainTime -= Time.deltaTime;
                if (notifyObs.IsAnySubscriber)
                    OnNotify_Func();
            }
            timeDoneDel();
            Deactivate_Func();
        }

        void OnNotify_Func()
        {
            DateTime _finishedAt = new DateTime();
            _finishedAt = DateTime_C.AddSecond_Func(_finishedAt, remainTime);
            notifyObs.Notify_Func(_finishedAt);
        }

        /// <summary>
        /// 타이머 일시정지 처리.
        /// </summary>
        public void OnPause_Func(bool _isOn)
        {
            isPause = _isOn;
        }

        /// <summary>
        /// 남은시간 전달받도록 함수 추가.
        /// </summary>
        public void Subscribe_Func(Action<DateTime> _del)
        {
            notifyObs.Subscribe_Func(_del);
        }

        /// <summary>
        /// 남은시간 전달받는 함수 제거.
        /// </summary>
        public void Unsubscribe_Func(Action<DateTime> _del)
        {
            notifyObs.Unsubscribe_Func(_del);
        }

        public void Deactivate_Func(bool _isInit = false)
        {
            // Only a non-init call clears subscribers, so they survive construction but not the
            // end of a run.
            if (false == _isInit)
                notifyObs.UnsubscribeAll_Func();

            remainTime = 0;
            timeDoneDel = null;
            corData.StopCoroutine_Func();
            isPause = false;
        }
    }
}
