/*
 * Applies a prop color to the first target available, checked in order. The first is a
 * color-change receiver, which also gets a duration. Next is a sprite renderer colored from the
 * database define. Last is the module host read from the trigger payload, together with an
 * instance id. SetColorType_Func changes which color later actions apply.
 */
using UnityEngine;

[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_ColorChange_Script : ActionModule_Script
{
    public const string Str = "색깔 변경";

    #region variable
    [SerializeField] private PropColorType propColorType;
    [SerializeField] private SpriteRenderer targetSrdr;
    [SerializeField] private ActionModule_ColorChangeReceive_Script colorChangeReceiveClass;
    /// <summary>
    /// Passed unchanged to the receiver's SetColor_Func and not used on the other two paths.
    /// </summary>
    [SerializeField] private float colorChangeReceiveDuration = -1f;
    [SerializeField] private bool isOnlyOne;

    public override string GetCatchName => Str;

    public override PropComponentType GetComponentType => PropComponentType.ColorChange;
    #endregion variable

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, Evmeno.DynamicData.DynamicData _dyData = null)
    {
        if (colorChangeReceiveClass != null)
        {
            colorChangeReceiveClass.SetColor_Func(propColorType, colorChangeReceiveDuration);
        }
        else if (targetSrdr != null)
        {
            targetSrdr.color = DataBase_Manager.Instance.GetDefine.GetPropColorData_Func(propColorType).color;
        }
        else
        {
            IModuleHost _host;
            string _instanceId;

            // If the payload does not yield a host and instance id, no color is applied.
            if (PropDynamicDataContract.TryReadTriggerPayload_Func(transform, _dyData, out _host, out _instanceId) == false)
            {
                return;
            }

            _host.OnPropColor_Func(propColorType, _instanceId);
        }
    }

    public void SetColorType_Func(PropColorType _propColorType)
    {
        propColorType = _propColorType; 
    }
}
