/*
 * Restarts the current stage. It prepares the same stage ID and hidden flag at the stage's
 * position shifted by yOffset and moves the camera there. It then starts the prepared stage before
 * calling the base completion.
 */
using UnityEngine;

public class Retry_Loading_Script : Evmeno.Loading.UI_Loading_Transition_Script
{
    protected override void ActivateDone_Func()
    {
        // 변수
        var _defineData = DataBase_Manager.Instance.GetDefine.transitionData.retry;
        var _curStageClass = IngameSystem_Manager.Instance.GetCurrentStageClass;
        var _curID = IngameSystem_Manager.Instance.GetCurrentStageID;
        var _curIsHidden = _curStageClass.IsHidden;

        // 현재 스테이지 데이터 파악
        var _p1 = (Vector2)_curStageClass.transform.position + new Vector2(0f, _defineData.yOffset);

        // 다음 스테이지 준비
        IngameSystem_Manager.Instance.PrepareStage_Func(_curID, _p1, _curIsHidden);

        // 카메라 이동
        CameraSystem_Manager.Instance.OnMove_Func(_p1, _defineData.cameraMoveDuration, () => {
            // 스테이지 강제 활성화
            IngameSystem_Manager.Instance.StartPreparedStage_Func();

            // 로딩 끄기
            base.ActivateDone_Func();
        }, Space.World, _defineData.moveEase);
    }
}
