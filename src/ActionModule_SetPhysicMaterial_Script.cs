/*
 * On each action, assigns the one dragMaterial to the sharedMaterial of every Collider2D in
 * colliderArr. Because sharedMaterial is set, only which material asset each collider references
 * changes, not the asset itself. Action type and data are ignored.
 */
using Evmeno;
using UnityEngine;

/// <summary>
/// 물리 매터리얼 세팅
/// </summary>
[AddComponentMenu("빨간공/액션모듈/물리 매터리얼 세팅")]
public class ActionModule_SetPhysicMaterial_Script : ActionModule_Script
{
    public const string Str = "물리 매터리얼 세팅";

    [UnityEngine.SerializeField] private UnityEngine.Collider2D[] colliderArr;
    [UnityEngine.SerializeField] private UnityEngine.PhysicsMaterial2D dragMaterial;
    public override PropComponentType GetComponentType => PropComponentType.SetPhysicMaterial;

    public override string GetCatchName => Str;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        for (int i = 0; i < colliderArr.Length; i++)
        {
            colliderArr[i].sharedMaterial = dragMaterial;
        }
    }
}
