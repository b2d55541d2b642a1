using DG.Tweening;
using Evmeno;
using Evmeno.Sound;
using Evmeno.SDK;
using Evmeno.UI;
using UnityEngine;
using VirtuosoChallenge;

/// <summary>
/// 인게임 하단 공용 버튼 UI 관리자
/// </summary>
public class UI_Ingame_Manager : UI_Script, UI_MainCanvas_Manager.ICanvasRaycastController
{
    /// <summary>
    /// Assigned only during layer 0 of Init_Func, so other scripts can reach it before the layer 1
    /// diary setup runs.
    /// </summary>
    public static UI_Ingame_Manager Instance;//인스턴스

    [SerializeField] UI_CommonBtn_Script[] commonBtnArr;//공용버튼 배열

    [SerializeField] UI_CommonBtn_Script diaryBtn;//다이어리 버튼(commonBtnArr 에 포함되지 않은 단독 버튼)
    [SerializeField] UI_PopUp_Diary_Manager diaryPopupPrefab;//다이어리 팝업 프리팹
    [SerializeField] RectTransform diaryPopupRootRtrf;//다이어리 팝업 루트
    [SerializeField] AnimationClip memoryGemClip;//기억젬 이펙트 클립
    [SerializeField] AnimationClip diaryUnlockClip;//다이어리 등장에 필요한 버튼 UI 애니메이션 클립

    bool isDiaryPieceInputBlocked;//다이어리 조각 획득 연출 중 입력 차단 여부
    bool isDiaryPieceUiRaycastBlocked;//UI Raycast 까지 직접 차단한 뒤 입력 복구용 플래그
    const string DiaryPieceInputBlockKey = "DiaryPiece";//InputSystem_Manager 상호배타 키
    DiaryData pendingDiaryUnlockData;//다이어리 해금 연출 중인 첫 다이어리 데이터
    DiaryData pendingDiaryGetData;//해금 완료 후 획득 연출을 재생할 다이어리 데이터
    bool isPendingDiaryUnlockDone;//해금 연출 완료 수신 여부
    bool isPendingDiaryPieceArrived;//다이어리조각 도착 수신 여부

    readonly EventLogKey diaryPieceAcquireEventLogKey = new EventLogKey("EventLog_Collection_DiaryPiece_Acquire");//다이어리 조각 획득 플레이 이벤트 로그 키

    public Vector2 GetStageSelectBtnPos => commonBtnArr[0].transform.position;//스테이지 선택 버튼 위치
    public Vector2 GetDiaryBtnPos => diaryBtn.transform.position;//다이어리 버튼 위치

    /// <summary>
    /// Layered init: layer 0 publishes Instance before base init, and layer 1 sets up the diary
    /// popup and the diary button's saved state after base init. The buttons are initialised on
    /// every layer.
    /// </summary>
    public override void Init_Func(int _layer)//인스턴스 초기화
    {
        if (_layer == 0)
        {
            Instance = this;
        }

        base.Init_Func(_layer);

        if (_layer == 1)
        {
            CheckDiaryMandatoryReference_Func();//다이어리 필수 참조 체크
            TryInitDiaryPopupSingleton_Func(); //다이어리 팝업 초기화
        }

        foreach (UI_CommonBtn_Script script in commonBtnArr)
        {
            script.Init_Func(_layer);
        }

        // diaryBtn may also be listed in commonBtnArr. In that case the loop above has already
        // initialised it, and initialising it again here would run it twice.
        if (diaryBtn != null)
        {
            //인게임 버튼 배열에 포함되지 않은 다이어리 전용 버튼만 별도로 초기화
            if (GetIsCommonBtnArrContain_Func(diaryBtn) == false)
            {
                diaryBtn.Init_Func(_layer);
            }

            if (_layer == 1)
            {
                //이미 다이어리를 보유 중인 세이브에서는 유지
                SetDiaryBtnActive_Func(GetIsAnyDiaryHave_Func());
            }
        }
    }

