/*
 * Plays the ending transition once the loading transition has finished activating. It sets up the
 * ending stage above the camera and moves the camera there. After that move it tears down the
 * in-game system and plays the stage entrance. It waits a configured time, then activates the
 * title further up and moves the camera to it. Only when that second move finishes does it run
 * base completion, give UI control to the title and deactivate stage entering. Both inner steps
 * capture `pos1` and `defineData`.
 */
using Evmeno;
using Evmeno.Loading;
using UnityEngine;

public class EndLoading_Script : UI_Loading_Transition_Script
{
    protected override void ActivateDone_Func()
    {
        var defineData = DataBase_Manager.Instance.GetDefine.transitionData.endingTransition;
        var preCamPos = Evmeno.CameraSystem_Manager.Instance.GetCameraPos_Func();

        // With the camera at (0, 5) and y1 = 10, pos1 is (0, 15).
        var pos1 = preCamPos + new Vector2(0, defineData.y1);

        // IngameSystem 나가기 전 엔딩 스테이지 등장시키기.
        var data = DataBase_Manager.Instance.GetStage;
        var stageId = data.GetDataNum;

        // The ending stage is given its position and id before the camera starts moving, so it is
        // already set up when the first move ends.
        StageEntering_Manager.Instance.SetData_Func(pos1, stageId, false);

        // 이후 연출
        CameraSystem_Manager.Instance.OnMove_Func(pos1, defineData.moveDuration1, () =>
        {
            // The in-game system is deactivated only after the first move ends.
            IngameSystem_Manager.Instance.Deactivate_Func(false);

            StageEntering_Manager.Instance.Activate_Func(() => ActivateDone_Lazy());

            void ActivateDone_Lazy()
            {
                Coroutine_C.Invoke_Func(() =>
                {
                    // pos2 is offset from pos1, not from the camera, so pos1 (0, 15) with y2 = 8
                    // gives (0, 23).
                    var pos2 = pos1 + new Vector2(0, defineData.y2);

                    TitleSystem_Manager.Instance.Activate_Func(pos2);
                    CameraSystem_Manager.Instance.OnMove_Func(pos2, defineData.moveDuration2, () =>
                    {
                        // Base completion waits until the second move ends, so it runs only after
                        // the title is in view.
                        base.ActivateDone_Func();
                        TitleSystem_Manager.Instance.OnUiControl_Func(true);
                        StageEntering_Manager.Instance.Deactivate_Func(false);
                    }, moveEase: defineData.moveEase2);

                }, defineData.stageEnteringWaitSec);
            }
        }, moveEase: defineData.moveEase1);

    }
}
