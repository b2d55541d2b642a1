/*
 * Returns to the title when the transition finishes activating. It turns off the in-game buttons
 * and activates the title at a fixed offset above the camera. Then it moves the camera there.
 */
using Evmeno;
using Evmeno.Loading;
using Evmeno.UI;
using UnityEngine;

public class ExitToTitle_Loading_Script : UI_Loading_Transition_Script
{
    protected override void ActivateDone_Func()
    {
        var defineData = DataBase_Manager.Instance.GetDefine.transitionData.exitStageTransition;
        var pos = Evmeno.CameraSystem_Manager.Instance.GetCameraPos_Func() + new Vector2(0, defineData.yPos);

        UI_Ingame_Manager.Instance.OnBtnOff_Func(false);

        TitleSystem_Manager.Instance.Activate_Func(pos);
        CameraSystem_Manager.Instance.OnMove_Func(pos, defineData.moveDuration, () =>
        {
            // Only after the move ends is in-game deactivated and the base transition completed;
            // title UI control comes last.
            IngameSystem_Manager.Instance.Deactivate_Func(false);
            base.ActivateDone_Func();
            TitleSystem_Manager.Instance.OnUiControl_Func(true);
        }, moveEase: defineData.moveEase);
    }
}
