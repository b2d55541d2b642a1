using System;

namespace Evmeno
{
    public static class DateTime_C
    {
        public static double GetTotalSec_Func(TimeSpan _timeSpan) => _timeSpan.TotalSeconds;

        /// <summary>
        /// True once the target lies on a later calendar day than the base time.
        /// </summary>
        public static bool IsTargetDayPassed_Func(DateTime _baseTime, DateTime _targetTime) => _baseTime.Date < _targetTime.Date;

        /// <summary>
        /// The time _days later; with _isMidnight, the midnight that starts that day.
        /// </summary>
        public static DateTime GetAfterDay_Func(DateTime _time, int _days, bool _isMidnight) => _isMidnight ? _time.Date.AddDays(_days) : _time.AddDays(_days);

        /// <summary>
        /// Adds the seconds, stopping at DateTime's ends instead of throwing, so a slightly
        /// negative remainder added to DateTime.MinValue gives MinValue.
        /// </summary>
        public static DateTime AddSecond_Func(DateTime _time, double _sec)
        {
            double ticks = _time.Ticks + _sec * TimeSpan.TicksPerSecond;
            if (ticks <= 0) return DateTime.MinValue;
            if (DateTime.MaxValue.Ticks <= ticks) return DateTime.MaxValue;
            return new DateTime((long)ticks);
        }
    }
}
