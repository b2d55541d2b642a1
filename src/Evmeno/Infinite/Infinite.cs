using System;
using System.Globalization;
using System.Numerics;
using UnityEngine;

namespace Evmeno.Infinite
{
    /// <summary>
    /// A whole number without an upper bound, for amounts that outgrow int.
    /// </summary>
    [Serializable]
    public struct Infinite : IComparable<Infinite>
    {
        [SerializeField] private BigInteger value;

        public Infinite(int _value) { value = _value; }
        private Infinite(BigInteger _value) { value = _value; }

        public bool IsEmpty => value.IsZero;

        public static implicit operator Infinite(int _value) => new Infinite(_value);

        public static Infinite operator +(Infinite _left, Infinite _right) => new Infinite(_left.value + _right.value);
        public static Infinite operator -(Infinite _left, Infinite _right) => new Infinite(_left.value - _right.value);
        public static bool operator <=(Infinite _left, Infinite _right) => _left.value <= _right.value;
        public static bool operator >=(Infinite _left, Infinite _right) => _left.value >= _right.value;
        public int CompareTo(Infinite _other) => value.CompareTo(_other.value);

        /// <summary>
        /// The ratio of the two amounts, e.g. 1 / 4 gives 0.25. Both are cut down by the same power
        /// of ten first when they are too large for a double.
        /// </summary>
        public static double operator /(Infinite _left, Infinite _right)
        {
            int digits = Math.Max(GetDigits_Func(_left.value), GetDigits_Func(_right.value));
            BigInteger left = _left.value, right = _right.value;
            if (300 < digits)
            {
                BigInteger divisor = BigInteger.Pow(10, digits - 300);
                left /= divisor;
                right /= divisor;
            }
            return (double)left / (double)right;
        }

        static int GetDigits_Func(BigInteger _value) => _value.IsZero ? 0 : BigInteger.Abs(_value).ToString(CultureInfo.InvariantCulture).Length;

        /// <summary>
        /// Short form with a letter per thousand: below 1,000 the plain number, then A for
        /// thousands, B for millions, ... Z, AA, AB, ... The number before the letter keeps _point
        /// decimals, cut off rather than rounded: 12,345 with 1 gives "12.3A".
        /// </summary>
        public string ToString(int _point)
        {
            BigInteger abs = BigInteger.Abs(value);
            if (abs < 1000) return value.ToString(CultureInfo.InvariantCulture);

            int unit = (GetDigits_Func(abs) - 1) / 3;
            int point = Mathf.Max(0, _point);
            BigInteger scaled = abs * BigInteger.Pow(10, point) / BigInteger.Pow(1000, unit);
            string digitStr = scaled.ToString(CultureInfo.InvariantCulture);
            if (0 < point) digitStr = digitStr.Substring(0, digitStr.Length - point) + "." + digitStr.Substring(digitStr.Length - point);
            return (value.Sign < 0 ? "-" : "") + digitStr + GetUnitStr_Func(unit);
        }

        /// <summary>
        /// Every digit, grouped by thousands, with _point decimals: 1234567 with 0 gives "1,234,567".
        /// </summary>
        public string ToStringLong(int _point) => value.ToString("N" + Mathf.Max(0, _point), CultureInfo.InvariantCulture);

        public override string ToString() => ToString(0);

        /// <summary>
        /// 1 is A, 26 is Z, 27 is AA, like spreadsheet columns.
        /// </summary>
        static string GetUnitStr_Func(int _unit)
        {
            string unitStr = string.Empty;
            for (; 0 < _unit; _unit = (_unit - 1) / 26)
                unitStr = (char)('A' + (_unit - 1) % 26) + unitStr;
            return unitStr;
        }
    }
}
