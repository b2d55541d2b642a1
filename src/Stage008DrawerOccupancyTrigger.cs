/*
 * Reports objects entering and leaving this 2D trigger to drawerController. If the collider or a
 * parent carries a Prop_Script, the prop is reported; otherwise the collider's GameObject is.
 */
using UnityEngine;

[AddComponentMenu("빨간공/스테이지/Stage008/서랍 수납 감지 트리거")]
public class Stage008DrawerOccupancyTrigger : MonoBehaviour
{
    public const string Str = "서랍 수납 감지 트리거";

    [SerializeField]
    private Stage008DrawerController drawerController;

    private void OnTriggerEnter2D(Collider2D _collider)
    {
        if (drawerController == null)
        {
            return;
        }

        // Each collider of one prop resolves to the same Prop_Script, so a prop with several
        // colliders is reported once per collider.
        if (this.TryGetProp_Func(_collider, out Prop_Script prop))
        {
            drawerController.OnDrawerOccupancyEnter_Func(prop);
            return;
        }

        if (_collider != null)
        {
            drawerController.OnDrawerOccupancyEnter_Func(_collider.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D _collider)
    {
        if (drawerController == null)
        {
            return;
        }

        if (this.TryGetProp_Func(_collider, out Prop_Script prop))
        {
            drawerController.OnDrawerOccupancyExit_Func(prop);
            return;
        }

        if (_collider != null)
        {
            drawerController.OnDrawerOccupancyExit_Func(_collider.gameObject);
        }
    }

    private bool TryGetProp_Func(Collider2D _collider, out Prop_Script _prop)
    {
        _prop = null;
        if (_collider == null)
        {
            return false;
        }

        // GetComponentInParent checks the collider's own object first, then walks up its parents.
        _prop = _collider.GetComponentInParent<Prop_Script>();
        return _prop != null;
    }
}
