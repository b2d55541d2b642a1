/*
 * Turns clicks on the drawer into drawerController.ToggleDrawer_Func calls. It listens both to
 * Unity's OnMouseDown and to the input system's IInputModel.OnMouseDown_Func; the other input
 * callbacks do nothing.
 */
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.InputSystem;
using static Evmeno.InputSystem.InputController_Script;
using UnityEngine;

[AddComponentMenu("빨간공/스테이지/Stage008/서랍 입력 프록시")]
public class Stage008DrawerInputProxy : MonoBehaviour, IInputModel, ICatch_C
{
    public const string Str = "서랍 입력 프록시";

    [SerializeField]
    private Stage008DrawerController drawerController;

    private void OnMouseDown()
    {
        this.OnClickDrawer_Func();
    }

    void IInputModel.OnMouseDown_Func()
    {
        this.OnClickDrawer_Func();
    }

    private void OnClickDrawer_Func()
    {
        if (drawerController == null)
        {
            // Without an assigned controller, clicks do nothing.
            return;
        }

        drawerController.ToggleDrawer_Func();
    }

    void IInputModel.OnDragBegin_Func()
    {
    }

    void IInputModel.OnDragging_Func()
    {
    }

    void IInputModel.OnDragEnd_Func()
    {
    }

    void IInputModel.OnMouseUp_Func()
    {
    }

    void IInputModel.OnMouseEnter_Func()
    {
    }

    void IInputModel.OnMouseExit_Func()
    {
    }

    /// <summary>
    /// Gives the catch system this GameObject and a fixed name.
    /// </summary>
    GameObject ICatch_C.GetObj => this.gameObject;

    string ICatch_C.GetCatchName => "Stage008 Drawer Input Proxy";
}
