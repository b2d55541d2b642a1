/*
 * Extension helpers that put localized text and fonts onto TextMeshProUGUI labels and turn
 * durations into unit-labelled strings. The text helpers look up a key through
 * LocalizeSystem_Manager, optionally format it with arguments, then decide whether to swap the
 * font as well. The duration formatters either split a TimeSpan into days, hours, minutes and
 * seconds, or read a DateTime's components as elapsed counts since DateTime.MinValue. When no
 * language is given, the text helpers and ToString_Sec_Func ask LocalizeSystem_Manager, while the
 * duration formatters ask UserSystem_Manager and fall back to English if it has no instance.
 */
using Evmeno.FrameWork;
using System;
using TMPro;
using UnityEngine;

namespace Evmeno
{
    public static class Extension_C
    {
        /// <summary>
        /// The numeric values are used as positions from 0 to 5, largest to smallest, and the
        /// formatters step through them with integer arithmetic, so the order and Second being 5
        /// must stay as they are.
        /// </summary>
        public enum DateTimeUnit
        {
            Year = 0,
            Month = 1,
            Day = 2,
            Hour = 3,
            Minute = 4,
            Second = 5,
        }

        /// <summary>
        /// Only Display and IncludeInHours change the TimeSpan output; None and Ignore both leave
        /// out whole days without adding them to the hours.
        /// </summary>
        public enum DayDisplayMode
        {
            None = 0,
            Display = 10,
            IncludeInHours = 20,
            Ignore = 30,
        }

        /// <summary>
        /// Significant starts at the largest non-zero unit, while Fixed may move its start earlier
        /// so that the requested number of units is shown.
        /// </summary>
        public enum DisplayMode
        {
            None = 0,
            Significant = 10,
            Fixed = 20,
        }

        /// <summary>
        /// Only Display prints seconds; None and Hide both leave them out.
        /// </summary>
        public enum SecondDisplayMode
        {
            None = 0,
            Display = 10,
            Hide = 20,
        }

