using UnityEngine;

/// <summary>
/// Sets the target objects active or inactive.
/// </summary>
[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_GobjSetActiveControl_Script : ActionModule_Script
{
    public const string Str = "오브젝트 활성 제어";

    /// <summary>
    /// Manual uses the listed objects; CharTargetProp uses the target prop of the given character.
    /// </summary>
    public enum TargetType
    {
        Manual = 0,
        CharTargetProp = 10,
    }

    [SerializeField] private TargetType targetType = TargetType.Manual;
    [SerializeField] private GameObject[] targetObjArr = new GameObject[0];
    [SerializeField] private Character_Script targetCharClass;
    [SerializeField] private bool isActive;

    public override PropComponentType GetComponentType => PropComponentType.GobjSetActiveControl;
    public override string GetCatchName => Str;

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        if (targetType == TargetType.CharTargetProp)
        {
            targetCharClass.GetTargetProp.gameObject.SetActive(isActive);
            return;
        }

        foreach (GameObject targetObj in targetObjArr)
        {
            targetObj.SetActive(isActive);
        }
    }
}
