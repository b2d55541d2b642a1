/*
 * Draws a value split into equal segments with two stacked bars: the foreground shows how full the
 * current segment is, and the background sits behind it, full and colored for the next segment.
 * Init_Func or SetMaxValue_Func sets the maximum, segment size and value, and Activate_Func then
 * redraws everything at once. SetValue_Func animates later changes. A change within a segment only
 * tweens the foreground. A change into another segment starts a coroutine that drains the
 * foreground, swaps the roles of the two bars and brings the new foreground down to its fill.
 * Subclasses supply the arithmetic for T and may override colors and texts.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Evmeno.UI
{
    /// <summary>
    /// 값의 최대 스테이지(Segment)에서 구간 값에 따라서 스테이지를 감소/증가 시키는 게이지
    /// T는 값 타입(int, float, Infinite)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class UI_SegmentedGauge_Base<T> : UI_Script where T : struct
    {
        [SerializeField] private RectTransform foregroundGaugeRectTrf;
        [SerializeField] private GaugeControl_SFI foregroundGauge;

        [SerializeField] private RectTransform backgroundGaugeRectTrf;
        [SerializeField] private GaugeControl_SFI backgroundGauge;

        [SerializeField] private TextMeshProUGUI valueTmp;

        [SerializeField]
        [Tooltip("현재 분할 / 총 분할 표기")]
        private TextMeshProUGUI stageTmp;
        
        /// <summary>
        /// Only read by Init_Func at layer 0, where values below 1 become 1; SetMaxValue_Func
        /// writes the current maximum back here.
        /// </summary>
        [SerializeField] private float maxValue = 100.0f;

        [SerializeField, Min(1)] private int segmentMaxCount = 5;

        private T currentValue;
        /// <summary>
        /// Stage counter that starts at segmentMaxCount when full and drops by one per used-up
        /// segment, kept within 1..segmentMaxCount by the setters and set to 0 by
        /// DeactivateDone_Func. segmentMaxCount minus it is the count of used-up segments, which
        /// picks the colors.
        /// </summary>
        private int remainSegmentID;
        /// <summary>
        /// Amount one segment holds; SetValue_Func redraws nothing while it is zero.
        /// </summary>
        private T segmentValue;
        private T displayedSegmentValue;
        private T maxValueT;

        private CoroutineData swapCorData;
        /// <summary>
        /// The fill the swap gives the new foreground; a change within the new stage while the swap
        /// runs updates it.
        /// </summary>
        private float swapNewSegmentRatio;

        protected abstract T Add_Func(T _a, T _b);
        protected abstract T Subtract_Func(T _a, T _b);
        protected abstract T Multiply_Func(T _a, float _b);
        protected abstract T Divide_Func(T _a, float _b);

        /// <summary>
        /// int 의 compare(-1, 0, 1) 로 비교해서 리턴
        /// </summary>
        protected abstract int Compare_Func(T _a, T _b);
        protected abstract float ToFloat_Func(T _a);
        protected abstract T FromFloat_Func(float _a);
        protected abstract T Clamp_Func(T _value, T _min, T _max);
        protected abstract T Max_Func(T _a, T _b);
        protected abstract T Min_Func(T _a, T _b);
        protected abstract bool IsZero_Func(T _a);
        protected abstract bool IsPositive_Func(T _a);
        protected abstract int CeilToInt_Func(T _a);

        protected int GetSegmentMaxCount => segmentMaxCount;

        /// <summary>
        /// At layer 0 the gauge starts full, with every segment remaining and each segment holding
        /// max / segmentMaxCount (100 over 5 gives 20). Moving the foreground to last sibling makes
        /// Unity draw it over the background.
        /// </summary>
        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                var safeMax = Mathf.Max(1.0f, maxValue);
                maxValueT = FromFloat_Func(safeMax);
                currentValue = maxValueT;
                remainSegmentID = segmentMaxCount;
                segmentValue = Divide_Func(maxValueT, segmentMaxCount);
                displayedSegmentValue = segmentValue;
                foregroundGaugeRectTrf.SetAsLastSibling();
            }

            base.Init_Func(_layer);
        }

        public override void Activate_Func()
        {
            base.Activate_Func();

            foregroundGaugeRectTrf.gameObject.SetActive(true);
            backgroundGaugeRectTrf.gameObject.SetActive(true);
            foregroundGaugeRectTrf.SetAsLastSibling();
            // The foreground takes the color for the number of used-up segments and the background
            // the color one step ahead, so the segment that comes next shows behind.
            var remainingRenderSegmentCount = segmentMaxCount - remainSegmentID;
            var foregroundColor = GetSegmentColor_Func(remainingRenderSegmentCount);
            foregroundGauge.SetColorPreviewImg_Func(foregroundColor);

            var nextSegmentColor = GetSegmentColor_Func(remainingRenderSegmentCount + 1);
            backgroundGauge.SetColorPreviewImg_Func(nextSegmentColor);

            var ratio = 0.0f;
            // remainingValue is how much is used up, and totalConsumed is what is left inside the
            // current segment. With max 100, 5 segments of 20 and current 55, 45 is used up and
            // remainSegmentID is 3, so 20 * 3 - 45 = 15 and the ratio is 0.75. A zero current
            // value skips this and leaves the bar empty.
            if (!IsZero_Func(currentValue) && !IsZero_Func(segmentValue))
            {
                var remainingValueT = Subtract_Func(maxValueT, currentValue);
                var remainingValue = ToFloat_Func(remainingValueT);
                var segmentValueFloat = ToFloat_Func(segmentValue);
                var remainingRenderSegmentCount2 = segmentMaxCount - remainSegmentID;
                var totalConsumed = segmentValueFloat * (remainingRenderSegmentCount2 + 1) - remainingValue;
                ratio = Mathf.Approximately(segmentValueFloat, 0.0f) ? 0.0f : Mathf.Clamp01(totalConsumed / segmentValueFloat);
            }
            foregroundGauge.OnFillAmount_Func(ratio,false, 0.0f, BaseGaugeControl.TwnType.Immediately);
            
            // 스테이지가 한개 남은경우에는 배경을 제외한다.(나머지 한개 스테이지 게이지와 겹치지않기위해)
            backgroundGaugeRectTrf.gameObject.SetActive(1 < remainSegmentID);
            
            backgroundGauge.OnFillAmount_Func(1.0f,false, 0.0f,BaseGaugeControl.TwnType.Immediately);

            if (valueTmp != null)
            {
                var currentValueText = GetFormatNumStr_Func(CeilToInt_Func(currentValue));
                var maxValueText = GetFormatNumStr_Func(CeilToInt_Func(maxValueT));
                valueTmp.text = currentValueText + " / " + maxValueText;
            }
            
            // 스테이지 표기
            if (stageTmp != null)
            {
                stageTmp.gameObject.SetActive(true);
            }
            OnUpdateStageText_Func();
        }

        /// <summary>
        /// Waits happen only for TwnType.Twn; other tween types run both steps without waiting.
        /// </summary>
        private IEnumerator SwapAfterZeroTween_Cor(int _oldRemainSegmentID, int _newRemainSegmentID, float _oldSegmentRatio, float _newSegmentRatio,
            BaseGaugeControl.TwnType _twnType)
        {
            // The fixed 0.25 s is split by how far each bar moves. With an old ratio of 0.4 and a
            // new ratio of 0.75 the total is 0.65, so the drain takes about 0.154 s and the new
            // bar about 0.096 s. With nothing to move, the whole 0.25 s goes to the second step.
            var totalConsumed = _oldSegmentRatio + (1.0f - _newSegmentRatio);
            var firstTwnTime = totalConsumed > 0f ? 0.25f * (_oldSegmentRatio / totalConsumed) : 0.0f;
            var secondTwnTime = totalConsumed > 0f ? 0.25f * ((1.0f - _newSegmentRatio) / totalConsumed) : 0.25f;

            if (_oldSegmentRatio > 0f)
            {
                foregroundGauge.OnFillAmount_Func(0, true, firstTwnTime, _twnType);
                if (_twnType == BaseGaugeControl.TwnType.Twn)
                {
                    yield return Coroutine_C.GetWaitForSeconds_Cor(firstTwnTime, false);
                }
            }
            else if (_oldSegmentRatio <= 0f)
            {
                foregroundGauge.OnFillAmount_Func(0, true, 0f, BaseGaugeControl.TwnType.Immediately);
            }

            (foregroundGauge, backgroundGauge) = (backgroundGauge, foregroundGauge);
            (foregroundGaugeRectTrf, backgroundGaugeRectTrf) = (backgroundGaugeRectTrf, foregroundGaugeRectTrf);
            // After the swap, the full background becomes the foreground and is raised to draw on
            // top, shown even when it was hidden on the last stage. The old bar is refilled below it
            // and shows the stage after it.
            foregroundGaugeRectTrf.SetAsLastSibling();
            foregroundGaugeRectTrf.gameObject.SetActive(true);

            // remainSegmentID is read after the wait, so a stage set by SetValue_Func in the
            // meantime picks the colors.
            var remainingRenderSegmentCount = segmentMaxCount - remainSegmentID;
            var foregroundColor = GetSegmentColor_Func(remainingRenderSegmentCount);
            foregroundGauge.SetColorPreviewImg_Func(foregroundColor);

            // The bar that just drained is refilled behind the new foreground.
            backgroundGauge.OnFillAmount_Func(1.0f,false, 0.0f, BaseGaugeControl.TwnType.Immediately);
            backgroundGaugeRectTrf.gameObject.SetActive(1 < remainSegmentID);
            
            var nextSegmentColor = GetSegmentColor_Func(remainingRenderSegmentCount + 1);
            backgroundGauge.SetColorPreviewImg_Func(nextSegmentColor);

            foregroundGauge.OnFillAmount_Func(swapNewSegmentRatio, false, secondTwnTime, _twnType);
            if (_twnType == BaseGaugeControl.TwnType.Twn)
            {
                yield return Coroutine_C.GetWaitForSeconds_Cor(secondTwnTime, false);
            }

            OnUpdateStageText_Func();

            // Ends through swapCorData, the same handle that SetValue_Func and DeactivateDone_Func
            // stop.
            swapCorData.StopCoroutine_Func();
        }

        private void OnUpdateStageText_Func()
        {
            if (stageTmp == null)
            {
                return;
            }

            // An empty gauge hides the stage label; only Activate_Func shows it again.
            if (IsZero_Func(currentValue))
            {
                stageTmp.gameObject.SetActive(false);
                return;
            }
            
            var renderSegmentID = Mathf.Clamp(remainSegmentID, 1, segmentMaxCount);
            stageTmp.text = GetFormatStageStr_Func(renderSegmentID, segmentMaxCount);
        }

        /// <summary>
        /// Subclasses override this to color each segment; the index counts used-up segments for
        /// the foreground, and is one more for the background.
        /// </summary>
        protected virtual Color GetSegmentColor_Func(int _index) => Color.white;

        protected virtual string GetFormatNumStr_Func(int _number) => _number.ToString();

        /// <summary>
        /// Counts the stage in use from 1: with 5 segments and remainSegmentID 3, the text is "3 /
        /// 5".
        /// </summary>
        protected virtual string GetFormatStageStr_Func(int _remainSegmentID, int _totalStage) => $"{_totalStage - _remainSegmentID + 1} / {_totalStage}";

        /// <summary>
        /// Only sets state and redraws nothing; Activate_Func or SetValue_Func draws it afterwards.
        /// A non-positive maximum becomes 1, the current value defaults to the maximum, and the
        /// segment size defaults to max / segment count.
        /// </summary>
        public void SetMaxValue_Func(T _maxValue, int? _segmentCount = null, T? _segmentValue = null, T? _currentValue = null)
        {
            if (_segmentCount.HasValue)
            {
                segmentMaxCount = Mathf.Clamp(_segmentCount.Value, 1, 10);
            }
            
            maxValueT = IsPositive_Func(_maxValue) ? _maxValue : FromFloat_Func(1.0f);
            currentValue = _currentValue.HasValue ? Clamp_Func(_currentValue.Value, FromFloat_Func(0.0f), maxValueT) : maxValueT;

            if (_segmentValue.HasValue && IsPositive_Func(_segmentValue.Value))
            {
                segmentValue = _segmentValue.Value;
            }
            else
            {
                segmentValue = Divide_Func(maxValueT, segmentMaxCount);
            }

            if (IsZero_Func(segmentValue))
            {
                remainSegmentID = segmentMaxCount;
                displayedSegmentValue = FromFloat_Func(0.0f);
            }
            else
            {
                var remainingValueT = Subtract_Func(maxValueT, currentValue);
                var remainingValue = ToFloat_Func(remainingValueT);
                var segmentValueFloat = ToFloat_Func(segmentValue);
                // With 5 segments of 20 and current 55, floor(45 / 20) = 2 segments are used up
                // and remainSegmentID becomes 3. A current value of 0 gives 5 used up, which is
                // clamped to stage 1.
                var currentRemainingSegment = Mathf.FloorToInt(remainingValue / segmentValueFloat);
                var clampedRemainSegment = segmentMaxCount - currentRemainingSegment;
                remainSegmentID = Mathf.Clamp(clampedRemainSegment, 1, segmentMaxCount);
                var currentRenderedSegmentCount = segmentMaxCount - remainSegmentID;
                // displayedSegmentValue becomes 20 - (45 - 40) = 15 in that example.
                var currentConsumedValueT = Multiply_Func(segmentValue, currentRenderedSegmentCount);
                var currentSegmentRemainingT = Subtract_Func(remainingValueT, currentConsumedValueT);
                displayedSegmentValue = Subtract_Func(segmentValue, currentSegmentRemainingT);
            }

            // Keeps the serialized float in step, so a later Init_Func at layer 0 starts from this
            // maximum.
            maxValue = ToFloat_Func(maxValueT);
        }

        /// <summary>
        /// A zero _maxValue keeps the stored maximum, and a negative one becomes 1; the value is
        /// clamped to 0..max before the stage is worked out.
        /// </summary>
        public void SetValue_Func(T _currentValue, T _maxValue, BaseGaugeControl.TwnType _twnType = BaseGaugeControl.TwnType.Twn)
        {
            if (Compare_Func(_maxValue, FromFloat_Func(0.0f)) != 0)
            {
                maxValueT = IsPositive_Func(_maxValue) ? _maxValue : FromFloat_Func(1.0f);
                if (IsZero_Func(segmentValue))
                {
                    segmentValue = Divide_Func(maxValueT, segmentMaxCount);
                }
            }

            currentValue = Clamp_Func(_currentValue, FromFloat_Func(0.0f), maxValueT);

            // Without a segment size only currentValue changes, and bars and texts stay as they
            // were.
            if (IsZero_Func(segmentValue))
            {
                return;
            }

            var remainingValueT = Subtract_Func(maxValueT, currentValue);
            var remainingValue = ToFloat_Func(remainingValueT);
            var segmentValueFloat = ToFloat_Func(segmentValue);
            var currentRemainingSegment = Mathf.FloorToInt(remainingValue / segmentValueFloat);
            var clampedRemainSegment = segmentMaxCount - currentRemainingSegment;
            var newRemainSegmentID = Mathf.Clamp(clampedRemainSegment, 1, segmentMaxCount);

            // Moving into another stage, up or down and by any number of stages, runs a single
            // swap; staying in the same stage tweens the foreground alone.
            switch (newRemainSegmentID != remainSegmentID)
            {
                case true:
                {
                    swapCorData.StopCoroutine_Func();

                    var oldRemainSegmentID = remainSegmentID;
                    remainSegmentID = newRemainSegmentID;

                    // prevSegmentRatio measures the new value against the old stage, clamped to
                    // 0..1. Going down from stage 3 to stage 2 with current 35, 65 - 40 = 25
                    // exceeds a segment, so it is 0 and the old bar drains fully. Going up clamps
                    // it to 1.
                    var foregroundRenderSegmentCount = segmentMaxCount - oldRemainSegmentID;
                    var currentConsumedValueT = Multiply_Func(segmentValue, foregroundRenderSegmentCount);
                    var currentSegmentRemainingT = Subtract_Func(remainingValueT, currentConsumedValueT);
                    displayedSegmentValue = Subtract_Func(segmentValue, currentSegmentRemainingT);

                    var currentSegmentRemainingFloat = ToFloat_Func(currentSegmentRemainingT);
                    var prevSegmentRatio = Mathf.Approximately(segmentValueFloat, 0.0f)
                        ? 0.0f
                        : Mathf.Clamp01((segmentValueFloat - currentSegmentRemainingFloat) / segmentValueFloat);

                    // newRootSegmentRatio is the fill inside the new stage: 20 * 4 - 65 = 15, or
                    // 0.75, in that example. It is stored before the coroutine starts so the
                    // coroutine can read it.
                    var newForegroundRenderSegmentCount = segmentMaxCount - newRemainSegmentID;
                    var newTotalConsumed = segmentValueFloat * (newForegroundRenderSegmentCount + 1) - remainingValue;
                    var newRootSegmentRatio = Mathf.Approximately(segmentValueFloat, 0.0f)
                        ? 0.0f
                        : Mathf.Clamp01(newTotalConsumed / segmentValueFloat);
                    swapNewSegmentRatio = newRootSegmentRatio;
                    swapCorData.StartCoroutine_Func(SwapAfterZeroTween_Cor(oldRemainSegmentID, newRemainSegmentID, prevSegmentRatio, newRootSegmentRatio, _twnType),
                        CoroutineStartType.StopAndStart);

                    if (valueTmp != null) valueTmp.text = GetFormatNumStr_Func(CeilToInt_Func(currentValue)) + " / " + GetFormatNumStr_Func(CeilToInt_Func(maxValueT));
                    OnUpdateStageText_Func();

                    break;
                }
                
                default:
                    {
                        // 스테이지가 한개 남은경우에는 배경을 제외한다.(나머지 한개 스테이지 게이지와 겹치지않기위해)
                        if (newRemainSegmentID <= 1)
                        {
                            backgroundGaugeRectTrf.gameObject.SetActive(false);
                        }
                        
                        // Same fill formula as Activate_Func, tweened over 0.25 s with the
                        // caller's tween type.
                        var renderedSegmentCount = segmentMaxCount - remainSegmentID;
                        var totalConsumed = segmentValueFloat * (renderedSegmentCount + 1) - remainingValue;
                        var segmentRatio = Mathf.Approximately(segmentValueFloat, 0.0f) ? 0.0f : Mathf.Clamp01(totalConsumed / segmentValueFloat);
                        var tt = _twnType;
                        foregroundGauge.OnFillAmount_Func(segmentRatio,false, 0.25f, tt);
                        swapNewSegmentRatio = segmentRatio;
                        
                        if (valueTmp != null)
                        {
                            var currentValueText = GetFormatNumStr_Func(CeilToInt_Func(currentValue));
                            var maxValueText = GetFormatNumStr_Func(CeilToInt_Func(maxValueT));
                            valueTmp.text = currentValueText + " / " + maxValueText;
                        }
                        
                        OnUpdateStageText_Func();
                        break;
                    }
            }
        }

        /// <summary>
        /// Unless called for init, the state is zeroed, so Activate_Func then shows an empty bar
        /// with the background and stage label hidden until new values are set. A running swap is
        /// stopped in either case.
        /// </summary>
        public override void DeactivateDone_Func(bool _isInit = false)
        {
            if (_isInit == false)
            {
                remainSegmentID = 0;
                currentValue = FromFloat_Func(0.0f);
                maxValueT = FromFloat_Func(0.0f);
                displayedSegmentValue = FromFloat_Func(0.0f);
            }

            swapCorData.StopCoroutine_Func();
            base.DeactivateDone_Func(_isInit);
        }
    }
}
