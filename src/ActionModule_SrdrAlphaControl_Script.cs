/*
 * Sets a sprite renderer's alpha through Evmeno_Library.SetFade_Func whenever an action fires, and
 * does nothing when no renderer is assigned. The mode decides the target: a show/hide flip, a
 * clamped step or a fixed value.
 */
using Evmeno;
using Evmeno.DynamicData;
using EventDriven;
using UnityEngine;

[AddComponentMenu("빨간공/액션모듈/스프라이트 알파 제어")]
public class ActionModule_SrdrAlphaControl_Script : ActionModule_Script
{
    public enum AlphaControlMode
    {
        Toggle, // 보이기/숨기기 반전
        AddValue, // 값 증가 감소
        FixedValue,  // 고정값으로 설정
    }

    public const string Str = "스프라이트 알파 제어";
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private AlphaControlMode controlMode = AlphaControlMode.AddValue;
    [SerializeField] private float alphaAddValue = 0.1f;
    [SerializeField] private float minAlpha = 0f;
    [SerializeField] private float maxAlpha = 1f;
    [SerializeField] private float fixedAlpha = 0.5f;

    #region 전역 변수 모음
    public override PropComponentType GetComponentType => PropComponentType.SrdrAlphaControl;
    public override string GetCatchName => Str;
    #endregion

    protected override void OnActionOverride_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        if (this.spriteRenderer == null)
        {
            return;
        }

        float _targetAlpha = 0f;
        switch (controlMode)
        {
            case AlphaControlMode.Toggle:
                // An alpha at or below 0.5 counts as hidden, so 0.3 becomes 1 and 0.6 becomes 0.
                _targetAlpha = spriteRenderer.color.a <= 0.5f ? 1f : 0f;
                break;
            case AlphaControlMode.AddValue:
                // With step 0.1 and max 1, an alpha of 0.95 becomes 1; a negative step fades down
                // to minAlpha.
                _targetAlpha = Mathf.Clamp(spriteRenderer.color.a + alphaAddValue, minAlpha, maxAlpha);
                break;
            case AlphaControlMode.FixedValue:
                _targetAlpha = fixedAlpha;
                break;
        }

        Evmeno_Library.SetFade_Func(spriteRenderer, _targetAlpha);
    }

}
