using UnityEngine;

public class StageJump_Loading_Script : Evmeno.Loading.UI_Loading_Transition_Script
{
    #region 변수
    /// <summary>
    /// -1 means no target is set, and the user's current stage is used. It is put back to -1 after
    /// the camera arrives, so a set target applies to one jump.
    /// </summary>
    private static int targetStageId = -1;

    private static bool isHidden = false;
    #endregion
    /// <summary>
    /// Call this before the transition activates; ActivateDone_Func reads these static values.
    /// </summary>
    public static void SetTargetStageId_Func(int _stageID, bool _isHidden = false)
    {
        targetStageId = _stageID;
        isHidden = _isHidden;
    }

    #region Refs
    [Header("Refs")]
    [SerializeField] StageEntering_Manager stageEnteringUI;
    #endregion

    protected override void ActivateDone_Func()
    {
        // 변수
        var _defineData = DataBase_Manager.Instance.GetDefine.transitionData.stageJump;
        // The fallback goes into a local copy, so the static field stays -1 while waiting.
        var _targetId = targetStageId;
        if (_targetId < 0)
            _targetId = UserSystem_Manager.Instance.stage.GetCurrentStageID;

        // 현재 스테이지 정리
        IngameSystem_Manager.Instance.ClearCurrentStage_Func();

        // 스테이지 입장 UI 셋팅
        var _startPos = CameraSystem_Manager.Instance.GetCameraPos_Func();
        stageEnteringUI.SetData_Func(_startPos, _targetId, isHidden);

        // 스테이지 입장 UI On
        stageEnteringUI.Activate_Func(() => {
            // 스테이지 입장 UI 대기(대기 후 로딩바 비활성화 시 입장 연출 시작됨)
            Evmeno.Coroutine_C.Invoke_Func(() => {
                // 대상 스테이지 준비
                var _p2 = _startPos + new Vector2(0f, _defineData.yDown);
                // Positioned yDown below the camera position captured before the entry UI opened,
                // not below where the camera is now.
                IngameSystem_Manager.Instance.PrepareStage_Func(_targetId, _p2, isHidden);

                // 카메라 이동
                CameraSystem_Manager.Instance.OnMove_Func(_p2, _defineData.cameraMoveDuration, () => {
                    // 초기화 완료
                    targetStageId = -1;
                    isHidden = false;
                    base.ActivateDone_Func();

                    // 스테이지 강제 활성화
                    IngameSystem_Manager.Instance.StartPreparedStage_Func();

                    // 스테이지 입장 UI Off
                    stageEnteringUI.Deactivate_Func();
                }, Space.World, _defineData.moveEase);

                // BGM 볼륨 조정
                SoundSystem_Manager.Instance.OnBgmVolumeControl_Func(false);
            }, _defineData.stageEnteringWaitSec);
        });
    }
}
