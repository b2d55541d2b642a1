/*
 * Tracks the memory-gem recipe a Stage 15 prop has collected: a form key and sprite set by the
 * form pipe, a color set by the paint pipe, and whether it was baked. Bake success arrives as a
 * dynamic-data action and bake failure as a trigger key. In either case the stage, once assigned
 * through SetStageClass_Func, may claim the event first. Otherwise a per-cycle lock lets only the
 * first result of a bake cycle apply. IsMemoryGemRecipe_Func then compares the stored state with a
 * target recipe.
 */
using System.Collections.Generic;
using UnityEngine;
using Evmeno.DynamicData;
using Sirenix.OdinInspector;
using EventDriven;
using Evmeno;


/// <summary>
/// Stage 15 프롭 스크립트 - 기억석 생성을 위한 상태 관리 포함
/// </summary>
public class S15_Prop_Script : Prop_Script
{
    /// <summary>
    /// Maps the main sprite at bake time to the form key that is stored on success.
    /// </summary>
    [SerializeField] Dictionary<Sprite, string> formStateDic;
    public const string InputableKey = "조종가능";
    public const string BakeSuccessKey = "굽기성공";
    public const string BakeFailKey = "굽기실패";

    // 기억석 생성을 위한 상태 정보
    private string memoryGemFormKey = string.Empty;
    private Sprite memoryGemFormSprite;
    private PropColorType memoryGemColorType = default(PropColorType);
    private bool isBaked;
    /// <summary>
    /// Per-cycle lock, set by the first bake result and cleared by OnBakeCycleStart_Func or
    /// Activate_Func.
    /// </summary>
    private bool isBakeResultAppliedThisCycle;
    private S15_Stage_Script stageClass;


    public override void Activate_Func(DynamicData _dyData = null, PropColorType _colorType = default)
    {
        base.Activate_Func(_dyData, _colorType);

        // 초기화
        this.memoryGemFormKey = string.Empty;
        this.memoryGemFormSprite = null;
        this.memoryGemColorType = default(PropColorType);
        this.isBaked = false;
        this.isBakeResultAppliedThisCycle = false;
        // The stage reference is cleared too, so it must be set again through SetStageClass_Func
        // after each activation, or the stage hooks are skipped.
        this.stageClass = null;
    }


    public override void OnTriggerEnter_Func(IModuleHost _iTrigger, string _triggerKey = null)
    {
        if (_triggerKey == BakeFailKey)
        {
            if (stageClass != null && stageClass.TryHandleFirstBakeFailToRange_Func(this, _iTrigger)) return;
            if (!TryLockBakeResult_Func()) return;
        }

        // This check comes after the lock is taken, so a failure on an already baked prop is
        // dropped but still uses up the cycle's lock.
        if (isBaked && _triggerKey == BakeFailKey) return;

        base.OnTriggerEnter_Func(_iTrigger, _triggerKey);
    }


    public override void OnAction_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        if (_actionType == ActionType.DyDataCall && _dyData != null && _dyData.IsCompareKey_Func(BakeSuccessKey))
        {
            if (stageClass != null && stageClass.TryHandleFirstBakeSuccessToRange_Func(this)) return;

            TryApplyBakeSuccessFromCycle_Func();
            return;
        }

