using Evmeno.DynamicData;
using UnityEngine;

/// <summary>
/// Creates a copy of a prop under a parent and tells the new prop which sprite key it was made
/// with.
/// </summary>
[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_Instantiate_Script : ActionModule_Script
{
    public const string Str = "생성";

    [SerializeField] private Prop_Script instantiatePropClass;
    [SerializeField] private Transform parentTrf;
    [SerializeField] private string spriteKey = string.Empty;

    public override PropComponentType GetComponentType => PropComponentType.Instantiate;
    public override string GetCatchName => Str;

    /// <summary>
    /// Stage 15 may take the creation over; otherwise the current stage creates the prop at the
    /// parent's position.
    /// </summary>
    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, DynamicData _dyData = null)
    {
        S15_Stage_Script s15StageClass = IngameSystem_Manager.Instance.GetCurrentStageClass as S15_Stage_Script;
        if (s15StageClass != null && s15StageClass.TryHandleInstantiate_Func(this, instantiatePropClass, parentTrf))
        {
            return;
        }

        Prop_Script createdPropClass = IngameSystem_Manager.Instance.OnCreateProp_Func(instantiatePropClass.gameObject, parentTrf.position);
        createdPropClass.transform.SetParent(parentTrf);

        DynamicData dyData = DynamicData.Get(nameof(ActionModule_Instantiate_Script));
        dyData.SetValue_Func(spriteKey);
        createdPropClass.OnSendDyData_Func(dyData);
    }
}
