/*
 * Fills a sliced image to the ratio of a value to its maximum and, when a text label is set,
 * writes "value/max" into it, with one overload for int values and one for Infinite values.
 */
using Evmeno.Infinite;
using TMPro;
using UnityEngine;

namespace Evmeno.UI
{
    public class UI_Gauge_C_Script : MonoBehaviour
    {
        [SerializeField] private SlicedFilledImage sfImg;
        [SerializeField] private TextMeshProUGUI tmp;
        
        public void SetFillAmount_Func(int _value, int _maxValue)
        {
            // 게이지 바.
            float f = 1f;
            // Zero or negative values give an empty bar, but the ratio is not capped above, so 150
            // of 100 gives 1.5.
            if (_value <= 0) f = 0f;
            else f = (float)_value / _maxValue;
            sfImg.fillAmount = f;
            
            if (tmp != null) tmp.text = _value.ToString_Func() + "/" + _maxValue.ToString_Func();
        }
        
        public void SetFillAmount_Func(Infinite.Infinite _value, Infinite.Infinite _maxValue, int _point = 0)
        {
            // 게이지 바.
            float f = _value.IsEmpty ? 0f : (float)(_value / _maxValue);
            sfImg.fillAmount = f;
            
            if (tmp != null) tmp.text = _value.ToStringLong(_point) + "/" + _maxValue.ToStringLong(_point);
        }
    }
}
