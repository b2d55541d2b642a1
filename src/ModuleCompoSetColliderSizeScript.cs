/*
 * Resizes a 2D collider when the action fires, deferring the work through Coroutine_C.Invoke_Func
 * with a delay argument of 0. With a SpriteRenderer assigned, the collider is fitted to it through
 * OnResize_Func scaled by sizeRate; without one, OnEncapsulate_Func is used. Afterwards, a box
 * collider's edge radius can optionally be zeroed.
 */
using Evmeno;
using UnityEngine;

/// <summary>
/// 콜라이더 크기 설정
/// </summary>
[AddComponentMenu("빨간공/액션모듈/콜라이더 크기 설정")]
public class ModuleCompoSetColliderSizeScript : ActionModule_Script
{
    public const string Str = "콜라이더 크기 설정";

    [UnityEngine.SerializeField] private UnityEngine.Collider2D targetCollider;
    [UnityEngine.SerializeField] private UnityEngine.SpriteRenderer targetSrdr;
    [UnityEngine.SerializeField] private bool allowOnce;

    [UnityEngine.SerializeField] private float sizeRate = 1;
    [UnityEngine.SerializeField] private bool isBoxColEdgeRadius;

    public override PropComponentType GetComponentType => PropComponentType.SetColliderSize;

    public override string GetCatchName => Str;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        Coroutine_C.Invoke_Func(() =>
        {
            if (targetSrdr != null)
            {
                targetCollider.OnResize_Func(targetSrdr, sizeRate);
            }
            else
            {
                targetCollider.OnEncapsulate_Func();
            }

            // Runs after the resize step, so the zero radius is what remains; other collider types
            // are left untouched.
            if(isBoxColEdgeRadius)
            {
                if (targetCollider is BoxCollider2D boxCol)
                {
                    boxCol.edgeRadius = 0f;
                }
            }

        }, 0);
    }
}