        base.OnAction_Func(_actionType, _dyData);
    }


    #region ApplyFunctions
    /// <summary>기억석 형태 설정</summary>
    public void SetMemoryGemForm_Func(string _formKey, Sprite _formSprite)
    {
        this.memoryGemFormKey = _formKey;
        this.memoryGemFormSprite = _formSprite;
    }


    /// <summary>기억석 색상 설정</summary>
    public void SetMemoryGemColorType_Func(PropColorType _colorType)
    {
        this.memoryGemColorType = _colorType;
    }


    /// <summary>굽기 사이클 시작</summary>
    public void OnBakeCycleStart_Func()
    {
        this.isBakeResultAppliedThisCycle = false;
    }


    public void SetStageClass_Func(S15_Stage_Script _stageClass)
    {
        this.stageClass = _stageClass;
    }


    public string GetStage15EventLogKey_Func()
    {
        var _propName = GetPropName;
        if (!_propName.IsNullOrWhiteSpace_Func()) return _propName;
        if (gameObject != null && !gameObject.name.IsNullOrWhiteSpace_Func()) return gameObject.name;
        return "S15_Prop";
    }


    public string GetStage15CraftOutputStateValue_Func()
    {
        var _form = !memoryGemFormKey.IsNullOrWhiteSpace_Func()
            ? memoryGemFormKey
            : memoryGemFormSprite != null ? memoryGemFormSprite.name : "None";
        // With form key "A", baked set and some color, the result reads "Form:A;Baked:True;Color:"
        // followed by the color enum's name. With neither a key nor a sprite, the form reads
        // "None".
        return $"Form:{_form};Baked:{isBaked};Color:{memoryGemColorType}";
    }


    /// <summary>굽기 성공 처리</summary>
    public bool TryApplyBakeSuccessFromCycle_Func()
    {
        if (!TryLockBakeResult_Func()) return false;

        DynamicData _dyData = DynamicData.Get(BakeSuccessKey);
        ApplyBakeSuccess_Func(_dyData);
        // Calls the base handler directly, so the override above does not intercept the success
        // again or offer it to the stage a second time.
        base.OnAction_Func(ActionType.DyDataCall, _dyData);
        return true;
    }


    /// <summary>굽기 실패 처리</summary>
    public bool TryApplyBakeFailFromCycle_Func(IModuleHost _iTrigger)
    {
        if (!TryLockBakeResult_Func()) return false;
        if (isBaked) return false;

        // Passing the fail key straight to the base handler bypasses this class's
        // OnTriggerEnter_Func, which would otherwise consult the stage and the lock again.
        base.OnTriggerEnter_Func(_iTrigger, BakeFailKey);
        stageClass?.OnStage15ProcessStepChangedEventLog_Func("Bake", GetStage15EventLogKey_Func(), "Applied");
        stageClass?.OnStage15BakeResultEventLog_Func(this, "Invalid");
        stageClass?.OnStage15CraftOutputStateEventLog_Func(this, "BakeFailed");

        return true;
    }
    #endregion


    #region OtherMethod
    private void ApplyBakeSuccess_Func(DynamicData _dyData)
    {
        this.isBaked = true;
        var _sprFormState = formStateDic.GetValue_Func(mainSrdr.sprite);

        SetMemoryGemForm_Func(_sprFormState, mainSrdr.sprite);
        if (_dyData != null) _dyData.SetValue_Func(_sprFormState);
        stageClass?.OnStage15ProcessStepChangedEventLog_Func("Bake", GetStage15EventLogKey_Func(), "Applied");
        stageClass?.OnStage15BakeResultEventLog_Func(this, "Proper");
        stageClass?.OnStage15CraftOutputStateEventLog_Func(this, "Baked");
    }


    private bool TryLockBakeResult_Func()
    {
        if (isBakeResultAppliedThisCycle) return false;
        isBakeResultAppliedThisCycle = true;
        return true;
    }
    #endregion


    /// <summary>기억석 조건 확인</summary>
    public bool IsMemoryGemRecipe_Func(string _targetFormKey, Sprite _targetFormSprite, PropColorType _targetColorType)
    {
        if (memoryGemColorType != _targetColorType) return false;

        bool _isFormMatch = false;

        // A non-empty key is tried first; the sprite is only consulted when the key is empty or
        // differs.
        if (!string.IsNullOrEmpty(_targetFormKey)) _isFormMatch = memoryGemFormKey == _targetFormKey;

        if (!_isFormMatch && _targetFormSprite != null)
        {
            _isFormMatch = memoryGemFormSprite == _targetFormSprite;
            // Falls back to the prop's current main sprite, so a prop whose form was never stored
            // can still match by how it looks. For example, target key "A", stored key "B", a
            // target sprite equal to mainSrdr.sprite and a matching color give true.
            if (!_isFormMatch) _isFormMatch = mainSrdr != null && mainSrdr.sprite == _targetFormSprite;
        }

        return _isFormMatch;
    }
}
