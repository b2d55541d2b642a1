/*
 * Passes when the target object's layer is in the chosen mask, or is not in it when shouldMatch is
 * false. Without a target, it always fails.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionModule_CheckLayer_Script : ConditionModule_Script
{
    public new const string Str = "레이어 확인?";

    [SerializeField]
    LayerMask compareLayerMask = 1;
    [SerializeField]
    GameObject targetObj = null;
    [SerializeField]
    bool shouldMatch = true;

    public override CompoConditionType GetConditionType => CompoConditionType.CheckLayer;
    public override string GetCatchName => Str;

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {

    }

    public override bool IsLogicallyTrue_Func()
    {
        if (targetObj == null) return false;

        // Example: layer 8 gives mask 256; with compareLayerMask covering layers 0 and 8 (257),
        // the AND is 256, so the layer matches.
        int layerMask = 1 << targetObj.layer;
        bool result = (layerMask & compareLayerMask) != 0;

        return result == shouldMatch;
    }
}
