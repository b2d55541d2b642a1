/*
 * Fills the placeholders of a format string from an IFormatter. FormattingNum says how many
 * arguments there are, and GetFormattingStr_Func(i) supplies argument i, for zero to five
 * arguments. Any other count logs an error and returns the base string unchanged.
 */
using UnityEngine;

namespace Evmeno {
    public static class StringFormat_C {
        public static string GetFormatting_Func(string _base, IFormatter _iFormat) {
            int formattingNum = _iFormat.FormattingNum;

            switch (formattingNum) {
                // With zero arguments string.Format is skipped, so any braces in _base stay as
                // they are.
                case 0: return _base;
                // For example, base "{0} won" with one argument "3" gives "3 won". Indexes asked
                // for always run from 0 up to FormattingNum - 1.
                case 1: return string.Format(_base, _iFormat.GetFormattingStr_Func(0));
                case 2: return string.Format(_base, _iFormat.GetFormattingStr_Func(0), _iFormat.GetFormattingStr_Func(1));
                case 3: return string.Format(_base, _iFormat.GetFormattingStr_Func(0), _iFormat.GetFormattingStr_Func(1), _iFormat.GetFormattingStr_Func(2));
                case 4: return string.Format(_base, _iFormat.GetFormattingStr_Func(0), _iFormat.GetFormattingStr_Func(1), _iFormat.GetFormattingStr_Func(2), _iFormat.GetFormattingStr_Func(3));
                case 5: return string.Format(_base, _iFormat.GetFormattingStr_Func(0), _iFormat.GetFormattingStr_Func(1), _iFormat.GetFormattingStr_Func(2), _iFormat.GetFormattingStr_Func(3), _iFormat.GetFormattingStr_Func(4));
            }

            Debug.LogError($"_formattingNum : {formattingNum}");

            return _base;
        }

        public interface IFormatter {
            int FormattingNum { get; }
            string GetFormattingStr_Func(int _id);
        }
    }
}
