using DG.Tweening;
using UnityEngine;

namespace Evmeno.UI
{
    /// <summary>
    /// A gauge drawn by a sliced filled image.
    /// </summary>
    public class GaugeControl_SFI : BaseGaugeControl
    {
        [SerializeField] private SlicedFilledImage fillImg;

        private Tween fillTwn;

        /// <summary>
        /// _isDrain marks a stage drained to empty before the gauges trade places; it fills the same
        /// way. A new call replaces a tween still running.
        /// </summary>
        public void OnFillAmount_Func(float _fillAmount, bool _isDrain, float _twnTime, TwnType _twnType)
        {
            fillTwn?.Kill();
            fillTwn = null;

            if (_twnType == TwnType.Immediately || _twnTime <= 0f)
            {
                fillImg.fillAmount = _fillAmount;
                return;
            }

            fillTwn = DOTween.To(() => fillImg.fillAmount, _value => fillImg.fillAmount = _value, _fillAmount, _twnTime);
        }

        public void SetColorPreviewImg_Func(Color _color)
        {
            fillImg.color = _color;
        }
    }
}
