/*
 * Swaps the sprite on targetSpriteRenderer when an action fires, then records the old and new
 * sprite with RedBallPropPhysicsTrace. A string from the dynamic data can pick a sprite from
 * changeSpriteDic. Otherwise a random entry of randomChangeSpriteArr is used, or changeSprite when
 * that array has no items.
 */
using Evmeno;
using System.Collections.Generic;
using UnityEngine;
using Evmeno.DynamicData;
using EventDriven;

[AddComponentMenu("빨간공/액션모듈/스프라이트 변경")]
public class ActionModule_SpriteChange_Script : ActionModule_Script
{
    public const string Str = "스프라이트 변경";

    [SerializeField] private SpriteRenderer targetSpriteRenderer = default;
    [SerializeField] private Sprite changeSprite = default;
    [SerializeField] private string dyDataKey = default;
    [SerializeField] private Dictionary<string, Sprite> changeSpriteDic = default;
    [SerializeField] private Sprite[] randomChangeSpriteArr = default;

    #region 전역 변수 모음
    public override PropComponentType GetComponentType => PropComponentType.SpriteChange;
    public override string GetCatchName => Str;
    #endregion

    protected override void OnActionOverride_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        Sprite _changeSprite = null;

        // The dictionary lookup runs only when the data key is "ActionModule_Instantiate_Script"
        // or equals dyDataKey; the string value at index 0 is the lookup key.
        if (_dyData != null && Evmeno_Library.IsCompare_Func(_dyData.dataKey, "ActionModule_Instantiate_Script") 
            || _dyData != null && Evmeno_Library.IsCompare_Func(_dyData.dataKey, dyDataKey))
        {
            _dyData.TryGetValue<DynamicValueStr>(0, out DynamicValueStr changeParam);
            changeSpriteDic.TryGetValue(changeParam.value, out _changeSprite);
        }

        // Also covers a dictionary miss, since TryGetValue leaves _changeSprite null then.
        if (_changeSprite == null)
        {
            if (!Evmeno_Library.IsHave_Func(randomChangeSpriteArr))
            {
                _changeSprite = changeSprite;
            }
            else
            {
                _changeSprite = Evmeno_Library.GetRandItem_Func(randomChangeSpriteArr);
            }
        }

        // Captured before the assignment so the trace receives the sprite being replaced.
        var _previousSprite = targetSpriteRenderer.sprite;

        targetSpriteRenderer.sprite = _changeSprite;
        RedBallPropPhysicsTrace.RecordStage008TissueSpriteChange_Func(
            this,
            propClass,
            _actionType,
            targetSpriteRenderer,
            _previousSprite,
            _changeSprite);
    }
}
