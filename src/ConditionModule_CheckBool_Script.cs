/*
 * Returns a boolean read under boolKey from an IGetBool source, and fails when no source is found.
 * Sources are tried in a fixed order: the CatchInterface, the MonoBehaviour field, the directly
 * serialized interface, and then the last source found. Each success updates that cache. Incoming
 * actions are ignored.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionModule_CheckBool_Script : ConditionModule_Script
{
    public new const string Str = "조건 체크(불)";

    [SerializeField]
    CatchInterface<IGetBool> getBoolTarget;
    [SerializeField]
    MonoBehaviour iGetBoolBehaviour = null;
    [SerializeField]
    IGetBool iGetBool = null;
    /// <summary>
    /// Not serialized, so it starts empty each session and holds only a source found by an earlier
    /// call.
    /// </summary>
    [System.NonSerialized]
    IGetBool cachedGetBool = null;


    [SerializeField]
    string boolKey = null;

    public override CompoConditionType GetConditionType => CompoConditionType.CheckBool;

    public override string GetCatchName => Str;

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {

    }

    public override bool IsLogicallyTrue_Func()
    {
        if (!TryGetBoolTarget_Func(out IGetBool target)) return false;

        bool result = target.GetBool_Func(boolKey);

        return result;
    }

    bool TryGetBoolTarget_Func(out IGetBool _target)
    {
        _target = null;

        if (getBoolTarget != null && getBoolTarget.Get != null)
        {
            _target = getBoolTarget.Get;
            cachedGetBool = _target;
            return true;
        }

        // An assigned behaviour that does not implement IGetBool ends the search with failure and
        // clears the cache, so the later sources are not consulted.
        if (iGetBoolBehaviour != null)
        {
            if (iGetBoolBehaviour is IGetBool behaviorGetBool)
            {
                _target = behaviorGetBool;
                cachedGetBool = _target;
                return true;
            }

            cachedGetBool = null;
            return false;
        }

        if (iGetBool != null)
        {
            // 씬에서 assign 된 경우
            _target = iGetBool;
            cachedGetBool = _target;
            return true;
        }

        if (cachedGetBool != null)
        {
            // 한 번 가져왔으면 재사용
            _target = cachedGetBool;
            return true;
        }

        return false;
    }
}