    /// <summary>
    /// Assumes commonBtnArr holds at least three buttons in the order stage select, memory gem,
    /// leave work. Buttons 1 and 2 go straight to the finished deactivated state instead of
    /// animating out.
    /// </summary>
    protected override void ActivateDone_Func()
    {
        commonBtnArr[0].Activate_Func();//스테이지 선택 버튼
        commonBtnArr[1].DeactivateDone_Func(true);//기억젬 버튼
        commonBtnArr[2].DeactivateDone_Func(true);//퇴근 버튼

        //비정상 종료/복원 시 다이어리 획득 연출 정보가 사라졌으면 버튼 유지를 세이브 상태로 맞춤
        SetDiaryBtnActive_Func(GetIsAnyDiaryHave_Func());

        base.ActivateDone_Func();
    }

    /// <summary>스테이지 클리어 시 호출 → 버튼 활성화 처리</summary>
    public void OnStageClear_Func(StageType _stageType = StageType.Main)
    {
        // Index 0 is skipped because the stage select button is activated in ActivateDone_Func and
        // stays active.
        if (_stageType == StageType.Main)
        {
            //0번(스테이지 선택 버튼)은 항상 활성화 상태 유지, 나머지 버튼 활성화
            for (int i = 1; i < commonBtnArr.Length; i++)
            {
                commonBtnArr[i].Activate_Func();
            }
        }
        else if (_stageType == StageType.Hidden)
        {
            //히든 스테이지 클리어
            commonBtnArr[1].Activate_Func();//기억젬 버튼 활성화
        }
    }

    /// <summary>인게임 공용버튼 열린거 모두 닫기</summary>
    public void OnBtnOff_Func(bool _isSfx = true)
    {
        //이미 비활성화된 버튼만 강제로 닫혔다는 사실을 잊은 채 다시 Deactivate_Func()를 호출하면서 stale deActivateDoneAct가 남던 문제를 방지
        foreach (UI_CommonBtn_Script script in commonBtnArr)
        {
            // Only buttons that are active are deactivated.
            if (script.IsActivate)
            {
                script.Deactivate_Func();
            }
        }

        if (diaryBtn != null && GetIsCommonBtnArrContain_Func(diaryBtn) == false)//인게임 버튼 배열에 포함되지 않은 다이어리 전용 버튼만 따로 닫기
        {
            if (diaryBtn.IsActivate)
            {
                diaryBtn.Deactivate_Func();
            }
        }

        if (_isSfx)
        {
            SoundSystem_Manager.Instance.PlaySfx_Func(SfxType.Ingame_Click);
        }
    }

    /// <summary>다음 스테이지 클릭</summary>
    public void OnNextStage_Func()
    {
        if (IsDeactivating || IsActivate == false)//이미 비활성화 중이면 무시
        {
            return;
        }

        OnBtnOff_Func();//버튼은 전부 내리기

        // A hidden stage takes priority. The next stage ID is only checked when there is no hidden
        // stage.
        if (IngameSystem_Manager.Instance.TryGetHiddenStage_Func(out bool _isHiddenStage))
        {
            //히든 스테이지 존재
            SoundSystem_Manager.Instance.OnBgmVolumeControl_Func(true);

            UI_StageSelect_Manager.Instance.Activate_FromHiddenClear_Func();
        }
        else
        {
            // Stage IDs are consecutive. If the current ID is 4, the candidate is 5, and an ID
            // outside the stage table leads to the ending.
            int nextStageID = IngameSystem_Manager.Instance.GetCurrentStageID + 1;//다음 스테이지

            if (DataBase_Manager.Instance.GetStage.IsOutOfStage_Func(nextStageID) == false)
            {
                SoundSystem_Manager.Instance.OnBgmVolumeControl_Func(true);

                CameraSystem_Manager.Instance.OnZoomDefault_Func(DataBase_Manager.Instance.GetDialogue.storyDataS1.clearCameraMoveTime, Ease.Linear);//카메라 기본 위치 이동

                // Buttons come back only after the loading transition finishes. The diary button
                // is shown again only if the save already holds a diary.
                LoadingSystem_Manager.Instance.OnLoading_Func(LoadingSystem_Manager.TransitionSituation.NextStage, () =>
                {
                    commonBtnArr[0].Activate_Func();//스테이지 선택 버튼 활성화
                    SetDiaryBtnActive_Func(GetIsAnyDiaryHave_Func());
                });
            }
            else
            {
                // On the last stage the stage select button is taken down before the ending
                // transition starts.
                commonBtnArr[0].Deactivate_Func();//스테이지 선택 버튼 비활성화

                LoadingSystem_Manager.Instance.OnLoading_Func(LoadingSystem_Manager.TransitionSituation.Ending, () =>
                {
                });
            }
        }
    }

