/*
 * On each handled action, writes one layer number either to a single collider's object or to every
 * object under the prop, then passes the layers, mode and sorting order to a trace recorder.
 */
using Evmeno;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Moves the prop, or only the target collider's object, onto another physics layer.
/// </summary>
[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class PropCompo_PhysicLayer_Script : ActionModule_Script
{
    public const string Str = "물리 레이어";

    [SerializeField, IntToLayer] private int layer;
    [SerializeField] private Collider2D targetCollider;
    [SerializeField] private bool isOnlyTargetColliderLayerChange;

    public override PropComponentType GetComponentType => PropComponentType.PhysicLayer;
    public override string GetCatchName => Str;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        if (isOnlyTargetColliderLayerChange)
        {
            targetCollider.gameObject.layer = layer;
        }
        else
        {
            // Passing true includes inactive children, and the prop's own Transform is among the
            // results, so hidden parts and the prop root move too.
            foreach (Transform trf in propClass.GetComponentsInChildren<Transform>(true))
            {
                trf.gameObject.layer = layer;
            }
        }

        SortingGroup sortingGroup = propClass.GetComponent<SortingGroup>();
        // The prop's layer is read after the change: in whole-prop mode it equals layer, in
        // target-only mode it stays as it was unless the target collider is on the prop root.
        RedBallPropPhysicsTrace.RecordStage008TissuePhysicLayer_Func(
            this,
            propClass,
            _actionType,
            propClass.gameObject.layer,
            layer,
            targetCollider,
            isOnlyTargetColliderLayerChange,
            sortingGroup != null,
            propClass.GetSortingGroupOrder_Func());
    }
}
