/*
 * Prop variant that keeps a color type and a pattern sprite given through SetData_Func and shows
 * that pattern on its own renderer.
 */
using UnityEngine;

public class S11_BallProp_Script : Prop_Script
{
    [SerializeField]
    private SpriteRenderer patternSpriteRenderer;

    private PropColorType propColorType;
    private Sprite patternSprite;

    [SerializeField]
    private bool isShapeDone;
    [SerializeField]
    private Sprite donePatternSprite;

    public void SetData_Func(PropColorType _colorType, Sprite _patternSprite)
    {
        this.propColorType = _colorType;
        this.patternSprite = _patternSprite;

        // If the renderer or sprite is null, the fields still update but the shown sprite stays as
        // it was.
        if (this.patternSpriteRenderer != null && _patternSprite != null)
        {
            this.patternSpriteRenderer.sprite = _patternSprite;
        }
    }
}