        /// <summary> 폰트 변경 </summary>
        public static void SetLanguageFont_Func(this TextMeshProUGUI _tmp, SystemLanguage _langType = SystemLanguage.Unknown)
        {
            // Unknown is treated as "use the current language", so callers can omit the argument.
            if (_langType == SystemLanguage.Unknown) _langType = LocalizeSystem_Manager.Instance.GetCurrentLangType;
            _tmp.font = DataBase_Manager.Instance.GetLocalize_C.GetLanguageFont_Func(_langType);
        }
        /// <summary> 현지화 텍스트 반영 </summary>
        public static void SetLcz_Func(this TextMeshProUGUI _tmp, string _lczKey, bool _isOffWhenEmptyKey, TrueOrFalse _fontChange = TrueOrFalse.None, SystemLanguage _langType = SystemLanguage.Unknown)
        {
            // The label is cleared and the method returns before any lookup, so an empty key never
            // reaches the localizer and the font is left as it was.
            if (_isOffWhenEmptyKey == true && Evmeno_Library.IsNullOrWhiteSpace_Func(_lczKey) == true)
            {
                _tmp.text = null;
                return;
            }

            SetLcz_Func(_tmp, _lczKey, _fontChange, _langType);
        }
        /// <summary> 현지화 텍스트 반영 </summary>
        public static void SetLcz_Func(this TextMeshProUGUI _tmp, string _lczKey, TrueOrFalse _fontChange = TrueOrFalse.None, SystemLanguage _langType = SystemLanguage.Unknown)
        {
            // The language is passed on unchanged, even when it is Unknown.
            _tmp.text = LocalizeSystem_Manager.Instance.GetLcz_Func(_lczKey, _langType, true);
            // True always swaps the font, False never does, and None follows the manager's
            // IsFontChange setting.
            if (_fontChange == TrueOrFalse.True || (_fontChange == TrueOrFalse.None && LocalizeSystem_Manager.Instance.IsFontChange == true))
                SetLanguageFont_Func(_tmp, _langType);
        }
        /// <summary> 현지화 텍스트 반영 - 파라미터 포매팅 </summary>
        public static void SetLcz_Format_Func(this TextMeshProUGUI _tmp, string _lczKey, object _param, TrueOrFalse _fontChange = TrueOrFalse.None, SystemLanguage _langType = SystemLanguage.Unknown)
        {
            string lcz = LocalizeSystem_Manager.Instance.GetLcz_Func(_lczKey, _langType, true);
            // string.Format throws FormatException if the localized text refers to a placeholder
            // index with no matching argument, for example {1} when only one parameter is given.
            _tmp.text = string.Format(lcz, _param);
            if (_fontChange == TrueOrFalse.True || (_fontChange == TrueOrFalse.None && LocalizeSystem_Manager.Instance.IsFontChange == true))
                SetLanguageFont_Func(_tmp, _langType);
        }
        /// <summary> 현지화 텍스트 반영 - 파라미터 포매팅 </summary>
        public static void SetLcz_Format_Func(this TextMeshProUGUI _tmp, string _lczKey, object _param1, object _param2, TrueOrFalse _fontChange = TrueOrFalse.None, SystemLanguage _langType = SystemLanguage.Unknown)
        {
            string lcz = LocalizeSystem_Manager.Instance.GetLcz_Func(_lczKey, _langType, true);
            _tmp.text = string.Format(lcz, _param1, _param2);
            if (_fontChange == TrueOrFalse.True || (_fontChange == TrueOrFalse.None && LocalizeSystem_Manager.Instance.IsFontChange == true))
                SetLanguageFont_Func(_tmp, _langType);
        }
        /// <summary> 현지화 텍스트 반영 - 파라미터 포매팅 </summary>
        public static void SetLcz_Format_Func(this TextMeshProUGUI _tmp, string _lczKey, object _param1, object _param2, object _param3, TrueOrFalse _fontChange = TrueOrFalse.None, SystemLanguage _langType = SystemLanguage.Unknown)
        {
            string lcz = LocalizeSystem_Manager.Instance.GetLcz_Func(_lczKey, _langType, true);
            _tmp.text = string.Format(lcz, _param1, _param2, _param3);
            if (_fontChange == TrueOrFalse.True || (_fontChange == TrueOrFalse.None && LocalizeSystem_Manager.Instance.IsFontChange == true))
                SetLanguageFont_Func(_tmp, _langType);
        }
        /// <summary>
        /// The DateTime's ticks are read as a duration since DateTime.MinValue, so new DateTime(1,
        /// 1, 2, 3, 0, 0) becomes 1 day 3 hours.
        /// </summary>
        public static string ToStringWithLcz_Func(this DateTime _dateTime, DayDisplayMode _dayDisplayMode = DayDisplayMode.Display, SecondDisplayMode _secondDisplayMode = SecondDisplayMode.Display, string _dayStr = null, string _hourStr = null, string _minStr = null, string _secStr = null, SystemLanguage _langType = SystemLanguage.Unknown)
            => ToStringWithLcz_Func(new TimeSpan(_dateTime.Ticks), _dayDisplayMode, _secondDisplayMode, _dayStr, _hourStr, _minStr, _secStr, _langType);
        public static string ToStringWithLcz_Func(this TimeSpan _timeSpan, DayDisplayMode _dayDisplayMode = DayDisplayMode.Display, SecondDisplayMode _secondDisplayMode = SecondDisplayMode.Display, string _dayStr = null, string _hourStr = null, string _minStr = null, string _secStr = null, SystemLanguage _langType = SystemLanguage.Unknown)
        {
            // A negative span is clamped to zero, so output never shows negative parts.
            if (_timeSpan.Ticks < 0) _timeSpan = TimeSpan.Zero;

            // The cast assumes GetCurrentLangType_Func returns a value that maps onto
            // SystemLanguage.
            if (_langType == SystemLanguage.Unknown) _langType = UserSystem_Manager.Instance is null ? SystemLanguage.English : (SystemLanguage)UserSystem_Manager.Instance.GetCommon.GetCurrentLangType_Func();

            // Null and empty strings both count as "not given" and get the Korean or single-letter
            // default.
            _dayStr = string.IsNullOrEmpty(_dayStr) ? (_langType == SystemLanguage.Korean ? "일" : "D") : _dayStr;
            _hourStr = string.IsNullOrEmpty(_hourStr) ? (_langType == SystemLanguage.Korean ? "시" : "H") : _hourStr;
            _minStr = string.IsNullOrEmpty(_minStr) ? (_langType == SystemLanguage.Korean ? "분" : "M") : _minStr;
            _secStr = string.IsNullOrEmpty(_secStr) ? (_langType == SystemLanguage.Korean ? "초" : "S") : _secStr;

            int totalDays = (int)_timeSpan.TotalDays;
            // For 1 day 3 h 5 m 9 s, IncludeInHours truncates TotalHours to 27 and prints "27H 05M
            // 09S". Display prints "1D 03H 05M 09S", and None or Ignore prints "03H 05M 09S",
            // dropping the day.
            int hours = _dayDisplayMode == DayDisplayMode.IncludeInHours ? (int)_timeSpan.TotalHours : _timeSpan.Hours;
            int minutes = _timeSpan.Minutes;
            int seconds = _timeSpan.Seconds;

            // Hours, minutes and seconds are zero-padded to two digits, but larger hour counts
            // such as 127 print in full. Days are never padded.
            bool isDisplayMode = _dayDisplayMode == DayDisplayMode.Display;
            if (_secondDisplayMode == SecondDisplayMode.Display)
            {
                if (isDisplayMode == true)
                    return string.Format("{0}{4} {1:00}{5} {2:00}{6} {3:00}{7}", totalDays, hours, minutes, seconds, _dayStr, _hourStr, _minStr, _secStr);
                else
                    return string.Format("{0:00}{3} {1:00}{4} {2:00}{5}", hours, minutes, seconds, _hourStr, _minStr, _secStr);
            }
            else
            {
                if (isDisplayMode == true)
                    return string.Format("{0}{3} {1:00}{4} {2:00}{5}", totalDays, hours, minutes, _dayStr, _hourStr, _minStr);
                else
                    return string.Format("{0:00}{2} {1:00}{3}", hours, minutes, _hourStr, _minStr);
            }
        }
        public static string ToStringWithLcz_Func(this DateTime _dateTime, int _displayLevels = 3, DisplayMode _displayMode = DisplayMode.Significant, SystemLanguage _langType = SystemLanguage.Unknown)
        {
            // Levels are clamped to 1..6 because there are only six units, so 0 shows one unit and
            // 10 shows six.
            _displayLevels = Mathf.Clamp(_displayLevels, 1, 6);
            if (_langType == SystemLanguage.Unknown) _langType = UserSystem_Manager.Instance is null ? SystemLanguage.English : (SystemLanguage)UserSystem_Manager.Instance.GetCommon.GetCurrentLangType_Func();

            string y = _langType == SystemLanguage.Korean ? "년" : "Y";
            string M = _langType == SystemLanguage.Korean ? "개월" : "M";
            string d = _langType == SystemLanguage.Korean ? "일" : "D";
            string h = _langType == SystemLanguage.Korean ? "시" : "H";
            string m = _langType == SystemLanguage.Korean ? "분" : "M";
            string s = _langType == SystemLanguage.Korean ? "초" : "S";

            // Year, month and day start at 1 in a DateTime, so 1 is subtracted to get elapsed
            // counts; hours, minutes and seconds already start at 0.
            int year = _dateTime.Year - 1;
            int month = _dateTime.Month - 1;
            int day = _dateTime.Day - 1;
            int hour = _dateTime.Hour;
            int minute = _dateTime.Minute;
            int second = _dateTime.Second;

            // The leading unit is the largest non-zero component, and it stays Second when every
            // component is zero.
            DateTimeUnit unit = DateTimeUnit.Second;
            if (0 < year)
                unit = DateTimeUnit.Year;
            else if (0 < month)
                unit = DateTimeUnit.Month;
            else if (0 < day)
                unit = DateTimeUnit.Day;
            else if (0 < hour)
                unit = DateTimeUnit.Hour;
            else if (0 < minute)
                unit = DateTimeUnit.Minute;

            string result = string.Empty;
            if (_displayMode == DisplayMode.Significant)
            {
                for (int i = 0; i < _displayLevels; i++)
                {
                    // The loop stops after Second, so asking for more levels than units remaining
                    // just ends early.
                    int unitValue = (int)unit + i;
                    if (5 < unitValue)
                        break;

                    DateTimeUnit unitType = (DateTimeUnit)unitValue;
                    switch (unitType)
                    {
                        case DateTimeUnit.Year: result = StringBuilder_C.Append_Func(result, year + y + " "); break;
                        case DateTimeUnit.Month: result = StringBuilder_C.Append_Func(result, month + M + " "); break;
                        case DateTimeUnit.Day:
                            // Because unit is Day only when day is positive, a zero day is skipped
                            // when reached. Zero years and months are still printed. For 0 years,
                            // 2 months, 0 days and 5 hours with three levels, this gives "2M 05H".
                            if (0 < day || unit == DateTimeUnit.Day)
                                result = StringBuilder_C.Append_Func(result, day + d + " ");
                            break;
                        case DateTimeUnit.Hour: result = StringBuilder_C.Append_Func(result, hour.ToString("00") + h + " "); break;
                        case DateTimeUnit.Minute: result = StringBuilder_C.Append_Func(result, minute.ToString("00") + m + " "); break;
                        case DateTimeUnit.Second: result = StringBuilder_C.Append_Func(result, second.ToString("00") + s); break;
                    }
                }
            }
            else
            {
                DateTimeUnit startUnit = unit;
                // If fewer units remain after the leading one than requested, the start is moved
                // earlier. For a leading Minute with three levels, 2 < 3, so it starts at Hour and
                // prints "00H 05M 30S", zeros included.
                if (5 - (int)startUnit + 1 < _displayLevels)
                    unit = (DateTimeUnit)Math.Max(0, 5 - _displayLevels + 1);
                // The end is capped at Second, so with six levels the output always runs from
                // years to seconds.
                int endUnitValue = Math.Min(5, (int)unit + _displayLevels - 1);
                for (int i = (int)unit; i <= endUnitValue; i++)
                {
                    DateTimeUnit unitType = (DateTimeUnit)i;
                    switch (unitType)
                    {
                        case DateTimeUnit.Year: result = StringBuilder_C.Append_Func(result, year + y + " "); break;
                        case DateTimeUnit.Month: result = StringBuilder_C.Append_Func(result, month + M + " "); break;
                        case DateTimeUnit.Day: result = StringBuilder_C.Append_Func(result, day + d + " "); break;
                        case DateTimeUnit.Hour: result = StringBuilder_C.Append_Func(result, hour.ToString("00") + h + " "); break;
                        case DateTimeUnit.Minute: result = StringBuilder_C.Append_Func(result, minute.ToString("00") + m + " "); break;
                        case DateTimeUnit.Second: result = StringBuilder_C.Append_Func(result, second.ToString("00") + s); break;
                    }
                }
            }
            // Every unit except seconds appends a trailing space, which Trim removes when the
            // output ends before seconds.
            return result.Trim();
        }
        public static string ToString_Sec_Func(this float _value, int _point = 1, SystemLanguage _langType = SystemLanguage.Unknown)
        {
            // The number's formatting comes from Evmeno_Library.ToString_Func with _point, and the
            // suffix is appended with no space between.
            string baseStr = Evmeno_Library.ToString_Func(_value, _point);
            string result = string.Empty;
            // Unlike the duration formatters, this falls back to LocalizeSystem_Manager's current
            // language. Every language other than Korean gets "s".
            if (_langType == SystemLanguage.Unknown) _langType = LocalizeSystem_Manager.Instance.GetCurrentLangType;

            if (_langType == SystemLanguage.Korean)
                result = "초";
            else
                result = "s";
            return StringBuilder_C.Append_Func(baseStr, result);
        }
    }
}