    /// <summary>[재시작] 버튼 클릭 -> 스테이지 다시 시작</summary>
    public void OnRetry_Func()
    {
        if (IsDeactivating || IsActivate == false)//이미 비활성화 중이면 무시
        {
            return;
        }

        // The retry is logged first, before the dialogue is cancelled and the buttons close.
        IngameSystem_Manager.Instance?.OnStageRetryEventLog_Func("IngameRetryButton");

        DialogueSystem_Manager.Instance.CancelDialogue_Func();

        OnBtnOff_Func();

        CameraSystem_Manager.Instance.OnZoomDefault_Func(DataBase_Manager.Instance.GetDialogue.storyDataS1.clearCameraMoveTime, Ease.Linear);//카메라 기본 위치 이동

        //현재 스테이지 재시작
        LoadingSystem_Manager.Instance.OnLoading_Func(LoadingSystem_Manager.TransitionSituation.Retry, () => {
        });
    }

    /// <summary>[스테이지 선택] 버튼 클릭</summary>
    public void OnStageSelect_Func()
    {
        if (IsDeactivating || IsActivate == false)//이미 비활성화 중이면 무시
        {
            return;
        }

        IngameSystem_Manager.Instance.HandleBackToStageSelect_Func();
    }

    /// <summary>회수 완료 이벤트</summary>
    public void OnMemoryGem_Func()
    {
        // The same memoryGemClip is also played on the diary button by OnDiaryPiece_Func.
        commonBtnArr[0].OnAni_Func(memoryGemClip);
    }

    /// <summary>다이어리 조각 도착 이벤트</summary>
    public void OnDiaryPiece_Func()
    {
        if (diaryBtn == null)
        {
            return;
        }

        diaryBtn.OnAni_Func(memoryGemClip);
    }

    /// <summary>다이어리 버튼 노출 상태 설정</summary>
    public void SetDiaryBtnActive_Func(bool _isActive)
    {
        if (diaryBtn == null)
        {
            return;
        }

        if (_isActive)
        {
            diaryBtn.Activate_Func();
            return;
        }

        // Hiding jumps straight to the deactivate-done state with true, rather than running
        // Deactivate_Func.
        diaryBtn.DeactivateDone_Func(true);
    }

    /// <summary>다이어리 버튼 활성화</summary>
    void OnDiaryBtnActive_Func()
    {
        // Skipped while the button is active or still activating, so the activation animation is
        // not restarted.
        if (diaryBtn.IsActivate == false && diaryBtn.IsActivating == false)
        {
            diaryBtn.Activate_Func();
        }
    }

