/*
 * Layer-0 initialization publishes this back-key manager as the static Instance that the game's
 * managers call.
 */
using System.Diagnostics.CodeAnalysis;
using Evmeno;
using Evmeno.BackKeySystem;
using Evmeno.InputSystem;
using Evmeno.UI;
using UnityEngine;

public class BackKey_Manager : Evmeno.BackKeySystem.BackKey_Manager {

    // ------------------------------------------------------------------
    public static BackKey_Manager Instance = null;
    // ------------------------------------------------------------------


    public override void Init_Func (int _layer) {
        base.Init_Func(_layer);

        if (_layer == 0) {
            Instance = this;
        }
    }

    /// <summary>
    /// Empty override: the base exit-app handling is replaced, so nothing runs here.
    /// </summary>
    protected override void OnExitApp_Func() {
    }
}
