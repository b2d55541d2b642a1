/*
 * Counts the props currently inside this object's 2D trigger and passes when that count satisfies
 * conditionData, which defaults to comparing against 1 with CompareType.More. Unity's trigger
 * enter and exit callbacks add and remove props, log each attempt to S12_RuntimeTrace, and raise
 * OnPropEntered or OnPropExited. Before the list is counted, returned or messaged, destroyed props
 * and memory gems already acquired for the current stage are pruned. The same list also serves as
 * a prop list, a count provider and a target for forwarded dynamic data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionCompo_OnTrigger_Script : MonoBehaviour, IConditionComponent, ILogic_C, ICatch_C, IPropList, ICountProvider, IReceiveDyData
{
    public const string Str = "트리거 들어옴?";

    [SerializeField]
    CompareDataInt conditionData = new CompareDataInt(1, CompareType.More);
    [SerializeField]
    GameObject specificTargetObj = null;
    [SerializeField]
    List<Prop_Script> triggeredPropList = new List<Prop_Script>();

    bool hasTriggeredOnce = false;

    public event Action<ConditionCompo_OnTrigger_Script, Prop_Script> OnPropEntered;
    public event Action<ConditionCompo_OnTrigger_Script, Prop_Script> OnPropExited;

    GameObject ICatch_C.GetObj => gameObject;
    public string GetCatchName => Str;

    public CompoConditionType GetConditionType => CompoConditionType.Count;

    public List<Prop_Script> GetTriggeredPropList => triggeredPropList;

    public void Init_Func(Prop_Script _propClass)
    {
        Activate_Func();
    }

    public void Activate_Func()
    {

    }

    public void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {

    }

    public bool IsLogicallyTrue_Func()
    {
        // Pruning first keeps destroyed or collected props from inflating the count.
        PruneStaleTriggeredPropList_Func();

        int currentTriggeredCount = GetTriggeredPropList.Count;
        bool result = conditionData.IsCompare_Func(currentTriggeredCount);

        return result;
    }


    void OnTriggerEnter2D(Collider2D _other)
    {
        // The collider may sit on a child of the prop, so resolution also searches parent objects.
        Prop_Script enteredProp = ResolveProp_Func(_other);

        if (enteredProp == null) return;

        // When a specific target is set, only a collider on that exact object counts, even if the
        // collider resolves to a prop.
        if (specificTargetObj != null && _other.gameObject != specificTargetObj)
        {
            S12_RuntimeTrace.TryRecordConditionTrigger_Func(this, enteredProp, "EnterSkipped", "specific_target_mismatch", false, GetTriggeredPropList.Count, GetTriggeredPropList.Count);
            return;
        }


        int beforeCount = GetTriggeredPropList.Count;

        // Duplicates are refused, so a prop whose several colliders enter is counted once.
        if (GetTriggeredPropList.Contains(enteredProp))
        {
            S12_RuntimeTrace.TryRecordConditionTrigger_Func(this, enteredProp, "EnterSkipped", "already_contained", true, beforeCount, beforeCount);
            return;
        }

        GetTriggeredPropList.Add(enteredProp);
        hasTriggeredOnce = true;
        S12_RuntimeTrace.TryRecordConditionTrigger_Func(this, enteredProp, "EnterAccepted", "added", false, beforeCount, GetTriggeredPropList.Count);

        OnPropEntered?.Invoke(this, enteredProp);
    }

    void OnTriggerExit2D(Collider2D _other)
    {
        Prop_Script exitedProp = ResolveProp_Func(_other);
        int beforeCount = GetTriggeredPropList.Count;

        // This check comes before the null check, so the skip is logged even for colliders with no
        // prop. A prop switched off while inside therefore stays listed until pruning removes it.
        if (!_other.gameObject.activeSelf)
        {
            S12_RuntimeTrace.TryRecordConditionTrigger_Func(this, exitedProp, "ExitSkipped", "collider_inactive", exitedProp != null && GetTriggeredPropList.Contains(exitedProp), beforeCount, beforeCount);
            return;
        }

        if (exitedProp == null) return;

        if (GetTriggeredPropList.Contains(exitedProp))
        {
            GetTriggeredPropList.Remove(exitedProp);
            S12_RuntimeTrace.TryRecordConditionTrigger_Func(this, exitedProp, "ExitAccepted", "removed", true, beforeCount, GetTriggeredPropList.Count);
            OnPropExited?.Invoke(this, exitedProp);
        }
        else S12_RuntimeTrace.TryRecordConditionTrigger_Func(this, exitedProp, "ExitSkipped", "not_contained", false, beforeCount, beforeCount);
    }
        
    Prop_Script ResolveProp_Func(Collider2D _other)
    {
        if (_other == null) return null;

        Prop_Script prop = _other.GetComponent<Prop_Script>();
        if (prop != null) return prop;

        return _other.GetComponentInParent<Prop_Script>();
    }

    void PruneStaleTriggeredPropList_Func()
    {
        if (!triggeredPropList.IsHave_Func(1)) return;

        // Iterates backwards so RemoveAt does not shift the indices still to be visited.
        for (int i = triggeredPropList.Count - 1; i >= 0; i--)
        {
            Prop_Script prop = triggeredPropList[i];

            // Unity's overloaded == treats destroyed props as null, so they drop out here.
            if (prop == null || (prop is MemoryGem_Script && IngameSystem_Manager.Instance.IsAcquiredMemoryGemForCurrentStage)) triggeredPropList.RemoveAt(i);
        }
    }

    public List<Prop_Script> GetPropList_Func()
    {
        PruneStaleTriggeredPropList_Func();

        return GetTriggeredPropList;
    }

    public int GetCurrentCount_Func()
    {
        PruneStaleTriggeredPropList_Func();

        return triggeredPropList.Count;
    }

    /// <summary>
    /// Sends the data as a DyDataCall action to each listed prop, after pruning.
    /// </summary>
    public void OnSendDyData_Func(DynamicData _dydata)
    {
        PruneStaleTriggeredPropList_Func();

        foreach (Prop_Script prop in triggeredPropList)
        {
            prop.OnAction_Func(ActionType.DyDataCall, _dydata);
        }
    }
}