    /// <summary>스테이지 종료 시 획득할 다이어리가 아직 남아 있는지 검사</summary>
    public bool GetIsCurrentStageDiaryOpenable_Func()
    {
        // Returns false whenever a manager, the stage key or the stage's diary is missing. A stage
        // without a diary never counts as openable.
        if (DataBase_Manager.Instance == null || DataBase_Manager.Instance.GetDiary == null || UserSystem_Manager.Instance == null)
        {
            return false;
        }

        if (TryGetCurrentStageKey_Func(out string stageKey) == false)
        {
            return false;
        }

        if (DataBase_Manager.Instance.GetDiary.TryGetDiaryDataByStageKey_Func(stageKey, out DiaryData diaryData) == false)
        {
            return false;
        }

        return UserSystem_Manager.Instance.GetIsDiaryHave_Func(diaryData.Key) == false;
    }

    /// <summary>캐릭터가 다이어리 조각에 도착했고, 아직 획득 등록이 남아 있는 경우 호출</summary>
    public void OnDiaryPieceArrived_Func(DiaryData _diaryData)
    {
        // The first-diary check is taken before registration. If UserSystem_Manager is missing, it
        // counts as not first.
        bool isFirstDiary = UserSystem_Manager.Instance != null && UserSystem_Manager.Instance.GetIsAnyDiaryHave == false;
        OnDiaryPieceArrived_Func(_diaryData, isFirstDiary, false);
    }

    /// <summary>캐릭터가 다이어리 조각에 도착했고, 아직 획득 등록이 남아 있는 경우 호출(연출 시작 전에 예약한 첫 다이어리 정보를 유지한다)</summary>
    public void OnDiaryPieceArrived_Func(DiaryData _diaryData, bool _isFirstDiary, bool _isAlreadyRegistered)
    {
        //다이어리 조각 도착 시 가장 먼저 획득 등록 (USD)
        if (_diaryData == null)
        {
            // Every exit that does not reach the popup releases the input block. Otherwise input
            // would stay blocked after the pickup effect.
            SetDiaryPieceInputBlock_Func(false);
            return;
        }

        if (UserSystem_Manager.Instance == null)
        {
            SetDiaryPieceInputBlock_Func(false);
            return;
        }

        if (TryInitDiaryPopupSingleton_Func() == false)//팝업이 초기화되지 않았으면 조각 연출이 종료되어도 입력 차단이 풀리지 않는 문제 방지
        {
            SetDiaryPieceInputBlock_Func(false);
            return;
        }

        // When _isAlreadyRegistered is true, both SetDiaryHave_Func and the acquire log are
        // skipped, so a reserved diary is registered and logged once. If registration returns
        // false, the block is released and no effect plays.
        if (_isAlreadyRegistered || UserSystem_Manager.Instance.SetDiaryHave_Func(_diaryData))
        {
            if (_isAlreadyRegistered == false && EventLog_Manager.Instance.IsEventLogAvailable)
            {
                EventLogData diaryPieceAcquireEventLogData = diaryPieceAcquireEventLogKey.GetData;
                if (diaryPieceAcquireEventLogData != null)
                {
                    // -1 is passed when there is no IngameSystem_Manager.
                    int ingameCurrentStageID = IngameSystem_Manager.Instance != null ? IngameSystem_Manager.Instance.GetCurrentStageID : -1;
                    string eventLogStageID = IngameSystem_Manager.ResolveEventLogStageIDFromStageKey_Func(_diaryData.stageKey, ingameCurrentStageID);
                    // The count is read after registration, so the first diary logs 1.
                    EventLog_Manager.Instance.OnLogEvent_Func(diaryPieceAcquireEventLogData,
                        new ParamData(diaryPieceAcquireEventLogData.param1, UserSystem_Manager.Instance.GetHaveDiaryKeyList.Count),
                        new ParamData(diaryPieceAcquireEventLogData.param2, IngameSystem_Manager.Instance != null
                            ? IngameSystem_Manager.Instance.GetCurrentStageEventLogPlayTimeSec_Func()
                            : 0f),
                        new ParamData(diaryPieceAcquireEventLogData.param3, eventLogStageID),
                        new ParamData(diaryPieceAcquireEventLogData.param4, _diaryData.Key));
                }
            }

            // The first-diary flag is passed in rather than re-read, because registering the diary
            // changes the answer GetIsAnyDiaryHave would give now.
            OnDiaryHave_Func(_diaryData, _isFirstDiary);
        }
        else
        {
            SetDiaryPieceInputBlock_Func(false);
        }
    }

