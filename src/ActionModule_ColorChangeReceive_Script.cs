using DG.Tweening;
using Evmeno.DynamicData;
using UnityEngine;

/// <summary>
/// Takes on a prop colour: keeps the colour type and paints the renderer with the colour the
/// define data gives it.
/// </summary>
[AddComponentMenu("빨간공/액션모듈/" + Str)]
public class ActionModule_ColorChangeReceive_Script : ActionModule_Script, IPropColorProvider
{
    public const string Str = "색깔 변경 받기";

    [SerializeField] private SpriteRenderer targetSrdr;

    private PropColorType currentColorType;
    private Tween colorTween;

    public override PropComponentType GetComponentType => PropComponentType.ColorChangeReceiver;
    public override string GetCatchName => Str;

    public PropColorType GetPropColor_Func()
    {
        return currentColorType;
    }

    protected override void OnActionOverride_Func(EventDriven.ActionType _actionType, DynamicData _dyData = null)
    {
        if (PropDynamicDataContract.TryReadPropColor_Func(_dyData, out PropColorType propColorType, out float duration))
        {
            SetColor_Func(propColorType, duration);
        }
    }

    /// <summary>
    /// A duration above 0 fades to the colour over that many seconds; otherwise it is set at once.
    /// </summary>
    public void SetColor_Func(PropColorType _propColorType, float _duration)
    {
        currentColorType = _propColorType;

        colorTween?.Kill();
        colorTween = null;

        Color color = DataBase_Manager.Instance.GetDefine.GetPropColorData_Func(_propColorType).color;
        if (_duration <= 0f)
        {
            targetSrdr.color = color;
            return;
        }

        Color startColor = targetSrdr.color;
        colorTween = DOTween.To(() => 0f, _rate => targetSrdr.color = Color.Lerp(startColor, color, _rate), 1f, _duration);
    }

    public override void Deactivate_Func(bool _isInit = false)
    {
        colorTween?.Kill();
        colorTween = null;
    }
}
