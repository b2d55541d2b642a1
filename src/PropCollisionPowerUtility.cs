/*
 * Measures how hard a prop was hit and stores the result in an immutable observation.
 * TryBuildObservation_Func reads the contact impulse from the Collision2D and an estimate from the
 * target against the other collider. It keeps the larger of the two as the collision power, along
 * with both inputs, the push direction and the game time.
 */
using Evmeno;
using UnityEngine;

/// <summary>
/// Snapshot of one collision reading; when built by TryBuildObservation_Func, collisionPower is the
/// larger of impulsePower and estimatedPower.
/// </summary>
public readonly struct PropCollisionPowerObservationData
{
    public readonly Prop_Script sourceProp;
    public readonly Collision2D collision2D;
    public readonly Collider2D otherCollider;
    public readonly float collisionPower;
    public readonly float impulsePower;
    public readonly float estimatedPower;
    public readonly Vector2 selfPushedDir;
    public readonly float time;

    public PropCollisionPowerObservationData(
        Prop_Script _sourceProp,
        Collision2D _collision2D,
        Collider2D _otherCollider,
        float _collisionPower,
        float _impulsePower,
        float _estimatedPower,
        Vector2 _selfPushedDir,
        float _time)
    {
        sourceProp = _sourceProp;
        collision2D = _collision2D;
        otherCollider = _otherCollider;
        collisionPower = _collisionPower;
        impulsePower = _impulsePower;
        estimatedPower = _estimatedPower;
        selfPushedDir = _selfPushedDir;
        time = _time;
    }
}

public static class PropCollisionPowerUtility
{
    public static bool TryBuildObservation_Func(
        Prop_Script _sourceProp,
        Rigidbody2D _targetRb,
        Collider2D _targetCol,
        Collision2D _collision2D,
        Collider2D _otherCol,
        out PropCollisionPowerObservationData _observationData)
    {
        _observationData = default;

        // When no other collider is passed, the collider from the collision is used; with neither,
        // no observation is built and the out value stays default.
        if (_collision2D != null && _otherCol == null)
        {
            _otherCol = _collision2D.collider;
        }

        if (_otherCol == null)
        {
            return false;
        }

        float impulsePower = 0f;

        if (_collision2D != null)
        {
            impulsePower = _collision2D.GetCollisionPower_Func(out _);
        }

        float estimatedPower = 0f;
        Vector2 selfPushedDir = default;

        // The collider takes precedence over the rigidbody; with neither, the estimate stays 0 and
        // the push direction stays zero.
        if (_targetCol != null)
        {
            estimatedPower = _targetCol.GetEstimatedCollisionPower_Func(_otherCol, out selfPushedDir);
        }
        else if (_targetRb != null)
        {
            estimatedPower = _targetRb.GetEstimatedCollisionPower_Func(_otherCol, out selfPushedDir);
        }

        // For example, an impulse of 3 and an estimate of 5 give a power of 5; without a
        // Collision2D the impulse is 0 and only the estimate counts.
        float collisionPower = Mathf.Max(impulsePower, estimatedPower);

        _observationData = new PropCollisionPowerObservationData(
            _sourceProp,
            _collision2D,
            _otherCol,
            collisionPower,
            impulsePower,
            estimatedPower,
            selfPushedDir,
            Time.time);

        return true;
    }
}
