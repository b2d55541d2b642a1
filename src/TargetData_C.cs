/*
 * Holds a serializable target of type T that is chosen either manually or from a character.
 * TargetCollider2D returns the stored collider in Manual mode and
 * targetCharClass.GetTargetProp.GetCollision2D in CharTargetProp mode; for None it returns null.
 * SetTarget_Func changes only the manual value.
 */
using UnityEngine;

/// <summary>
/// 타겟입니다.
/// </summary>
[System.Serializable]
public abstract class TargetData<T>
{
    public enum TargetType
    {
        None,
        Manual = 1,
        CharTargetProp = 2,
    }


    [UnityEngine.SerializeField] protected TargetType targetType = TargetType.Manual;
    [UnityEngine.SerializeField] protected T target;
    [UnityEngine.SerializeField] protected Character_Script targetCharClass;
    public abstract T GetTarget { get; }
    public void SetTarget_Func(T _value)
    {
        target = _value;
    }
}

[System.Serializable]
public class TargetCollider2D : TargetData<Collider2D>
{
    public override Collider2D GetTarget
    {
        get
        {
            if (targetType == TargetType.Manual)
            {
                return target;
            }
            else if (targetType == TargetType.CharTargetProp)
            {
                return targetCharClass.GetTargetProp.GetCollision2D;
            }
            return null;
        }
    }
}
