using System.Collections.Generic;
using System.Globalization;

namespace Evmeno.Vast
{
    /// <summary>
    /// A whole number of any size kept as groups of three digits, lowest group first: 12,345 is
    /// the groups 345 and 12.
    /// </summary>
    public class Vast
    {
        private readonly List<int> groupList = new List<int>();

        /// <summary>
        /// How many three-digit groups the number has; 0 for zero.
        /// </summary>
        public int CurrentDigit => groupList.Count;

        /// <summary>
        /// Group _index counted from the lowest (1), so CurrentDigit is the leading group; a negative
        /// index counts from the leading group (-1).
        /// </summary>
        public int GetValue(int _index) => _index < 0 ? groupList[groupList.Count + _index] : groupList[_index - 1];

        /// <summary>
        /// Takes the whole part of the value. Quick goes through a long, so only values inside
        /// long's range come out right; otherwise it goes through the value's full decimal text.
        /// </summary>
        public void SetValue(float _value, bool _isQuickCalculating)
        {
            if (_isQuickCalculating)
            {
                groupList.Clear();
                for (long rest = System.Math.Abs((long)_value); 0 < rest; rest /= 1000)
                    groupList.Add((int)(rest % 1000));
            }
            else SetDigitStr_Func(System.Math.Abs((double)_value).ToString("F0", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads the digits of the text: with isCommaHave its thousands commas are skipped, with
        /// isPointValueHave everything from the decimal point on is dropped.
        /// </summary>
        public static Vast ToVast(string _str, bool _isCommaHave = false, bool _isPointValueHave = false)
        {
            string digitStr = _str.Trim();
            if (_isCommaHave) digitStr = digitStr.Replace(",", string.Empty);
            if (_isPointValueHave && 0 <= digitStr.IndexOf('.')) digitStr = digitStr.Substring(0, digitStr.IndexOf('.'));

            Vast vast = VastSystemManager.Spawn();
            vast.SetDigitStr_Func(digitStr);
            return vast;
        }

        void SetDigitStr_Func(string _digitStr)
        {
            groupList.Clear();
            string digitStr = _digitStr.TrimStart('0');
            for (int end = digitStr.Length; 0 < end; end -= 3)
            {
                int start = System.Math.Max(0, end - 3);
                groupList.Add(int.Parse(digitStr.Substring(start, end - start), CultureInfo.InvariantCulture));
            }
        }
    }
}
