/*
 * Measures a collision power for the prop and passes when that power satisfies the main comparison
 * and, if set, the additional one. OnCondition_Func searches the action's dynamic data for a
 * collision or collider. It then stores the larger of the collision's reported power and an
 * estimate made from the prop's collider or rigidbody. Init_Func fills in a default rigidbody or
 * collider, and Activate_Func zeroes the stored power. OverrideComparePower_Func replaces the main
 * threshold while keeping its compare type.
 */
using UnityEngine;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/조건모듈/" + Str)]
public class ConditionModule_CollisionPower_Script : ConditionModule_Script
{
    public new const string Str = "충돌 파워 확인?";

    [SerializeField]
    CompareDataFloat comparePower;
    [SerializeField]
    CompareDataFloat additionalComparePower;
    [SerializeField]
    Rigidbody2D targetRb = null;
    [SerializeField]
    Collider2D targetCol = null;

    /// <summary>
    /// Kept between evaluations; only Activate_Func or the next measured hit changes it.
    /// </summary>
    float currentCollisionPower = 0;
    float hitTime = 0f;
    bool isComparePowerOverride = false;
    float overrideComparePower = 0f;

    public override CompoConditionType GetConditionType => CompoConditionType.CollisionPower;

    public override string GetCatchName => Str;

    public float GetComparePowerValue => isComparePowerOverride ? overrideComparePower : comparePower.GetValue;
    public float GetCurrentCollisionPower => currentCollisionPower;

    public void OverrideComparePower_Func(float _comparePower)
    {
        isComparePowerOverride = true;
        overrideComparePower = _comparePower;
    }

    public override void Init_Func(Prop_Script _propClass)
    {
        base.Init_Func(_propClass);

        TryCacheDefaultTarget_Func();
    }

    public override void Activate_Func()
    {
        base.Activate_Func();

        currentCollisionPower = 0;
        hitTime = 0f;
    }

    public override void OnCondition_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        Collision2D col = null;
        Collider2D collidedCollider = null;

        // Hits that arrive while this component or its object is disabled are ignored.
        if (!isActiveAndEnabled || !gameObject.activeInHierarchy) return;
        if (_dyData == null) return;

        // A Collision2D entry wins and stops the search. A Collider2D entry is kept, but later
        // entries can replace it.
        foreach (DynamicValue value in _dyData.dyValueList)
        {
            if (value.GetValueType == DynamicValueType.Collision2D)
            {
                DynamicValueCollision2D v = value as DynamicValueCollision2D;

                if (v == null) continue;

                col = v.value;
                if (col == null) continue;

                collidedCollider = col.collider;
                break;
            }

            if (value.GetValueType == DynamicValueType.Collider2D)
            {
                DynamicValueCollider2D v = value as DynamicValueCollider2D;

                if (v != null) collidedCollider = v.value;
            }
        }

        float actualCollisionPower = 0f;
        // The reported power is computed here but discarded if no collider was found, because the
        // method then returns.
        if (col != null) actualCollisionPower = Evmeno_Library.GetCollisionPower_Func(col, out _);

        // Without a collider, the power stored from an earlier hit is left as it was.
        if (collidedCollider == null) return;

        float estimatedCollisionPower = 0f;
        Vector2 estimatedCollisionVector = default;

        // The collider target is preferred over the rigidbody. With neither, the estimate stays 0
        // and only the reported power counts.
        if (targetCol != null)
            estimatedCollisionPower = Evmeno_Library.GetEstimatedCollisionPower_Func(targetCol, collidedCollider, out estimatedCollisionVector);
        else if (targetRb != null)
            estimatedCollisionPower = Evmeno_Library.GetEstimatedCollisionPower_Func(targetRb, collidedCollider, out estimatedCollisionVector);

        currentCollisionPower = Mathf.Max(actualCollisionPower, estimatedCollisionPower);
    }

    public override bool IsLogicallyTrue_Func()
    {
        float collisionPower = currentCollisionPower;

        if (!IsComparePower_Func(collisionPower)) return false;

        // An additional threshold of exactly 0 turns the second comparison off.
        return additionalComparePower.GetValue == 0f || additionalComparePower.IsCompare_Func(collisionPower);
    }

    bool IsComparePower_Func(float _collisionPower)
    {
        // Uses the override value with the configured compare type, so only the threshold number
        // changes.
        if (isComparePowerOverride) return Extention_C.IsCompare_Func(overrideComparePower, comparePower.GetCompareType, _collisionPower);

        return comparePower.IsCompare_Func(_collisionPower);
    }

    /// <summary>
    /// Runs only when neither target is assigned in the inspector. It searches under the owning
    /// prop, else a parent prop, else the scene root.
    /// </summary>
    void TryCacheDefaultTarget_Func()
    {
        if (targetRb != null || targetCol != null) return;

        Prop_Script prop = propClass != null ? propClass : GetComponentInParent<Prop_Script>();
        Transform objectTrf = prop != null ? prop.transform : transform.root;

        // A rigidbody anywhere below, inactive ones included, is preferred. Otherwise the first
        // non-trigger collider is taken, and failing that the first collider of any kind.
        targetRb = objectTrf.GetComponentInChildren<Rigidbody2D>(true);
        if (targetRb != null) return;

        Collider2D[] col2DList = objectTrf.GetComponentsInChildren<Collider2D>(true);
        if (!col2DList.IsHave_Func(1)) return;

        foreach (Collider2D col in col2DList)
        {
            if (col == null || col.isTrigger) continue;

            targetCol = col;
            return;
        }

        targetCol = col2DList[0];
    }
}