    /// <summary>캐릭터가 다이어리에 도착하기 전에 첫 다이어리 여부를 예약하고 USD와 버튼 해금 연출을 미리 시작</summary>
    public bool TryReserveDiaryAcquire_Func(DiaryData _diaryData, out bool _isFirstDiary)
    {
        // The out value is false on every early return.
        _isFirstDiary = false;

        if (_diaryData == null)
        {
            return false;
        }

        if (UserSystem_Manager.Instance == null)
        {
            return false;
        }

        // An owned diary is not reserved, and no unlock effect starts for it.
        if (UserSystem_Manager.Instance.GetIsDiaryHave_Func(_diaryData.Key))
        {
            return false;
        }

        _isFirstDiary = UserSystem_Manager.Instance.GetIsAnyDiaryHave == false;
        // The unlock effect starts before the character arrives. OnDiaryHave_Func later recognises
        // the same diary through GetIsPendingDiaryUnlock_Func and does not restart it.
        if (_isFirstDiary)
        {
            StartDiaryUnlockWithAcquireCurve_Func(_diaryData);
        }

        return true;
    }

    /// <summary>다이어리 흭득 성공 시 호출</summary>
    public void OnDiaryHave_Func(DiaryData _diaryData = null)
    {
        // This public overload always takes the non-first path, with no unlock effect.
        OnDiaryHave_Func(_diaryData, false);
    }

    /// <summary>다이어리 흭득 성공 시 호출(첫 다이어리 여부는 조각 도착 체크보다 먼저 결정한다)</summary>
    void OnDiaryHave_Func(DiaryData _diaryData, bool _isFirstDiary)
    {
        if (_isFirstDiary && _diaryData != null)
        {
            //[처음 다이어리 획득 연출 시나리오] 다이어리조각 도착 시 -> 다이어리 버튼 해금 연출 -> 해금 연출이 진행된 이후 다이어리조각이 도착했다면 다이어리 버튼에 다이어리조각 도착 연출, 다이어리 팝업 오픈
            if (GetIsPendingDiaryUnlock_Func(_diaryData) == false)
            {
                StartDiaryUnlockWithAcquireCurve_Func(_diaryData);
            }
            //경우 1. 카메라 포물선 연출 시점
            //경우 2. IngameSystem_Manager에서 체크한 다이어리조각 도착 시점
            isPendingDiaryPieceArrived = true;
            TryOnDiaryGetAfterUnlockAndArrived_Func();
        }
        else
        {
            OnDiaryBtnActive_Func();
            OnDiaryGet_Func(_diaryData);
        }
    }

    bool GetIsPendingDiaryUnlock_Func(DiaryData _diaryData)
    {
        return pendingDiaryUnlockData != null && _diaryData != null && pendingDiaryUnlockData.Key == _diaryData.Key;
    }

    void StartDiaryUnlockWithAcquireCurve_Func(DiaryData _diaryData)
    {
        // Both flags are reset before the unlock starts, so leftovers from an earlier diary cannot
        // trigger the pickup early.
        pendingDiaryUnlockData = _diaryData;
        isPendingDiaryUnlockDone = false;
        isPendingDiaryPieceArrived = false;
        OnDiaryUnlock_Func();
    }

