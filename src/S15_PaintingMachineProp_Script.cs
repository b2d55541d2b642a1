/*
 * Colors Stage 15 props with the paint pipe's current color. On activation and after each machine
 * animation, the current color from the circulating queue is looked up in the database define data
 * and applied to the machine renderers. When a Stage 15 prop enters the trigger, it receives a
 * success dynamic-data message keyed by the queue position and stores the color as its memory-gem
 * color. The parent stage then logs the step and tries to create a memory gem.
 */
using UnityEngine;
using EventDriven;
using Evmeno;
using Sirenix.OdinInspector;
using Evmeno.DynamicData;


/// <summary>
/// 파이프 2: 색칠 기억석 생성을 Stage에 전달
/// </summary>
public class S15_PaintingMachineProp_Script : S15_MachineProp_Script<PropColorType>
{
    [SerializeField] Animation anim;
    [SerializeField] SpriteRenderer[] machineSrdrArr;
    [SerializeField] S15_Stage_Script stageClass;


    public override void Activate_Func(DynamicData _dyData = null, PropColorType _colorType = default)
    {
        base.Activate_Func(_dyData, _colorType);
        Data<PropColorType> _data = this.dyDataKeyCQ.GetCurrentItem;
        SetColor_Func(_data.value);
        // Stop and Rewind before Play restart the animation from its first frame, even when it is
        // already playing.
        anim.Stop();
        anim.Rewind();
        anim.Play();
    }

    protected override void OnTriggerProp_Func(S15_Prop_Script _propClass, Data<PropColorType> _data)
    {
        base.OnTriggerProp_Func(_propClass, _data);

        // 색칠 성공 데이터 전송
        DynamicData _dyData = DynamicData.Get("색칠성공");
        
        // CirculateQueue에서 현재 사용 중인 인덱스를 가져옴
        string _dyDataKey = (dyDataKeyCQ.GetCirculateID + 1).ToString();
        // The key is one-based, so circulate ID 2 becomes "3"; no value is attached.
        _dyData.SetValue_Func(_dyDataKey, null);

        // 기억석 데이터에 색상 저장
        _propClass.OnSendDyData_Func(_dyData);
        _propClass.SetMemoryGemColorType_Func(_data.value);
        GetStageClass_Func()?.OnStage15ProcessStepChangedEventLog_Func("Paint", "Pipe_Color", "Applied");
        GetStageClass_Func()?.OnStage15PaintResultEventLog_Func(_propClass, "Painted");
        GetStageClass_Func()?.OnStage15CraftOutputStateEventLog_Func(_propClass, "Painted");
        
        // 기억석 생성 시도
        GetStageClass_Func()?.TryCreateMemoryGem_Func(_propClass);
    }


    protected override void OnMachineAniDone2_Func(PropColorType _value)
    {
        base.OnMachineAniDone2_Func(_value);

        SetColor_Func(_value);
        GetStageClass_Func()?.OnStage15ProcessStepChangedEventLog_Func("Paint", "Pipe_Color", "Selected");
    }


    private void SetColor_Func(PropColorType _value)
    {
        DB_DefineDataGroup.PropColorData _clrTypeData = DataBase_Manager.Instance.GetDefine.GetPropColorData_Func(_value);
        Color _clr = _clrTypeData.color;

        currentSrdr.color = _clr;
        // currentSrdr takes the full color including alpha, while the machine renderers go through
        // SetColorKeepAlpha_Func.
        foreach (var _srdr in machineSrdrArr) _srdr.SetColorKeepAlpha_Func(_clr);
    }


    private S15_Stage_Script GetStageClass_Func()
    {
        if (stageClass != null) return stageClass;

        stageClass = GetComponentInParent<S15_Stage_Script>();
        return stageClass;
    }


    public PropColorType GetCurrentColorType_Func()
    {
        var _currentData = GetCurrentData_Func();
        // Without a current queue entry the enum default is returned, which callers cannot tell
        // apart from a real entry holding that value.
        if (_currentData == null) return default(PropColorType);
        return _currentData.value;
    }


}
