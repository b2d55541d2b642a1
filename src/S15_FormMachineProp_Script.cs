/*
 * Applies the form pipe's current queue entry to a Stage 15 prop that enters its trigger. The
 * entry's key and sprite are stored as the prop's memory-gem form, and a dynamic-data event
 * carries the key. The parent stage then logs the step and is asked to try creating a memory gem.
 * When the machine animation finishes, the renderer of the newly dequeued entry is tinted onColor
 * and the previous one is reset to white.
 */
using UnityEngine;

/// <summary>
/// 파이프 3: 형태 기억석 생성을 Stage에 전달
/// </summary>
public class S15_FormMachineProp_Script : S15_MachineProp_Script<SpriteRenderer>
{
    [SerializeField] private string dyDatakey = "형태";
    [SerializeField] private Color onColor;
    [SerializeField] S15_Stage_Script stageClass;


    protected override void OnTriggerProp_Func(S15_Prop_Script _propClass, Data<SpriteRenderer> _data)
    {
        base.OnTriggerProp_Func(_propClass, _data);

        // 기억석 데이터에 형태 저장
        _propClass.SetMemoryGemForm_Func(_data.key, _data.value != null ? _data.value.sprite : null);
        _propClass.CallEvtToDyData_Func(dyDatakey, _data.key);
        GetStageClass_Func()?.OnStage15ProcessStepChangedEventLog_Func("Form", "Pipe_Form", "Applied");
        GetStageClass_Func()?.OnStage15MachineHitResultEventLog_Func(_propClass, "Pipe_Form", "Hit");
        GetStageClass_Func()?.OnStage15CraftOutputStateEventLog_Func(_propClass, "FormChanged");

        // 기억석 생성 시도
        GetStageClass_Func()?.TryCreateMemoryGem_Func(_propClass);
    }


    protected override void OnMachineAniDone2_Func(SpriteRenderer _value)
    {
        base.OnMachineAniDone2_Func(_value);

        // currentSrdr is the renderer highlighted by the previous selection, so it is reset before
        // being replaced.
        currentSrdr.color = Color.white;
        _value.color = onColor;
        currentSrdr = _value;
        GetStageClass_Func()?.OnStage15ProcessStepChangedEventLog_Func("Form", "Pipe_Form", "Selected");
        var _spr = _value != null && _value.sprite != null ? _value.sprite.name : "Unknown";
        GetStageClass_Func()?.OnStage15MachineHitResultEventLog_Func("Pipe_Form", _spr, IsAnyS15PropInTrigger_Func() ? "Hit" : "Invalid");
    }


    public bool IsCurrentMemoryGemForm_Func(string _formKey, Sprite _formSprite)
    {
        var _currentData = GetCurrentData_Func();
        if (_currentData == null) return false;

        // A non-empty key decides alone: with key "A" and current key "B" the result is false
        // whatever sprite is passed. With an empty key and a null sprite, any current entry
        // matches.
        if (!string.IsNullOrEmpty(_formKey)) return _currentData.key == _formKey;

        Sprite _currentFormSprite = _currentData.value != null ? _currentData.value.sprite : null;
        if (_formSprite != null && _currentFormSprite != _formSprite) return false;

        return true;
    }


    private S15_Stage_Script GetStageClass_Func()
    {
        // The parent lookup is cached once found; while none exists it repeats on each call, and
        // callers skip the stage work through their null checks.
        if (stageClass != null) return stageClass;

        stageClass = GetComponentInParent<S15_Stage_Script>();
        return stageClass;
    }
}
