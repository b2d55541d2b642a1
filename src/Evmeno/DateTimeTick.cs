/*
 * Wraps a single tick count so that one serializable value can stand for either a point in time or
 * a duration, and answers timing questions about it against the shared clock
 * TimeSystem_Manager.Instance.Now. Every property and method reads or rebuilds the stored tick
 * field, and a tick of zero means "not set". Expiry, remaining time and elapsed fraction are all
 * measured against that shared clock. Operators and implicit conversions let it mix freely with
 * DateTime, TimeSpan and long in arithmetic and comparisons.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
namespace Evmeno
{
    [System.Serializable]
    public struct DateTimeTick
    {
        /// <summary>
        /// This is the only stored state; the getters carry JsonIgnore, so JSON holds just this
        /// number. Zero is treated as empty by IsEmpty and by the empty-aware getters.
        /// </summary>
        [SerializeField] public long tick;

        [JsonIgnore] public DateTime GetTime => new DateTime(tick);
        /// <summary>
        /// The remaining duration is returned packed into a DateTime built from the tick
        /// difference. An empty value (tick 0) is in the past, so it yields default(DateTime).
        /// </summary>
        [JsonIgnore] public DateTime GetRemainTime => tick < TimeSystem_Manager.Instance.Now.Ticks ? default(DateTime) : new DateTime(tick - TimeSystem_Manager.Instance.Now.Ticks);
        [JsonIgnore] public TimeSpan GetPassTime => IsEmpty ? TimeSpan.Zero : (tick <= TimeSystem_Manager.Instance.Now.Ticks ? new TimeSpan(TimeSystem_Manager.Instance.Now.Ticks - tick) : TimeSpan.Zero);
        /// <summary>
        /// The comparison is strict, so at the exact current tick a value is neither expired nor
        /// remaining.
        /// </summary>
        [JsonIgnore] public bool IsExpired => IsEmpty == false && tick < TimeSystem_Manager.Instance.Now.Ticks;
        [JsonIgnore] public bool IsRemain => IsEmpty == false && TimeSystem_Manager.Instance.Now.Ticks < tick;
        [JsonIgnore] public string GetTimeStr => GetTime.ToString();
        [JsonIgnore] public bool IsEmpty => tick == 0;

        #region Func
        public DateTimeTick(DateTime _dateTime) { tick = _dateTime.Ticks; }
        public DateTimeTick(TimeSpan _timeSpan) { tick = _timeSpan.Ticks; }
        public DateTimeTick(long _tick) { tick = _tick; }

        public void SetNow_Func()
        {
            tick = TimeSystem_Manager.Instance.Now.Ticks;
        }

        /// <summary>
        /// The double is truncated before scaling, so 1.9 seconds adds only 1 second.
        /// </summary>
        public DateTimeTick AddSecond_Func(double _sec) => AddSecond_Func((long)_sec);
        /// <summary>
        /// There are 10,000,000 ticks of 100 ns per second. For example, 3 seconds adds 30,000,000
        /// ticks.
        /// </summary>
        public DateTimeTick AddSecond_Func(long _sec) => new DateTimeTick(tick + (_sec * 10000000L));

        /// <summary>
        /// 自身の時刻から指定した秒数経過しているか。
        /// </summary>
        public bool IsExpireAfter_Func(int _addSec)
        { return AddSecond_Func(_addSec).tick < TimeSystem_Manager.Instance.Now.Ticks; }

        /// <summary>
        /// 二つの時刻の間に設定の時刻は何％進んでいるか。
        /// ※取得されるのが0～1の間の数値。
        /// ※例：自身をスタート時刻、_endTime時刻を終了時刻とした場合、_nowTimeに巻いた時刻はスタートから何％進んでいるか。
        /// </summary>
        public float GetPassPer_Func(DateTimeTick _endTime, DateTimeTick _nowTime = default, bool _isClamp = true)
        {
            // Returning here when end is not after start keeps the later division from having a
            // zero or negative total.
            if (_endTime.tick <= tick) { return 1; }

            // A default argument has tick 0, so an empty value here means "use the current time".
            // A genuine tick-0 moment can't be passed in.
            if (_nowTime.IsEmpty) { _nowTime = TimeSystem_Manager.Instance.Now; }

            // Without clamping, results can fall outside 0 to 1. With start 100, end 200 and now
            // 250, the result is 1.5.
            if (_nowTime.tick < tick)
            {
                if (_isClamp) { return 0; }
            }
            if (_endTime.tick < _nowTime.tick)
            {
                if (_isClamp) { return 1; }
            }

            // This is elapsed ticks over total ticks. With start 100, end 200 and now 150, it
            // gives 50 / 100 = 0.5.
            var _sub = _nowTime.tick - tick;
            var _total = _endTime.tick - tick;
            return (float)(_sub) / (float)(_total);
        }

        /// <summary>
        /// 二つの時刻の間に設定の時刻は何％残っているか。
        /// ※取得されるのが0～1の間の数値。
        /// ※例：自身をスタート時刻、_endTime時刻を終了時刻とした場合、_nowTimeに巻いた時刻はスタートから終了までに残っている時刻は何％進んでいるか。
        /// </summary>
        public float GetRemainPer_Func(DateTimeTick _endTime, DateTimeTick _nowTime = default)
        { return 1 - GetPassPer_Func(_endTime, _nowTime); }

        /// <summary>
        /// The struct is converted to DateTime, and the check is delegated to DateTime_C.
        /// </summary>
        public bool IsTargetDayPassed_Func(DateTime _targetTime)
        { return DateTime_C.IsTargetDayPassed_Func((DateTime)this, _targetTime); }

        /// <summary>
        /// The passed check uses &lt;=, so reaching the computed day exactly counts as passed. A
        /// default _targetTime falls back to the current time.
        /// </summary>
        public bool IsDayPassed_Func(int _days, bool _isMidnight = false, DateTime _targetTime = default(DateTime))
        {
            DateTime _calcTime = DateTime_C.GetAfterDay_Func(GetTime, _days, _isMidnight);
            if (_targetTime == default(DateTime)) { _targetTime = TimeSystem_Manager.Instance.Now; }
            return _calcTime <= _targetTime;
        }

        public override string ToString() { return GetTimeStr; }
        #endregion

        #region Operator
        /// <summary>
        /// Arithmetic works on raw ticks. Adding a value built from a TimeSpan shifts a time, and
        /// subtracting two times gives a duration held in the same struct.
        /// </summary>
        public static DateTimeTick operator +(DateTimeTick _left, DateTimeTick _right)
        { return (DateTimeTick)(_left.tick + _right.tick); }

        public static DateTimeTick operator -(DateTimeTick _left, DateTimeTick _right)
        { return (DateTimeTick)(_left.tick - _right.tick); }
        public static DateTimeTick operator -(DateTime _left, DateTimeTick _right)
        { return (DateTimeTick)(_left.Ticks - _right.tick); }
        public static DateTimeTick operator -(DateTimeTick _left, DateTime _right)
        { return (DateTimeTick)(_left.tick - _right.Ticks); }

        /// <summary>
        /// Comparisons use raw ticks only, so DateTime.Kind plays no part.
        /// </summary>
        public static bool operator <(DateTimeTick _left, DateTimeTick _right) { return _left.tick < _right.tick; }
        public static bool operator >(DateTimeTick _left, DateTimeTick _right) { return _left.tick > _right.tick; }
        public static bool operator <=(DateTimeTick _left, DateTimeTick _right) { return _left.tick <= _right.tick; }
        public static bool operator >=(DateTimeTick _left, DateTimeTick _right) { return _left.tick >= _right.tick; }
        public static bool operator <(DateTimeTick _left, DateTime _right) { return _left.tick < _right.Ticks; }
        public static bool operator >(DateTimeTick _left, DateTime _right) { return _left.tick > _right.Ticks; }
        public static bool operator <=(DateTimeTick _left, DateTime _right) { return _left.tick <= _right.Ticks; }
        public static bool operator >=(DateTimeTick _left, DateTime _right) { return _left.tick >= _right.Ticks; }
        public static bool operator <(DateTime _left, DateTimeTick _right) { return _left.Ticks < _right.tick; }
        public static bool operator >(DateTime _left, DateTimeTick _right) { return _left.Ticks > _right.tick; }
        public static bool operator <=(DateTime _left, DateTimeTick _right) { return _left.Ticks <= _right.tick; }
        public static bool operator >=(DateTime _left, DateTimeTick _right) { return _left.Ticks >= _right.tick; }

        public static implicit operator DateTimeTick(DateTime _dateTime) { return new DateTimeTick(_dateTime); }
        /// <summary>
        /// A TimeSpan and a DateTime share the same tick field, so nothing records which one a
        /// value came from.
        /// </summary>
        public static implicit operator DateTimeTick(TimeSpan _timeSpan) { return new DateTimeTick(_timeSpan); }
        public static implicit operator DateTimeTick(long _tick) { return new DateTimeTick(_tick); }
        public static implicit operator DateTime(DateTimeTick _tick) { return _tick.GetTime; }
        public static implicit operator TimeSpan(DateTimeTick _tick) { return new TimeSpan(_tick.tick); }
        /// <summary>
        /// Parsing goes through Convert.ToDateTime with the current culture and throws
        /// FormatException on text it can't read.
        /// </summary>
        public static explicit operator DateTimeTick(string _dateTimeStr) { return (DateTimeTick)Convert.ToDateTime(_dateTimeStr); }

        #endregion
    }
}
