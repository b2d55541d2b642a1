using DG.Tweening;
using Evmeno;
using Evmeno.Sound;
using Evmeno.SDK;
using Evmeno.UI;
using UnityEngine;
using UnityEngine.UI;
using VirtuosoChallenge;

/// <summary>
/// 타이틀 화면 UI 관련 스크립트
/// </summary>
public class UI_Title_Script : UI_Script
{
    [SerializeField] TitleSystem_Manager titleClass;//타이틀 시스템
    [SerializeField] Image titleImage;//타이틀 로고 이미지
    /// <summary>
    /// The order of btnAnimArr must match the index list in the comment.
    /// </summary>
    [SerializeField] Animation[] btnAnimArr;//버튼 애니메이션 배열(0:이어하기 1:스테이지 선택 2:설정 3:종료)
    NextMode nextMode = NextMode.None;//게임시작 모드 설정
    readonly EventLogKey titleActionEventLogKey = new EventLogKey("EventLog_UI_Title_Action");//타이틀 버튼 액션 이벤트 로그 키

    /// <summary>타이틀 화면 관리 활성화</summary>
    public override void Activate_Func()
    {
        base.Activate_Func();

        foreach (Animation _buttonAnim in btnAnimArr)
        {
            _buttonAnim.Play_Func(true, true);
        }

        //언어별로 타이틀 로고이미지 변경
        UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(CallDel_OnLanguageChanged_Func);
    }

    /// <summary>타이틀 화면 관리 비활성화 완료</summary>
    public override void DeactivateDone_Func(bool _isInit = false)
    {
        base.DeactivateDone_Func(_isInit);

        // An init-time deactivation skips both the unsubscribe and the nextMode transition.
        if (_isInit == false)
        {
            //타이틀 화면에서 벗어나면 구독 취소
            UserSystem_Manager.Instance.GetCommon.Unsubscribe_LangTypeChanged_Func(CallDel_OnLanguageChanged_Func);

            // With NextMode.None, deactivating the title starts no transition.
            switch (nextMode)
            {
                case NextMode.Continue:
                    // Resumes one below the last unlocked ID; for example, 5 resumes stage 4. The
                    // value is computed before loading and captured by the callback.
                    int lastUnlockedId = UserSystem_Manager.Instance.stage.GetLastUnlockStageID - 1;
                    LoadingSystem_Manager.Instance.OnLoading_Func(LoadingSystem_Manager.TransitionSituation.TitleStart, () =>
                    {
                        // The target stage is unlocked first, then made current, then started. The
                        // title system is deactivated last.
                        UserSystem_Manager.Instance.stage.UnlockUpToStageIdIfNeeded_Func(lastUnlockedId);
                        UserSystem_Manager.Instance.stage.SetCurrentStageID_Func(lastUnlockedId);//현재 스테이지 - 이전에 진행한 스테이지
                        IngameSystem_Manager.Instance.SetNextStageEntrySource_Func("TitleContinue");
                        IngameSystem_Manager.Instance.StartPreparedStage_Func();
                        titleClass.Deactivate_Func(false);
                    });
                    break;

                case NextMode.StageSelect:
                    //스테이지 선택 화면으로 이동
                    UI_StageSelect_Manager.Instance.Activate_FromTitle_Func();
                    break;
            }
        }
    }

    private void CallDel_OnLanguageChanged_Func(UnityEngine.SystemLanguage _language)
    {
        Sprite titleLogoSprite = DataBase_Manager.Instance.GetLocalize.GetTitleLogoSprite_Func(_language);
        if (titleLogoSprite != null)
        {
            titleImage.sprite = titleLogoSprite;
        }
    }

    #region 버튼

    /// <summary>타이틀 화면에서 이어하기 버튼 클릭</summary>
    public void CallBtn_Continue_Func()
    {
        OnTitleActionEventLog_Func("Continue");
        // nextMode must be set before Deactivate_Func, because DeactivateDone_Func reads it to
        // pick the transition.
        nextMode = NextMode.Continue;
        this.Deactivate_Func();
    }

    /// <summary>스테이지 선택 버튼 클릭</summary>
    public void CallBtn_StageSelect_Func()
    {
        OnTitleActionEventLog_Func("StageSelect");
        nextMode = NextMode.StageSelect;
        Deactivate_Func();
    }

    /// <summary>설정 버튼 클릭</summary>
    public void CallBtn_Option_Func()
    {
        OnTitleActionEventLog_Func("Option");
        UI_Option_Manager.Instance.Activate_Func();
    }