    /// <summary>다이어리 해금 시 호출</summary>
    void OnDiaryUnlock_Func()
    {
        // Without a diary button, the unlock counts as finished at once so the pickup flow can
        // continue.
        if (diaryBtn == null)
        {
            CallEvt_DiaryUnlockDone_Func();
            return;
        }

        if (diaryUnlockClip == null)//버튼(Normal)->버튼(Bounce)->다이어리버튼(Init) 연출
        {
            OnDiaryBtnActive_Func();
            CallEvt_DiaryUnlockDone_Func();
            return;
        }

        //1. (Activate Animation Control) 버튼(Normal)->버튼(Bounce)
        //2. (Activate Animation Control) 다이어리버튼(Init) → 다이어리버튼(Pop) → 다이어리버튼(Normal)
        diaryBtn.OnAniWithActivate_Func(diaryUnlockClip);
    }

    /// <summary>다이어리 버튼이 등장을 완료 했을 때 호출
    /// 애니메이션 클립 없는 케이스 : UI_CommonBtn_Script의 Activate_Func에서 호출
    /// 애니메이션 클립 있는 케이스 : animationState의 Activate Animation Control에서 호출</summary>
    public void CallEvt_DiaryUnlockDone_Func()
    {
        if (diaryBtn != null)
        {
            // Forces the button's animation to the ActivateDone state once the unlock finishes.
            diaryBtn.CallAni_Override_Func(ActivateDoneStr);
        }

        isPendingDiaryUnlockDone = true;//유니티 애니메이션 이벤트가 조각 도착보다 먼저 도착해도 획득 연출이 건너뛰어지지 않도록 보류
        TryOnDiaryGetAfterUnlockAndArrived_Func();
    }

    void TryOnDiaryGetAfterUnlockAndArrived_Func()
    {
        // The pickup waits for both the unlock and the arrival. Whichever of the two comes last
        // triggers it.
        if (isPendingDiaryUnlockDone == false || isPendingDiaryPieceArrived == false)
        {
            return;
        }

        // Pending state is cleared before OnDiaryGet_Func, so a second trigger finds nothing and
        // does not play the pickup twice.
        DiaryData diaryData = pendingDiaryUnlockData;
        pendingDiaryUnlockData = null;
        isPendingDiaryUnlockDone = false;
        isPendingDiaryPieceArrived = false;

        if (diaryData == null)
        {
            return;
        }

        OnDiaryGet_Func(diaryData);//해금 + 도착 둘 다 완료 후 획득 연출
    }

    /// <summary>다이어리 획득 시 호출</summary>
    void OnDiaryGet_Func(DiaryData _diaryData)
    {
        // Held until CallAni_DiaryGetDone_Func, the end of the pickup animation.
        pendingDiaryGetData = _diaryData;
        OnDiaryPiece_Func();
    }

    /// <summary>다이어리 조각 연출 종료 시 호출</summary>
    public void CallAni_DiaryGetDone_Func()
    {
        if (diaryBtn != null)
        {
            diaryBtn.CallAni_Override_Func(ActivateDoneStr);
        }

        // The data is taken once and cleared. A repeated animation event then returns early
        // without opening the popup again.
        DiaryData diaryData = pendingDiaryGetData;
        pendingDiaryGetData = null;

        if (diaryData == null)
        {
            return;
        }

        OpenDiaryAfterAcquire_Func(diaryData);
    }

    /// <summary>획득 연출이 끝난 뒤 다이어리 팝업을 연다</summary>
    void OpenDiaryAfterAcquire_Func(DiaryData _diaryData)
    {
        if (_diaryData == null)
        {
            SetDiaryPieceInputBlock_Func(false);
            return;
        }

        if (TryInitDiaryPopupSingleton_Func() == false)
        {
            SetDiaryPieceInputBlock_Func(false);
            return;
        }

        UI_Singleton_Manager<UI_PopUp_Diary_Manager>.Instance.Activate_WithDiaryData_Func(_diaryData);
        // The input block is lifted only after the popup has been asked to open.
        SetDiaryPieceInputBlock_Func(false);
    }

