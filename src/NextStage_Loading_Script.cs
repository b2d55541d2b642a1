/*
 * Runs the next-stage transition once the loading screen finishes activating. The camera slides
 * right, the current stage is cleared and the entering UI appears. The stage whose ID is the
 * current one plus one is then prepared below that point. After a wait, the camera drops to that
 * stage before it starts. Each step runs in the completion callback of the one before, so the
 * nesting fixes the order.
 */
using UnityEngine;

public class NextStage_Loading_Script : Evmeno.Loading.UI_Loading_Transition_Script
{
    [Header("Refs")]
    [SerializeField] private StageEntering_Manager stageEnteringUI;

    protected override void ActivateDone_Func()
    {
        // 변수
        var _defineData = DataBase_Manager.Instance.GetDefine.transitionData.nextStage;

        // 1. 현재 위치에서 우측 끝으로 카메라 이동
        var _curPosV2 = CameraSystem_Manager.Instance.GetCameraPos_Func();
        // With the camera at (10, 0) and xRight 20, p1 is (30, 0); the later stop p2 changes only
        // its y, by yDown.
        var _p1 = _curPosV2 + new Vector2(_defineData.xRight, 0f);
        var _nextStageID = IngameSystem_Manager.Instance.GetCurrentStageID + 1;
        // The entering UI receives the camera's destination and the next stage ID before the first
        // move begins.
        stageEnteringUI.SetData_Func(_p1, _nextStageID);
        CameraSystem_Manager.Instance.OnMove_Func(_p1, _defineData.moveDuration1, () => {
            // 2. 현재 스테이지 정리
            IngameSystem_Manager.Instance.ClearCurrentStage_Func();

            // 2.1. 스테이지 입장 UI On
            stageEnteringUI.Activate_Func(() => {
                // 3. 다음 스테이지 준비
                var _p2 = _p1 + new Vector2(0f, _defineData.yDown);
                IngameSystem_Manager.Instance.PrepareStage_Func(_nextStageID, _p2);

                // 3.1. 스테이지 입장 UI 대기(대기 후 로딩바 비활성화 시 입장 연출 시작됨)
                Evmeno.Coroutine_C.Invoke_Func(() => {
                    // 카메라 날려보내기
                    CameraSystem_Manager.Instance.OnMove_Func(_p2, _defineData.moveDuration2, () => {
                        base.ActivateDone_Func();
                        // Set before OnStage_Func so the entry source is already in place when the
                        // stage starts.
                        IngameSystem_Manager.Instance.SetNextStageEntrySource_Func("NextStage");
                        IngameSystem_Manager.Instance.OnStage_Func(_nextStageID);

                        // 스테이지 입장 UI Off
                        stageEnteringUI.Deactivate_Func();
                    }, Space.World, _defineData.moveEase2);
                    // This delay is scheduled at the same moment the drop starts, so its timer
                    // runs alongside the camera move, not after it.
                    Evmeno.Coroutine_C.Invoke_Func(() => {
                        SoundSystem_Manager.Instance.OnBgmVolumeControl_Func(false);
                    }, DataBase_Manager.Instance.GetStage.bgmVolumeResetDelayWhenNextStageEnter);
                }, _defineData.stageEnteringWaitSec);
            });
        }, Space.World, _defineData.moveEase1);
    }
}
