/*
 * Holds a number together with a display style and a decimal-place count, and turns them into
 * display text. ToString_Func picks a formatter from Evmeno_Library or Extension_C according to
 * displayType.
 */
using UnityEngine;

namespace Evmeno
{
    [System.Serializable]
    public struct DisplayData
    {
        [SerializeField] float value;
        [SerializeField] DisplayType displayType;
        [SerializeField] int decimalPoint;

        public float GetValue => value;
        public DisplayType GetDisplayType => displayType;
        public int GetDecimalPoint => decimalPoint;

        public DisplayData(float _value, DisplayType _displayType, int _decimalPoint = 1)
        {
            value = _value;
            displayType = _displayType;
            decimalPoint = _decimalPoint;
        }

        /// <summary>
        /// A plain float becomes Float style with one decimal place, so existing float values can
        /// be assigned directly.
        /// </summary>
        public static implicit operator DisplayData(float _value)
        { return new DisplayData(_value, DisplayType.Float, 1); }

        public string ToString_Func()
        {
            switch (displayType)
            {
                case DisplayType.Float: return Evmeno_Library.ToString_Func(value, decimalPoint);
                case DisplayType.Percent: return Evmeno_Library.GetPercentStr_Func(value, decimalPoint, true);
                // The cast truncates toward zero, so 2.9 shows as 2.
                case DisplayType.Integer: return Evmeno_Library.ToString_Func((int)(value));
                // The value is scaled by ten before formatting. For example, 0.35 is shown as 3.5
                // with one decimal place.
                case DisplayType.TenMultipleFloat: return Evmeno_Library.ToString_Func(value * 10, decimalPoint);
                case DisplayType.Sec: return Extension_C.ToString_Sec_Func(value, decimalPoint);
            }
            // Any display type not handled above falls back to the Float formatting.
            return Evmeno_Library.ToString_Func(value, decimalPoint);
        }
    }
}
