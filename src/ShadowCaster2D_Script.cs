/*
 * Each frame casts a ray straight down from the object to place, scale and fade a shadow sprite on
 * the ground below. A hit on a ShadowBlocker2D_Script collider hides shadowObj. So does a hit on
 * anything without ShadowGround2D_Script, or no hit within maxShadowDistance. A
 * ShadowGround2D_Script hit shows it. Activate_Func must run before any grounded frame, because
 * the shadow size is scaled from the scale it records.
 */
using Evmeno;
using UnityEngine;

public class ShadowCaster2D_Script : MonoBehaviour
{
    [SerializeField] private float maxAlpha = 1f;
    [SerializeField] private float maxShadowDistance = 2f;
    [SerializeField] private float minShadowScale = 0.3f;
    [SerializeField] private float ySizeRate = 1f;
    [SerializeField] private GameObject shadowObj;
    [SerializeField] private Transform shadowTransform;
    [SerializeField] private SpriteRenderer shadowRenderer;
    [SerializeField] private float shadowOffset;

    private Vector3 originalShadowScale;
    private SpriteRenderer ownerRenderer;

    public void Init_Func()
    {
        Deactivate_Func(true);
    }

    public void Activate_Func()
    {
        // Base scale for the distance-based shrink; until this runs, originalShadowScale is the
        // zero vector.
        originalShadowScale = shadowTransform.localScale;
        shadowRenderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
    }

    private void Update()
    {
        var originPos = (Vector2)transform.position;
        var direction = Vector2.down;
        var mask = DataBase_Manager.Instance.GetDefine.shadowData.shadowLayer;
        var hit = Physics2D.Raycast(originPos, direction, maxShadowDistance, mask);
        if (hit.collider != null)
        {
            if (hit.collider.TryGetComponent<ShadowBlocker2D_Script>(out var blocker))
            {
                if (shadowObj.activeSelf)
                    shadowObj.SetActive(false);
            }
            else if (hit.collider.TryGetComponent<ShadowGround2D_Script>(out var ground))
            {
                if (!shadowObj.activeSelf)
                    shadowObj.SetActive(true);

                var groundBounds = hit.collider.bounds;
                var hitPos = groundBounds.center;
                hitPos.x = transform.position.x;
                // The shadow sits at the caster's x on the top edge of the ground's bounds plus
                // shadowOffset, not at the ray hit point.
                hitPos.y = groundBounds.max.y + shadowOffset;
                shadowTransform.position = hitPos;

                var distance = hit.distance;
                // Example with the defaults: a hit distance of 1 out of maxShadowDistance 2 gives
                // t = 0.5. That yields scale Lerp(1, 0.3, 0.5) = 0.65 and alpha Lerp(1, 0, 0.5) =
                // 0.5.
                var shadowScale = Mathf.Lerp(1f, minShadowScale, distance / maxShadowDistance);
                var scale = originalShadowScale * shadowScale;
                shadowTransform.localScale = new Vector3
                {
                    x = scale.x,
                    y = scale.y * ySizeRate,
                    z = scale.z,
                };

                var alpha = Mathf.Lerp(maxAlpha, 0f, distance / maxShadowDistance);
                Evmeno_Library.SetFade_Func(shadowRenderer, alpha);

                shadowTransform.rotation = Quaternion.identity;

                return;
            }
        }

        if (shadowObj.activeSelf)
            shadowObj.SetActive(false);
    }

    public void Deactivate_Func(bool _isInit = false)
    {
    }
}