    /// <summary>다이어리 조각 연출이 진행 중인지 검사</summary>
    bool GetIsDiaryAcquireFlowBlockingManualOpen_Func()
    {
        // Any trace of the pickup flow blocks manual opening, including the raycast block alone or
        // a pending arrival.
        return isDiaryPieceInputBlocked
            || isDiaryPieceUiRaycastBlocked
            || pendingDiaryUnlockData != null
            || pendingDiaryGetData != null
            || isPendingDiaryPieceArrived;
    }

    /// <summary>현재 세이브에 보유한 다이어리 중 제일 높은 stageKey의 그림을 보여줌</summary>
    public void OnDiary_Func()
    {
        if (IsDeactivating || IsActivate == false)
        {
            return;
        }

        // Ignored while the back key manager is halted.
        if (BackKey_Manager.Instance != null && BackKey_Manager.Instance.IsHalted_Func(null))
        {
            return;
        }

        if (GetIsDiaryAcquireFlowBlockingManualOpen_Func())
        {
            return;
        }

        if (UserSystem_Manager.Instance == null)
        {
            return;
        }

        if (UserSystem_Manager.Instance.GetIsAnyDiaryHave == false)
        {
            return;
        }

        if (TryInitDiaryPopupSingleton_Func() == false)
        {
            return;
        }

        UI_Singleton_Manager<UI_PopUp_Diary_Manager>.Instance.Activate_WithLatestDiary_Func();
    }

    /// <summary>인게임 하단 공용 버튼 관리자 비활성화 시작</summary>
    protected override void Deactivating_Func()
    {
        // Unlike OnBtnOff_Func, every button is deactivated here, whether active or not.
        for (int i = 0; i < commonBtnArr.Length; i++)
        {
            commonBtnArr[i].Deactivate_Func();
        }

        if (diaryBtn != null && GetIsCommonBtnArrContain_Func(diaryBtn) == false)
        {
            diaryBtn.Deactivate_Func();
        }

        base.Deactivating_Func();
    }

    /// <summary>다이어리 팝업 싱글톤 초기화</summary>
    bool TryInitDiaryPopupSingleton_Func()
    {
        // Once the popup is initialised, the prefab and root are no longer needed.
        if (UI_Singleton_Manager<UI_PopUp_Diary_Manager>.IsInit)
        {
            return true;
        }

        if (diaryPopupPrefab == null)
        {
            return false;
        }

        RectTransform rootRTRF = diaryPopupRootRtrf;
        if (rootRTRF == null)
        {
            return false;
        }

        UI_Singleton_Manager<UI_PopUp_Diary_Manager>.Init_Func(diaryPopupPrefab, rootRTRF);
        //Init_Func 내부에서 ActivateDone_Func → Deactivate_WithArrow → Release_Func →
        //UI_Singleton_Manager.instance = null 이 호출되므로 바로 IsInit을 반환해 확인
        return UI_Singleton_Manager<UI_PopUp_Diary_Manager>.IsInit;
    }

    /// <summary>다이어리 필수 참조 체크</summary>
    void CheckDiaryMandatoryReference_Func()
    {
        _ = diaryBtn == null;
        _ = diaryPopupPrefab == null;
        _ = diaryPopupRootRtrf == null;
    }

    /// <summary>현재 스테이지의 DiaryData stageKey 조회</summary>
    bool TryGetCurrentStageKey_Func(out string _stageKey)
    {
        _stageKey = null;

        if (DataBase_Manager.Instance == null || DataBase_Manager.Instance.GetStage == null)
        {
            return false;
        }

        int currentStageID = IngameSystem_Manager.Instance != null ? IngameSystem_Manager.Instance.GetCurrentStageID : -1;
        // -1 means there is no IngameSystem_Manager.
        if (currentStageID < 0)
        {
            return false;
        }

        StageData[] stageDataArr = DataBase_Manager.Instance.GetStage.GetDataArr;
        // The current stage ID is used as the index into the stage data array.
        if (Evmeno_Library.TryGetItem_Func(stageDataArr, currentStageID, out StageData stageData) == false)
        {
            return false;
        }

        _stageKey = stageData.Key;
        // A blank key returns false even though _stageKey has been filled.
        return Evmeno_Library.IsNullOrWhiteSpace_Func(_stageKey) == false;
    }

