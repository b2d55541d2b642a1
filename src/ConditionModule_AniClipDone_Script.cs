using Evmeno;
using Evmeno.DynamicData;
using EventDriven;
using UnityEngine;

/// <summary>
/// 애니메이션 재생이 끝났는지에 대한 컨디션
/// </summary>
[AddComponentMenu("빨간공/조건모듈/애니 클립 완료?")]
public class ConditionModule_AniClipDone_Script : ConditionModule_Script
{
    /// <summary>
    /// Records the name of a finished clip and reports whether it matches compareAniClip.
    /// </summary>
    public const string Str = "애니 클립 완료?";
    [SerializeField] private AnimationClip compareAniClip = default;
    private string doneAniClipName = string.Empty;

    #region 전역 변수 모음
    public override CompoConditionType GetConditionType => CompoConditionType.CheckAniClipDone;
    public override string GetCatchName => Str;
    #endregion

    /// <summary>
    /// 전달 받은 컨디션에 대한 실행
    /// 컨디션의 실행은 해당 함수를 통해 진행되어야한다.
    /// </summary>
    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        // Only AniDone events whose key names the AniChange completion callback are accepted.
        if (_actionType != ActionType.AniDone)
        {
            return;
        }

        if (_dyData == null)
        {
            return;
        }

        if (Evmeno_Library.IsCompare_Func(_dyData.dataKey, nameof(ActionModule_AniChange_Script.CallDel_OnAnimationComplete_Func)) == false)
        {
            return;
        }

        // 애니메이션 이름이 있는지 체크
        // 끝난 거지 변경된 거 아님.
        if (_dyData.TryGetValue<DynamicValueStr>(0, out var doneAniClipName) == false)
        {
            return;
        }

        // The name is kept until IsLogicallyTrue_Func reads it, so each completion can satisfy at
        // most one check.
        this.doneAniClipName = doneAniClipName.value;
    }

    /// <summary>
    /// 받은 컨디션에 대한 논리가 참인가, 비교 리스트에 있는가.
    /// </summary>
    public override bool IsLogicallyTrue_Func()
    {
        var _isLogicallyTrue = Evmeno_Library.IsCompare_Func(this.doneAniClipName, this.compareAniClip.name);
        // Consumed on read, so a second check without a new completion returns false.
        this.doneAniClipName = null;
        return _isLogicallyTrue;
    }
}
