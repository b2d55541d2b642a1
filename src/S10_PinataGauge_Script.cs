/*
 * Drives a vertical fill bar that jumps up when the pinata is hit and then drains back to empty.
 * ApplyData_Func sets the tuning values and Init_Func records the fill's full-size scale and
 * position. Init_Func must run before any ratio is applied, because OnApplyGaugeRatio_Func scales
 * against those recorded values. OnCollisionPower_Func turns each hit into a stepped target ratio
 * and runs a tween sequence of rise, hold and drain. Every frame of that sequence passes through
 * OnApplyGaugeRatio_Func.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using VirtuosoChallenge;

[AddComponentMenu("빨간공/10스테이지 피냐타 게이지")]
public class S10_PinataGauge_Script : MonoBehaviour
{
    public const string Str = "10스테이지 피냐타 게이지";

    [SerializeField]
    private Transform fillTrf;
    [SerializeField]
    private SpriteRenderer fillSrdr;
    [SerializeField]
    private Sprite defaultFillSpr;
    [SerializeField]
    private Sprite reachedFillSpr;
    [SerializeField]
    private bool isBottomAnchored = true;
    [SerializeField]
    private float fillFullHeight = 3.68f;

    private float currentRatio;
    private int currentStep;
    private float lastCollisionPower;

    private Vector3 fillFullLocalScale;
    private Vector3 fillFullLocalPosition;

    private Tween gaugeDecreaseTwn;

    private int gaugeStepCount = 10;
    private int totalVisualStepCount = 11;
    private float increaseDuration = 0.15f;
    private float decreaseDelay = 0.3f;
    private float decreaseDuration = 0.75f;

    public void ApplyData_Func(Stage010PinataGaugeDataGroup _data)
    {
        this.gaugeStepCount = _data.GaugeStepCount;
        this.totalVisualStepCount = _data.TotalVisualStepCount;
        this.increaseDuration = _data.IncreaseDuration;
        this.decreaseDelay = _data.DecreaseDelay;
        this.decreaseDuration = _data.DecreaseDuration;
    }

    public void Init_Func()
    {
        this.fillFullLocalScale = this.fillTrf.localScale;
        this.fillFullLocalPosition = this.fillTrf.localPosition;

        // A fill authored with zero height is treated as full height 1. The authored position is
        // kept as the empty position, so the full-bar centre sits half of fillFullHeight higher.
        if (Mathf.Approximately(this.fillFullLocalScale.y, 0f))
        {
            this.fillFullLocalScale.y = 1f;
            if (this.isBottomAnchored)
            {
                this.fillFullLocalPosition.y += this.fillFullHeight * 0.5f;
            }
        }

        // Passing true skips killing the tween, since none exists yet, and only shows the bar
        // empty.
        this.Deactivate_Func(true);
    }

    public void Activate_Func()
    {
        this.OnApplyGaugeRatio_Func(0f);
    }

    public void OnCollisionPower_Func(float _collisionPower, float _maxPower)
    {
        this.lastCollisionPower = _collisionPower;

        // lastCollisionPower is recorded even when a non-positive max makes the hit leave the bar
        // unchanged.
        if (_maxPower <= 0f)
        {
            return;
        }

        float ratio = Mathf.Clamp01(_collisionPower / _maxPower);
        int safeGaugeStepCount = Mathf.Max(1, this.gaugeStepCount);
        // Keeping at least one visual step above the gauge steps means any hit below max tops out
        // below 1.0.
        int safeVisualStepCount = Mathf.Max(safeGaugeStepCount + 1, this.totalVisualStepCount);
        // With 10 gauge and 11 visual steps, power 47 of max 100 gives ceil(4.7) = 5, so the bar
        // rises to 5/11 ≈ 0.45. Only a hit at or above max gives 11/11, a full bar with the
        // reached sprite.
        int nextStepIndex = _maxPower <= _collisionPower
            ? safeVisualStepCount
            : Mathf.CeilToInt(ratio * safeGaugeStepCount);
        float peakRatio = (float)nextStepIndex / safeVisualStepCount;
        // A weaker hit while the bar is still high never lowers it; the bar only restarts its hold
        // and drain.
        float resultRatio = Mathf.Max(this.currentRatio, peakRatio);
        this.currentStep = Mathf.CeilToInt(resultRatio * safeVisualStepCount);

        // The running sequence is killed first so two sequences never write currentRatio at once.
        // Each new tween starts from wherever the bar is now.
        this.gaugeDecreaseTwn?.Kill();
        gaugeDecreaseTwn = DOTween.Sequence()
            .Append(DOTween.To(() => this.currentRatio, new DOSetter<float>(this.OnApplyGaugeRatio_Func), resultRatio, increaseDuration).SetEase(Ease.OutQuad))
            .AppendInterval(this.decreaseDelay)
            .Append(DOTween.To(() => this.currentRatio, new DOSetter<float>(this.OnApplyGaugeRatio_Func), 0, decreaseDuration).SetEase(Ease.InQuad))
            .OnComplete(this.OnComplete_GaugeDecrease_Func);
    }

    private void OnApplyGaugeRatio_Func(float _ratio)
    {
        float ratio = Mathf.Clamp01(_ratio);
        this.currentRatio = ratio;

        // The reached sprite shows only at a ratio of 1. During the drain it switches back on the
        // first frame below 1.
        bool useReachedSprite = 1f <= ratio;
        float scaleRatio = ratio;

        this.fillSrdr.sprite = useReachedSprite ? this.reachedFillSpr : this.defaultFillSpr;

        Vector3 nextScale = this.fillFullLocalScale;
        nextScale.y = this.fillFullLocalScale.y * scaleRatio;
        this.fillTrf.localScale = nextScale;

        if (this.isBottomAnchored)
        {
            Vector3 nextPosition = this.fillFullLocalPosition;
            // This keeps the bottom edge fixed while the height scales. For example, with height
            // 3.68 and ratio 0.5 the centre drops 0.92 below the full-bar centre.
            nextPosition.y = this.fillFullLocalPosition.y - this.fillFullHeight * (1f - scaleRatio) * 0.5f;
            this.fillTrf.localPosition = nextPosition;
        }
    }

    private void OnComplete_GaugeDecrease_Func()
    {
        // The step count returns to 0 only after the full drain, not when a newer hit kills the
        // sequence.
        this.currentStep = 0;
    }

    public void Deactivate_Func(bool _isInit = false)
    {
        if (_isInit == false)
        {
            this.gaugeDecreaseTwn?.Kill();
        }

        this.currentStep = 0;
        this.OnApplyGaugeRatio_Func(0f);
    }
}
