/*
 * Changes the sortingOrder of sprite renderers each time an action arrives, in one of four
 * inspector-chosen modes. Renderers come from spriteRendererArr when it has entries, otherwise
 * from the iGetSrdrArr providers. Foreach_Func hides that choice and hands each renderer with its
 * index to a callback. Init_Func captures starting orders for Toggle, Activate_Func restarts the
 * Cycle sequence, and OnActionOverride_Func applies the selected mode.
 */
using Evmeno;
using Evmeno.DynamicData;
using EventDriven;
using System;
using UnityEngine;

[AddComponentMenu("빨간공/액션모듈/오더인레이어 컨트롤")]
public class ActionModule_SpriteOrderControl_Script : ActionModule_Script
{
    public enum ControlMode
    {
        Fixed = 0,      // 고정 값 변경
        AddValue = 10,  // 현재 값에 더하기 / 빼기
        Cycle = 20,     // 순차 변경 (0 -> 1 -> 2)
        Toggle = 30     // 원래 순번에서 설정된 순번으로 토글
    }

    public const string Str = "오더인레이어 컨트롤";

    [SerializeField] private SpriteRenderer[] spriteRendererArr = new SpriteRenderer[0];
    /// <summary>
    /// Read only when spriteRendererArr has no entries; each provider's GetSrdr_Func supplies the
    /// renderer for its index.
    /// </summary>
    [SerializeField] private IGetSrdr[] iGetSrdrArr = new IGetSrdr[0];
    [SerializeField] private ControlMode controlMode;
    [SerializeField] private int fixedValue;
    [SerializeField] private int addValue = 1; // AddValue 모드일 때 더하거나 뺄 값
    [SerializeField] private int[] cycleValueArr = new int[] { 0, 1, 2 }; // Cycle 모드일 때 순환할 값
    [SerializeField] private int toggleValue = 5; // Toggle 모드일 때 적용할 값
    /// <summary>
    /// When non-empty, replaces the orders Init_Func would capture for Toggle to restore; entries
    /// are matched to renderers by index.
    /// </summary>
    [SerializeField] private int[] catchOriginalOrderArr = new int[0]; // Toggle 시 원래 값으로 돌리기 위함 혹은 Cycle 인덱스 시작용

    /// <summary>
    /// Next index into cycleValueArr; Activate_Func sets it back to zero.
    /// </summary>
    private int currentCycleIndex = 0;
    /// <summary>
    /// Starts false, so the first Toggle applies toggleValue and the second restores originals;
    /// Activate_Func does not reset it.
    /// </summary>
    private bool isToggleActive = false;
    private int[] originalOrderArr = new int[0];

    #region 전역 변수 모음
    public override PropComponentType GetComponentType => PropComponentType.SpriteOrderControl;
    /// <summary>
    /// Counts the array Foreach_Func walks: spriteRendererArr when it has entries, otherwise the
    /// providers.
    /// </summary>
    public int GetSrdrNum
    {
        get
        {
            if (Evmeno_Library.IsHave_Func(spriteRendererArr))
            {
                return spriteRendererArr.Length;
            }

            return this.iGetSrdrArr.Length;
        }
    } 
    #endregion

    public override void Init_Func(Prop_Script _propClass)
    {
        base.Init_Func(_propClass);

        if (Evmeno_Library.IsHave_Func(catchOriginalOrderArr) == false)
        {
            // One slot per renderer or provider, in the same order as the indices Foreach_Func
            // passes.
            this.originalOrderArr = new int[this.GetSrdrNum];

            // Passes true as _isOptional to the providers; a null renderer leaves its slot at 0.
            this.Foreach_Func((_i, _srdr) =>
            {
                if (_srdr == null)
                {
                    return;
                }

                this.originalOrderArr[_i] = _srdr.sortingOrder;
            }, true);
        }
        else
        {
            this.originalOrderArr = this.catchOriginalOrderArr;
        }
    }

    public override void Activate_Func()
    {
        base.Activate_Func();

        currentCycleIndex = 0;
    }

    protected override void OnActionOverride_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        int _targetValue = 0;

        switch (controlMode)
        {
            case ControlMode.Fixed:
                _targetValue = fixedValue;
                break;

            // Adds addValue to each renderer's own order and returns; with addValue -2, an order
            // of 5 becomes 3.
            case ControlMode.AddValue:
                this.Foreach_Func((_i, _srdr) =>
                {
                    _srdr.sortingOrder += addValue;
                });

                return;

            case ControlMode.Cycle:
                if (Evmeno_Library.IsHave_Func(cycleValueArr) == false)
                {
                    _targetValue = 0;
                    break;
                }

                // With {0, 1, 2}, the applied orders run 0, 1, 2, 0 and so on as the modulo wraps
                // the index.
                _targetValue = cycleValueArr[currentCycleIndex];
                currentCycleIndex = (currentCycleIndex + 1) % cycleValueArr.Length;
                break;

            case ControlMode.Toggle:
                // Flips before applying, then writes toggleValue or that index's stored original,
                // skipping null renderers.
                isToggleActive = !isToggleActive;

                this.Foreach_Func((_i, _srdr) =>
                {
                    if (_srdr == null)
                    {
                        return;
                    }

                    if (this.isToggleActive)
                    {
                        _srdr.sortingOrder = toggleValue;
                    }
                    else
                    {
                        _srdr.sortingOrder = originalOrderArr[_i];
                    }
                });

                return;
        }

        // Fixed and Cycle reach this point and give every renderer the same order.
        this.Foreach_Func((_i, _srdr) =>
        {
            _srdr.sortingOrder = _targetValue;
        });
    }

    /// <summary>
    /// spriteRendererArr takes precedence, so providers are not read while it has entries;
    /// _isOptional is forwarded only to the providers' GetSrdr_Func.
    /// </summary>
    private void Foreach_Func(Action<int, SpriteRenderer> _del, bool _isOptional = false)
    {
        if (Evmeno_Library.IsHave_Func(spriteRendererArr))
        {
            for (int _i = 0; _i < this.spriteRendererArr.Length; _i++)
            {
                SpriteRenderer _srdr = this.spriteRendererArr[_i];
                _del(_i, _srdr);
            }
        }
        else if (Evmeno_Library.IsHave_Func(iGetSrdrArr))
        {
            for (int _i = 0; _i < this.iGetSrdrArr.Length; _i++)
            {
                IGetSrdr _iGetSrdr = this.iGetSrdrArr[_i];
                _del(_i, _iGetSrdr.GetSrdr_Func(_isOptional));
            }
        }
    }
}