    /// <summary>게임 종료 버튼 클릭</summary>
    public void CallBtn_Exit_Func()
    {
        OnTitleActionEventLog_Func("Exit");
        Application_C.Quit_Func();
    }

    /// <summary>치트 버튼 클릭</summary>
    public void CallBtn_Cheat_Func()
    {
        OnTitleActionEventLog_Func("Cheat");
        // Sets Piece to 999 and rebuilds the stage list with one entry per stage, each marked as
        // having watched its unlock animation.
        UI_Toast_Manager.Instance.Activate_WithContent_Func("!치트 활성화~~");

        UserSystem_Manager.Instance.GetWealth.SetQuantity_Func(WealthType.Piece, 999);

        //모든 스테이지 IsUnlockAnimationWatched true
        UserStageData _userStageData;
        //기존 진행 데이터 삭제 후 모든 스테이지 데이터 생성
        _userStageData = (UserSystem_Manager.Instance.GetUserData as UserData).userStageData;
        _userStageData.userStageItemDataList.Clear();
        StageData[] _stageDataArr = DataBase_Manager.Instance.GetStage.GetDataArr;
        for (int i = 0; i < _stageDataArr.Length; i++)
        {
            // The loop index serves as the stage ID.
            UserStageItemData _userStageItemData = new UserStageItemData(i);
            _userStageItemData.isUnlockAnimationWatched = true;
            _userStageData.userStageItemDataList.Add(_userStageItemData);
        }
        SaveSystem_Manager.Instance.Save_Func(false);
    }

    /// <summary>초기화 버튼 클릭</summary>
    public void CallBtn_Reset_Func()
    {
        OnTitleActionEventLog_Func("Reset");
        UI_Toast_Manager.Instance.Activate_WithContent_Func("!초기화~~");

        //재화는 피스만
        UserSystem_Manager.Instance.GetWealth.SetQuantity_Func(WealthType.Piece, 0);

        //기존 진행을 이어일 데이터 이외 데이터 삭제
        UserStageData _userStageData = (UserSystem_Manager.Instance.GetUserData as UserData).userStageData;
        // Progress shrinks to a single entry for stage 0.
        _userStageData.userStageItemDataList.Clear();
        UserStageItemData _userStageItemData = new UserStageItemData(0);
        _userStageData.userStageItemDataList.Add(_userStageItemData);

        //다이어리 도감 보유 세이브 데이터 초기화 + SendUserData
        UserSystem_Manager.Instance.ClearDiaryHave_Func();
    }

    /// <summary>스팀 페이지로 이동 버튼 클릭</summary>
    public void CallBtn_SteamPage_Func()
    {
        // The URL comes from the define data.
        Application.OpenURL(DataBase_Manager.Instance.GetDefine.steamPageUrlStr);
    }

    #endregion

    /// <summary>타이틀 버튼 액션 로그 전송</summary>
    void OnTitleActionEventLog_Func(string _actionType)
    {
        // Logging is skipped when event logs are unavailable. Callers still perform their action.
        if (EventLog_Manager.Instance.IsEventLogAvailable == false)
        {
            return;
        }

        EventLogData titleActionEventLogData = titleActionEventLogKey.GetData;
        if (titleActionEventLogData == null)
        {
            return;
        }

        EventLog_Manager.Instance.OnLogEvent_Func(titleActionEventLogData,
            new ParamData(titleActionEventLogData.param1, _actionType),
            new ParamData(titleActionEventLogData.param2, IngameSystem_Manager.GetEventLogTotalPlayTimeSec_Func()),
            new ParamData(titleActionEventLogData.param3, GetCurrentStageIDForEventLog_Func()),
            new ParamData(titleActionEventLogData.param4, GetIsSaveActiveForEventLog_Func()));
    }

    /// <summary>타이틀 버튼 클릭 이벤트 로그용 현재 스테이지 ID 조회</summary>
    string GetCurrentStageIDForEventLog_Func()
    {
        if (UserSystem_Manager.Instance == null)
        {
            // An empty stage ID is logged when there is no UserSystem_Manager.
            return string.Empty;
        }

        return IngameSystem_Manager.GetEventLogStageID_Func(UserSystem_Manager.Instance.stage.GetCurrentStageID, false);
    }

    /// <summary>타이틀 버튼 클릭 이벤트 로그용 세이브 활성화 여부 조회</summary>
    bool GetIsSaveActiveForEventLog_Func()
    {
        if (DataBase_Manager.Instance == null || DataBase_Manager.Instance.GetDefine_C == null)
        {
            return false;
        }

        return DataBase_Manager.Instance.GetDefine_C.isSaveActivate;
    }

    public enum NextMode
    {
        None,
        StageSelect,
        Continue
    }
}