    /// <summary>_targetBtn이 commonBtnArr에 포함되어 있는지 검사</summary>
    bool GetIsCommonBtnArrContain_Func(UI_CommonBtn_Script _targetBtn)
    {
        if (_targetBtn == null || Evmeno_Library.IsHave_Func(commonBtnArr, 1) == false)
        {
            return false;
        }

        for (int i = 0; i < commonBtnArr.Length; i++)
        {
            if (commonBtnArr[i] == _targetBtn)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>현재 저장된 다이어리를 하나 이상 보유 중인지 검사</summary>
    bool GetIsAnyDiaryHave_Func()
    {
        return UserSystem_Manager.Instance != null && UserSystem_Manager.Instance.GetIsAnyDiaryHave;
    }

    /// <summary>다이어리 조각 연출 중 입력 차단/복구</summary>
    public void SetDiaryPieceInputBlock_Func(bool _isBlock)
    {
        if (_isBlock)
        {
            // Blocking is not counted. A second block request does nothing, and one release undoes
            // it.
            if (isDiaryPieceInputBlocked)
            {
                return;
            }

            SetDiaryPieceUiRaycastBlock_Func(true);//획득 연출 동안 하단 버튼 클릭/터치 차단

            // Without InputSystem_Manager the flag is still set, so a later release still restores
            // the raycast.
            if (InputSystem_Manager.Instance == null)
            {
                isDiaryPieceInputBlocked = true;
                return;
            }

            InputSystem_Manager.Instance.Subscribe_Block_Func(DiaryPieceInputBlockKey);
            isDiaryPieceInputBlocked = true;
            return;
        }

        // When nothing is blocked, a release does nothing, so repeated releases from the exit
        // paths are harmless.
        if (isDiaryPieceInputBlocked == false && isDiaryPieceUiRaycastBlocked == false)
        {
            return;
        }

        if (InputSystem_Manager.Instance != null && isDiaryPieceInputBlocked)
        {
            InputSystem_Manager.Instance.Unsubscribe_Block_Func(DiaryPieceInputBlockKey);
        }

        SetDiaryPieceUiRaycastBlock_Func(false);//InputSystem 차단과 별개로 UI Raycast도 항상 복구
        isDiaryPieceInputBlocked = false;
    }

    /// <summary>다이어리 획득 연출 중 상단 버튼 클릭/터치 차단</summary>
    void SetDiaryPieceUiRaycastBlock_Func(bool _isBlock)
    {
        if (_isBlock)
        {
            if (isDiaryPieceUiRaycastBlocked)
            {
                return;
            }

            // Without a canvas manager the flag stays false, and a release will not call
            // OnRaycast_Func.
            if (UI_MainCanvas_Manager.Instance == null)
            {
                return;
            }

            UI_MainCanvas_Manager.Instance.OffRaycast_Func(this);
            isDiaryPieceUiRaycastBlocked = true;
            return;
        }

        if (isDiaryPieceUiRaycastBlocked == false)
        {
            return;
        }

        UI_MainCanvas_Manager.Instance?.OnRaycast_Func(this);
        isDiaryPieceUiRaycastBlocked = false;
    }

    void OnDestroy()
    {
        // Releases any block still held if this object is destroyed mid-effect.
        SetDiaryPieceInputBlock_Func(false);
    }

    /// <summary>
    /// The canvas caller key is the same string as the input block key.
    /// </summary>
    string UI_MainCanvas_Manager.ICanvasRaycastController.GetCallerKey => DiaryPieceInputBlockKey;
}
