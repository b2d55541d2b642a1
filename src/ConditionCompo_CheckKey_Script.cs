using EventDriven;
using Evmeno;
using Evmeno.DynamicData;
using Evmeno.CatchInterface;
using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// 키값을 일치 시키는지 확인하는 컨디션
/// </summary>
[AddComponentMenu("빨간공/조건모듈/체크키 확인?")]
public class ConditionCompo_CheckKey_Script : SerializedMonoBehaviour, IConditionComponent, ILogic_C, ICatch_C, ICheckKey
{
    /// <summary>
    /// True when the key received from a trigger equals this condition's own check key.
    /// </summary>
    public const string Str = "체크키 확인?";

    [SerializeField] private string checkKey = default;
    [SerializeField] private ICheckKey iCheckKey = default;
    private string receivedCheckKey = string.Empty;
    /// <summary>
    /// A linked ICheckKey overrides the local string, letting several conditions share one key.
    /// </summary>
    public string GetCheckKey => iCheckKey == null ? this.checkKey : this.iCheckKey.GetCheckKey;
    #region 전역 변수 모음
    public CompoConditionType GetConditionType => CompoConditionType.CheckKey;
    GameObject ICatch_C.GetObj => this.gameObject;
    public string GetCatchName => "체크키 확인?_" + this.GetCheckKey;
    #endregion

    #region ILogic_C
    public void Init_Func(Prop_Script _propClass)
    {
        // Init only calls Deactivate, whose body is empty.
        this.Deactivate_Func(true);
    }

    /// <summary>
    /// 활성화 시점에서 이전에 받았던 체크 키를 제거한다.
    /// </summary>
    public void Activate_Func()
    {
        this.receivedCheckKey = string.Empty;
    }

    /// <summary>
    /// 액션 타입으로 들어왔을 때 동적 키에 해당 문자열이 있는 경우, 변수에 할당함.
    /// </summary>
    public void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        if(PropTrigger_Script.TryOnAction_Func(base.transform, _actionType, _dyData, 
            out var _iModuleHost, out var _compareHostKey) == false)
        {
            return;
        }

        // Stores the sender's key. Events that PropTrigger_Script rejects leave the previous value
        // in place.
        this.receivedCheckKey = _compareHostKey;
    }

    /// <summary>
    /// 동적 컨디션 키가 할당되어 있어서, 둘이 같으면 참을 반환한다.
    /// </summary>
    public bool IsLogicallyTrue_Func()
    {
        var _isLogicallyTrue = Evmeno_Library.IsCompare_Func(GetCheckKey, this.receivedCheckKey);
        // Consumed on read, so a key can satisfy a check only once.
        this.receivedCheckKey = null;
        return _isLogicallyTrue;
    }
    #endregion

    #region ICatch_C
    public void Deactivate_Func(bool _isInit = false)
    {
    }
    #endregion
}
