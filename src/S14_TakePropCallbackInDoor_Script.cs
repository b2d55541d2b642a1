/*
 * Resolves which Prop_Script a door trigger currently holds and exposes that prop's transform,
 * rigidbody, sprite renderer, collider and input controller through the implemented interfaces. A
 * forced prop wins while its GameObject is active in the hierarchy. Otherwise the trigger
 * component's list is first pruned of props that are inactive or no longer overlapping. The cached
 * prop is then kept if it is still listed, and if not, the first listed prop becomes the new
 * cache. Every interface property, IsContain_Func and ClearCachedProp_Func run this pruning, so
 * each query sees the list as it stands at that moment.
 */
using UnityEngine;
using EventDriven;
using Evmeno.DynamicData;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using Evmeno;
using Evmeno.InputSystem;


public class S14_TakePropCallbackInDoor_Script : MonoBehaviour, InputController_Script.IGetInputController
                                                              , IGetTrf, IGetRigid, IGetSrdr, IGetCollider2D
{
    [SerializeField] private ConditionCompo_OnTrigger_Script conditionCompoOnTriggerScript;
    private Prop_Script propClass;
    /// <summary>
    /// Takes precedence over the trigger list only while it is non-null and active in the
    /// hierarchy; it is cleared by ClearForcedProp_Func or ClearCachedProp_Func.
    /// </summary>
    private Prop_Script forcedPropClass;

    public Transform TargetTrf => GetTriggeredPropClass_Func().transform;
    public Rigidbody2D GetRigid => GetTriggeredPropClass_Func().GetComponent<Rigidbody2D>();
    public SpriteRenderer GetSrdr_Func(bool _isOptional = false) => GetTriggeredPropClass_Func(_isOptional)?.GetSrdr;
    public Collider2D GetCollider2D => GetTriggeredPropClass_Func().GetCollision2D;
    public InputController_Script GetInputControllerClass => GetTriggeredPropClass_Func(true)?.GetComponent<InputController_Script>();

    public Prop_Script GetTriggeredPropClass_Func(bool _isOptional = false)
    {
        if (TryGetTriggeredProp_Func(out Prop_Script _propClass)) return _propClass;

        if (IsValidForcedProp_Func()) return forcedPropClass;

        return null;
    }


    /// <summary>
    /// Returns true together with the chosen prop. Selection is sticky: with the list [A, B] and B
    /// cached, B is returned until it leaves the list, and then A is chosen and cached.
    /// </summary>
    public bool TryGetTriggeredProp_Func(out Prop_Script _propClass)
    {
        _propClass = null;

        if (IsValidForcedProp_Func())
        {
            _propClass = forcedPropClass;
            return true;
        }

        if (conditionCompoOnTriggerScript == null) return false;

        RemoveInvalidTriggeredProp_Func();

        List<Prop_Script> _propList = conditionCompoOnTriggerScript.GetTriggeredPropList;

        if (!_propList.IsHave_Func()) // 충돌체가 없을때
        {
            propClass = null;
            return false;
        }

        else if (propClass != null && _propList.Contains(propClass))
        {
            _propClass = propClass;
            return true;
        }

        _propClass = _propList[0];
        propClass = _propClass;
        return _propClass != null;
    }


    private void RemoveInvalidTriggeredProp_Func()
    {
        List<Prop_Script> _propList = conditionCompoOnTriggerScript.GetTriggeredPropList;
        if (!_propList.IsHave_Func()) return;

        Collider2D _triggerCol = conditionCompoOnTriggerScript.GetComponent<Collider2D>();
        int _propCount = _propList.Count;
        // Iterates from the end so RemoveAt never shifts an index that is still to be visited.
        for (int i = _propCount - 1; i >= 0; i--)
        {
            Prop_Script _prop = _propList[i];
            if (!IsInvalidTriggeredProp_Func(_triggerCol, _prop)) continue;
            _propList.RemoveAt(i);
        }

        if (propClass == null) return;
        // The cached prop is dropped if it fails the same test or is not in the list, for example
        // one set through SetProp_Func that the trigger never reported.
        if (!IsInvalidTriggeredProp_Func(_triggerCol, propClass) && _propList.Contains(propClass)) return;
        propClass = null;
    }


    private bool IsInvalidTriggeredProp_Func(Collider2D _triggerCol, Prop_Script _propClass)
    {
        if (_propClass == null || !_propClass.gameObject.activeInHierarchy) return true;

        Collider2D _col = _propClass.GetCollision2D;
        // With no usable trigger collider, overlap cannot be tested, so a prop that is present and
        // active is kept rather than discarded.
        if (_triggerCol == null || !_triggerCol.enabled || !_triggerCol.gameObject.activeInHierarchy) return false;
        if (_col == null || !_col.enabled || !_col.gameObject.activeInHierarchy) return true;

        // Uses the physics distance query, so a prop whose collider has moved out of the trigger
        // counts as invalid even before the trigger list drops it.
        return !_triggerCol.Distance(_col).isOverlapped;
    }


    public bool IsContain_Func(Prop_Script _propClass)
    {
        if (_propClass == null || conditionCompoOnTriggerScript == null) return false;

        RemoveInvalidTriggeredProp_Func();

        List<Prop_Script> _propList = conditionCompoOnTriggerScript.GetTriggeredPropList;
        return _propList.IsHave_Func() && _propList.Contains(_propClass);
    }


    public void ClearCachedProp_Func()
    {
        propClass = null;
        forcedPropClass = null;

        if (conditionCompoOnTriggerScript == null) return;
        RemoveInvalidTriggeredProp_Func();
    }

    public void SetProp_Func(Prop_Script _propClass)
    {
        propClass = _propClass;
    }


    public void SetForcedProp_Func(Prop_Script _propClass)
    {
        forcedPropClass = _propClass;
        // Caching it as the ordinary prop as well keeps it selected after ClearForcedProp_Func, as
        // long as the trigger list still contains it.
        propClass = _propClass;
    }


    public void ClearForcedProp_Func()
    {
        forcedPropClass = null;
    }


    private bool IsValidForcedProp_Func()
    {
        return forcedPropClass != null && forcedPropClass.gameObject.activeInHierarchy;
    }
}
