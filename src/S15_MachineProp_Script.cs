using System;
using EventDriven;
using UnityEngine;
using Evmeno;
using Evmeno.DataStructure;
using Evmeno.DynamicData;
using Evmeno.CatchInterface;
using Sirenix.OdinInspector;


/// <summary>
/// 그룹3을 위한 머신 프롭 스크립트입니다.
/// 파이프의 현재 상태를 가지고 있으며, S15_Prop_Script 프롭이 파이프 트리거 영역에 진입하면, 현재 파이프 기믹을 발동시킵니다.
/// 파이프에 대한 정보는 Data 클래스와 CirculateQueue 자료구조에 저장됩니다.
/// 본 클래스는 기반 클래스이며, 파이프 기믹을 구현하기 위해서는 본 클래스를 상속받아 구현해야 합니다.
/// </summary>
/// <typeparam name="T"> Data 클래스의 제너릭 타입입니다. </typeparam>
public class S15_MachineProp_Script<T> : Prop_Script, IReceiveDyData, ICatch_C
{
    #region 멤버변수.
    [SerializeField] protected SpriteRenderer currentSrdr;
    [SerializeField] ConditionCompo_OnTrigger_Script onTrigger;
    #endregion



    #region 기본 메서드.
    /// <summary>
    /// Sealed so every subclass receives entries only through OnTriggerProp_Func and only for
    /// S15_Prop_Script props; anything else is ignored.
    /// </summary>
    public sealed override void OnTriggerEnter_Func(IModuleHost _iTrigger, string _triggerKey = null)
    {
        base.OnTriggerEnter_Func(_iTrigger, _triggerKey);
        S15_Prop_Script _itemClass = _iTrigger as S15_Prop_Script;
        if (_itemClass != null)
        {
            // Uses the queue's current item, meaning the pipe state shown at the moment of entry
            // rather than one chosen later.
            Data<T> _data = this.dyDataKeyCQ.GetCurrentItem;
            OnTriggerProp_Func(_itemClass, _data);
        }
    }

    protected virtual void OnTriggerProp_Func(S15_Prop_Script _propClass, Data<T> _data)
    {
        
    }

    protected bool IsAnyS15PropInTrigger_Func()
    {
        if (onTrigger == null) return false;

        var _propList = onTrigger.GetPropList_Func();
        if (_propList == null) return false;

        foreach (var _prop in _propList)
        {
            if (_prop is S15_Prop_Script) return true;
        }

        return false;
    }


    public void CallAni_OnMachineAniDone_Func()
    {
        // Advances the circular queue before notifying subclasses, so they receive the state that
        // is now current.
        Data<T> _data = dyDataKeyCQ.Dequeue_Func(false, true);
        OnMachineAniDone2_Func(_data.value);
    }


    protected virtual void OnMachineAniDone2_Func(T _value)
    {

    }
    #endregion


    #region 클래스.
    [Serializable]
    public class Data<T1>
    {
        public string key;
        public T1 value;
    }
    #endregion


    #region 자료구조.
    [SerializeField] protected CirculateQueue<Data<T>> dyDataKeyCQ;
    #endregion


    #region 공용 메서드.
    /// <summary>
    /// Returns null when no queue is assigned; subclasses check for this before reading the value.
    /// </summary>
    public Data<T> GetCurrentData_Func()
    {
        return dyDataKeyCQ?.GetCurrentItem;
    }
    #endregion
}
