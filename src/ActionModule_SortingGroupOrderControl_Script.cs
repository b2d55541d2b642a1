/*
 * Changes the sortingOrder of a set of SortingGroup components each time an action arrives, in one
 * of four inspector-chosen modes. Init_Func records each group's starting order, or takes
 * catchOriginalOrderArr instead, so Toggle can restore it. Activate_Func restarts the Cycle
 * sequence. Every mode reaches the groups through Foreach_Func, which hands each group to a
 * callback with its index.
 */
using Evmeno;
using Evmeno.DynamicData;
using EventDriven;
using System;
using UnityEngine;
using UnityEngine.Rendering;

[AddComponentMenu("빨간공/액션모듈/소팅그룹 오더 컨트롤")]
public class ActionModule_SortingGroupOrderControl_Script : ActionModule_Script
{
    public enum ControlMode
    {
        Fixed = 0,      // 고정 값 변경
        AddValue = 10,  // 현재 값에 더하기 / 빼기
        Cycle = 20,     // 순차 변경 (0 -> 1 -> 2)
        Toggle = 30     // 원래 순번에서 설정된 순번으로 토글
    }

    public const string Str = "소팅그룹 오더 컨트롤";

    [SerializeField] private SortingGroup[] sortingGroupArr = new SortingGroup[0];
    [SerializeField] private ControlMode controlMode;
    [SerializeField] private int fixedValue;
    [SerializeField] private int addValue = 1; // AddValue 모드일 때 더하거나 뺄 값
    [SerializeField] private int[] cycleValueArr = new int[] { 0, 1, 2 }; // Cycle 모드일 때 순환할 값
    [SerializeField] private int toggleValue = 5; // Toggle 모드일 때 적용할 값
    /// <summary>
    /// When non-empty, Init_Func uses this array as the restore values instead of reading the
    /// groups; entries are matched to groups by index.
    /// </summary>
    [SerializeField] private int[] catchOriginalOrderArr = new int[0]; // Toggle 시 원래 값으로 돌리기 위함 혹은 Cycle 인덱스 시작용

    /// <summary>
    /// Position in cycleValueArr for the next Cycle action; Activate_Func sets it back to zero.
    /// </summary>
    private int currentCycleIndex = 0;
    /// <summary>
    /// Starts false, so the first Toggle applies toggleValue and the second restores originals;
    /// Activate_Func does not reset it.
    /// </summary>
    private bool isToggleActive = false;
    private int[] originalOrderArr = new int[0];

    #region 전역 변수 모음
    public override PropComponentType GetComponentType => PropComponentType.SortingGroupOrderControl;
    public int GetSortingGroupNum
    {
        get
        {
            if (Evmeno_Library.IsHave_Func(sortingGroupArr))
            {
                return sortingGroupArr.Length;
            }

            return 0;
        }
    }
    #endregion

    public override void Init_Func(Prop_Script _propClass)
    {
        base.Init_Func(_propClass);

        if (!Evmeno_Library.IsHave_Func(catchOriginalOrderArr))
        {
            // Sized to the group count so the index Foreach_Func passes lines up with this array.
            this.originalOrderArr = new int[this.GetSortingGroupNum];

            this.Foreach_Func((_i, _sortingGroup) =>
            {
                this.originalOrderArr[_i] = _sortingGroup.sortingOrder;
            });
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

            // AddValue shifts each group from its own order and returns, skipping the shared
            // assignment at the end; with addValue 1, orders 3 and 7 become 4 and 8.
            case ControlMode.AddValue:
                this.Foreach_Func((_i, _sortingGroup) =>
                {
                    _sortingGroup.sortingOrder += addValue;
                });

                return;

            case ControlMode.Cycle:
                if (!Evmeno_Library.IsHave_Func(cycleValueArr))
                {
                    // When IsHave_Func reports no cycle values, order 0 is applied to every group.
                    _targetValue = 0;
                    break;
                }

                // With {0, 1, 2}, successive actions apply 0, 1, 2, then the modulo wraps the
                // index back to 0.
                _targetValue = cycleValueArr[currentCycleIndex];
                currentCycleIndex = (currentCycleIndex + 1) % cycleValueArr.Length;
                break;

            case ControlMode.Toggle:
                // Flips the state first, then writes toggleValue or that index's saved original to
                // each group, and returns.
                isToggleActive = !isToggleActive;

                this.Foreach_Func((_i, _sortingGroup) =>
                {
                    if (this.isToggleActive)
                    {
                        _sortingGroup.sortingOrder = toggleValue;
                    }
                    else
                    {
                        _sortingGroup.sortingOrder = originalOrderArr[_i];
                    }
                });

                return;
        }

        // Fixed and Cycle fall through to here and give every group the same _targetValue.
        this.Foreach_Func((_i, _sortingGroup) =>
        {
            _sortingGroup.sortingOrder = _targetValue;
        });
    }

    /// <summary>
    /// Calls _del with each index and group in array order, entries included even if null; does
    /// nothing when IsHave_Func rejects the array.
    /// </summary>
    private void Foreach_Func(Action<int, SortingGroup> _del)
    {
        if (Evmeno_Library.IsHave_Func(this.sortingGroupArr))
        {
            for (int _i = 0; _i < this.sortingGroupArr.Length; _i++)
            {
                SortingGroup _sortingGroup = this.sortingGroupArr[_i];
                _del(_i, _sortingGroup);
            }
        }
    }
}
