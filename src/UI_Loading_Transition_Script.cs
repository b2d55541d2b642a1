/*
 * Transition subclass whose Init, Activate and DeactivateDone overrides only call the base. It
 * behaves like the library transition while giving these three methods a place for project code.
 */
using UnityEngine;

/// <summary>
/// <See cref="Evmeno.Loading.UI_Loading_Transition_Script"/>를 상속받아서 확장한 스크립트<br></br>
/// </summary>
public class UI_Loading_Transition_Script : Evmeno.Loading.UI_Loading_Transition_Script
{
    #region MView
    // Init
    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);
    }

    // Activate, Deactivate
    public override void Activate_Func()
    {
        base.Activate_Func();
    }

    public override void DeactivateDone_Func(bool _isInit = false)
    {
        base.DeactivateDone_Func(_isInit);
    }
    #endregion
}
