/*
 * Leaves the title for the first play. The camera rises by y1 while the title controls are turned
 * off, and the title is deactivated. The entering UI then appears and a stage is prepared a
 * further y2 away. After a wait, the camera flies there before the base completion and the UI
 * shutdown.
 */
using UnityEngine;

public class TitleStart_Loading_Script : Evmeno.Loading.UI_Loading_Transition_Script
{
    #region Refs
    [Header("Camera Flow")]
    [SerializeField] private StageEntering_Manager stageEnteringUI;
    #endregion

    protected override void ActivateDone_Func()
    {
        // 변수
        var _defineData = DataBase_Manager.Instance.GetDefine.transitionData.titleStart;

        // 1. 타이틀 비활성화
        var _curPosV2 = Evmeno.CameraSystem_Manager.Instance.GetCameraPos_Func();
        var _pos1 = _curPosV2 + new Vector2(0f, _defineData.y1);
        // Enters the stage one before the last unlocked ID; a last unlocked ID of 5 enters stage
        // 4.
        var _enterStageID = UserSystem_Manager.Instance.stage.GetLastUnlockStageID - 1;
        stageEnteringUI.SetData_Func(_pos1, _enterStageID);
        TitleSystem_Manager.Instance.OnUiControl_Func(false);   // UI 버튼초기화
        CameraSystem_Manager.Instance.OnMove_Func(_pos1, _defineData.moveDuration1, () => {
            TitleSystem_Manager.Instance.Deactivate_Func();

            // 2. 스테이지 입장 UI On
            stageEnteringUI.Activate_Func(() => {

                // 3. 다음 스테이지 준비
                var _pos2 = _pos1 + new Vector2(0f, _defineData.y2);
                IngameSystem_Manager.Instance.PrepareStage_Func(_enterStageID, _pos2, false, false);

                // 3.1. 스테이지 입장 UI 대기(대기 후 로딩바 비활성화 시 입장 연출 시작됨)
                Evmeno.Coroutine_C.Invoke_Func(() => {
                    // 카메라 날려보내기
                    CameraSystem_Manager.Instance.OnMove_Func(_pos2, _defineData.moveDuration2, () => {
                        base.ActivateDone_Func();

                        // 스테이지 입장 UI Off
                        stageEnteringUI.Deactivate_Func();
                    }, Space.World, _defineData.moveEase2);

                    // BGM 볼륨 조정
                    SoundSystem_Manager.Instance.OnBgmVolumeControl_Func(false);
                }, _defineData.stageEnteringWaitSec);
            });


        }, Space.World, _defineData.moveEase1);
    }
}
