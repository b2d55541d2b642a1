/*
 * Marks a surface that receives shadows. Init_Func moves its object onto the layer named Ground
 * and calls Evmeno_Library.SetFade_Func on srdr with alpha 0.
 */
using Evmeno;
using UnityEngine;

public class ShadowGround2D_Script : MonoBehaviour
{
    [SerializeField] private bool enableShadowClipping = true;
    [SerializeField] private BoxCollider2D boxCol;

    public bool IsEnableShadowClipping => spriteMask != null;

    [SerializeField] private SpriteMask spriteMask;
    [SerializeField] private SpriteRenderer srdr;

    public void Init_Func()
    {
        gameObject.layer = LayerMask.NameToLayer("Ground");

        Evmeno_Library.SetFade_Func(srdr, 0f);
    }

    public void Activate_Func()
    {
    }
}
