/*
 * The float version of the segmented gauge: the base class's generic arithmetic, comparison and
 * rounding hooks map straight onto float operators and Mathf, and segment colors come from a
 * serialized palette indexed cyclically.
 */
using UnityEngine;

namespace Evmeno.UI
{
    public sealed class UI_SegmentedGauge_Default : UI_SegmentedGauge_Base<float>
    {
        [SerializeField]
        private Color[] segmentColorArr = new Color[]{
            new Color(1f, 0.83f, 0.31f, 1f),   // #FFD44F
            new Color(1f, 0.7f, 0.0f, 1f),     // #FFB300
            new Color(1f, 0.4f, 0.0f, 1f),     // #FF6600
            new Color(0.94f, 0.31f, 0.11f, 1f),// #F04F1C
            new Color(0.78f, 0.16f, 0.09f, 1f) // #C72917
        };

        protected override float Add_Func(float _a, float _b) { return _a + _b; }
        protected override float Subtract_Func(float _a, float _b) { return _a - _b; }
        protected override float Multiply_Func(float _a, float _b) { return _a * _b; }
        /// <summary>
        /// Division by zero or by a negative divisor gives 0 instead of infinity or a sign flip.
        /// </summary>
        protected override float Divide_Func(float _a, float _b) { return _b > 0f ? _a / _b : 0f; }
        protected override int Compare_Func(float _a, float _b) { return _a < _b ? -1 : _a > _b ? 1 : 0; }
        protected override float ToFloat_Func(float _a) { return _a; }
        protected override float FromFloat_Func(float _a) { return _a; }
        protected override float Clamp_Func(float _value, float _min, float _max) { return Mathf.Clamp(_value, _min, _max); }
        protected override float Max_Func(float _a, float _b) { return Mathf.Max(_a, _b); }
        protected override float Min_Func(float _a, float _b) { return Mathf.Min(_a, _b); }
        /// <summary>
        /// Zero is tested with Mathf.Approximately, so tiny float leftovers count as empty.
        /// </summary>
        protected override bool IsZero_Func(float _a) { return Mathf.Approximately(_a, 0f); }
        protected override bool IsPositive_Func(float _a) { return _a > 0f; }
        protected override int CeilToInt_Func(float _a) { return Mathf.CeilToInt(_a); }

        protected override Color GetSegmentColor_Func(int _index)
        {
            // An unset or empty palette falls back to white.
            if (segmentColorArr == null || segmentColorArr.Length == 0) return Color.white;
            int n = segmentColorArr.Length;
            // For example, with 5 colors, index -1 gives (-1 % 5) = -1, then (-1 + 5) % 5 = 4, the
            // last color; index 7 gives 2.
            int wrapped = ((_index % n) + n) % n; // 음수 안전 래핑
            return segmentColorArr[wrapped];
        }
    }
}
