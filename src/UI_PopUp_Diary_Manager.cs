/*
 * Runs the diary pop-up, a book view that pages through the diaries the user owns, ordered by the
 * stage each belongs to. The Activate_With entry points rebuild acquiredDiaryDataList and choose
 * currentIndex and currentDiaryData. Activate_Func then draws that page in diaryBookView, blocks
 * world input and holds a back-key halt until ActivateDone_Func swaps it for the close back key
 * and the language listener. Page buttons start a flip and commit the new index only in the flip's
 * completion callback, while CheckCanPageInput_Func rejects input during flips.
 * DeactivateDone_Func undoes the subscriptions and the input block, and each user action is sent
 * to the event log.
 */
using System;
using System.Collections.Generic;
using Evmeno;
using Evmeno.BackKeySystem;
using Evmeno.SDK;
using UnityEngine;
using VirtuosoChallenge;

public class UI_PopUp_Diary_Manager : UI_Singleton_Manager<UI_PopUp_Diary_Manager>, BackKey_Manager.IBackKey, BackKey_Manager.IHalt
{
    //  Const.
    private const string WorldInputBlockKey = "UI_PopUp_Diary";

    private const string BackKey_DiaryClose = "Diary_Close";



    //  Field.
    private readonly List<DiaryData> acquiredDiaryDataList = new List<DiaryData>();

    private readonly EventLogKey diaryActionEventLogKey = new EventLogKey("EventLog_UI_Diary_Action");

    [SerializeField]
    private UI_DiaryBookView diaryBookView;

    [SerializeField]
    private RectTransform leftHoverObj;

    [SerializeField]
    private RectTransform rightHoverObj;

    /// <summary>
    /// currentIndex and currentDiaryData change together, only through the open methods and
    /// CommitCurrentDiary_Func.
    /// </summary>
    private int currentIndex = 0;

    private DiaryData currentDiaryData = null;

    /// <summary>
    /// Records whether this pop-up holds the world input block, so the block is added once and
    /// removed once.
    /// </summary>
    private bool isWorldInputBlocked = false;



    //  Init.
    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);
    }



    //  Func.
    public void SetData_Func(DiaryData _diaryData)
    {
        if (_diaryData == null)
        {
            return;
        }

        // Only the field is stored; the view is drawn from currentIndex and the list, not from
        // _diaryData itself.
        this.currentDiaryData = _diaryData;

        //  Set.
        diaryBookView.SetInstant_Func(currentIndex, acquiredDiaryDataList);
        // Both arrows are hidden so a hover left from before does not stay on the new page.
        SetHoverObj_Func(false, false);
        SetPageMoveHoverBoundary_Func();
    }

    public void Activate_WithLatestDiary_Func()
    {
        SetAcquiredDiaryList_Func();
        // Example: three owned diaries give index 2, the last in stage order; with none the index
        // is 0 and the method returns without opening.
        this.currentIndex = Mathf.Max(0, acquiredDiaryDataList.Count - 1);

        if (acquiredDiaryDataList.Count <= 0)
        {
            return;
        }

        this.currentDiaryData = acquiredDiaryDataList[currentIndex];
        OnDiaryActionEventLog_Func("OpenLatest", currentDiaryData);
        Activate_Func();
    }

    public void Activate_WithDiaryData_Func(DiaryData _diaryData)
    {
        if (_diaryData == null)
        {
            return;
        }

        SetAcquiredDiaryList_Func();
        // If the key is not in the list the index stays 0, but currentDiaryData still becomes
        // _diaryData.
        SetCurrentIndexByDiaryKey_Func(_diaryData.Key);

        this.currentDiaryData = _diaryData;

        OnDiaryActionEventLog_Func("OpenAcquired", currentDiaryData);
        Activate_Func();
    }



    //  Callback.
    public override void Activate_Func()
    {
        // A back-key halt is held from opening until ActivateDone_Func, and it is added only if
        // not already held.
        if (BackKey_Manager.Instance.IsHalted_Func(this) == false)
        {
            BackKey_Manager.Instance.Subscribe_Halt_Func(this);
        }

        // Without a diary set, drawing the view is skipped and only the base opens.
        if (currentDiaryData != null)
        {
            SetData_Func(currentDiaryData);
        }

        base.Activate_Func();
        SetWorldInputBlock_Func(true);
    }

    protected override void ActivateDone_Func()
    {
        base.ActivateDone_Func();

        // These checks stop repeated activations from subscribing the close key twice or leaving
        // the halt in place.
        if (BackKey_Manager.Instance.IsSubscribedKey_Func(BackKey_DiaryClose) == false)
        {
            BackKey_Manager.Instance.Subscribe_Back_Func(this, BackKey_DiaryClose);
        }

        if (BackKey_Manager.Instance.IsHalted_Func(this) == true)
        {
            BackKey_Manager.Instance.Unsubscribe_Halt_Func(this);
        }

        // Language updates are followed only while open; CallDel_LanguageChanged_Func also checks
        // IsActivate.
        LocalizeSystem_Manager.Instance.Subscribe_LangTypeChanged_Func(CallDel_LanguageChanged_Func, false);
    }

    public override void DeactivateDone_Func(bool _isInit = false)
    {
        // During init none of these subscriptions exist, so only the base call and the input
        // unblock run.
        if (_isInit == false)
        {
            LocalizeSystem_Manager.Instance.Unsubscribe_LangTypeChanged_Func(CallDel_LanguageChanged_Func);
            BackKey_Manager.Instance.Unsubscribe_Back_Func(this, BackKey_DiaryClose);

            if (BackKey_Manager.Instance.IsHalted_Func(this) == true)
            {
                BackKey_Manager.Instance.Unsubscribe_Halt_Func(this);
            }
        }

        base.DeactivateDone_Func(_isInit);
        SetWorldInputBlock_Func(false);
    }

    public void CallBtn_Close_Func()
    {
        OnDiaryActionEventLog_Func("Close", currentDiaryData);
        Deactivate_Func();
    }

    public void CallBtn_Left_Func()
    {
        if (CheckCanPageInput_Func() == false)
        {
            return;
        }

        // The first page has nothing to its left.
        if (currentIndex <= 0)
        {
            return;
        }

        int fromIndex = this.currentIndex;
        DiaryData fromDiaryData = this.currentDiaryData;

        int targetIndex = this.currentIndex - 1;
        // The target is read before the flip and captured by the callback, which uses it for the
        // commit.
        DiaryData targetDiaryData = acquiredDiaryDataList[targetIndex];

        SetHoverObj_Func(false, false);
        // currentIndex changes only when the flip completes, so the log and hover bounds use the
        // new page; until then CheckCanPageInput_Func blocks further flips.
        diaryBookView.FlipLeft_Func(fromIndex, fromDiaryData, targetIndex, targetDiaryData, delegate
        {
            CommitCurrentDiary_Func(targetIndex, targetDiaryData);
            OnDiaryActionEventLog_Func("PageLeft", currentDiaryData);
            SetPageMoveHoverBoundary_Func();
        });
    }

    public void CallBtn_Right_Func()
    {
        if (CheckCanPageInput_Func() == false)
        {
            return;
        }

        // Example: with 3 diaries at index 2, 3 <= 3, so the last page stops here.
        if (acquiredDiaryDataList.Count <= (currentIndex + 1))
        {
            return;
        }

        int fromIndex = this.currentIndex;
        DiaryData fromDiaryData = this.currentDiaryData;

        int targetIndex = this.currentIndex + 1;
        DiaryData targetDiaryData = acquiredDiaryDataList[targetIndex];

        SetHoverObj_Func(false, false);
        diaryBookView.FlipRight_Func(fromIndex, fromDiaryData, targetIndex, targetDiaryData, delegate
        {
            CommitCurrentDiary_Func(targetIndex, targetDiaryData);
            OnDiaryActionEventLog_Func("PageRight", currentDiaryData);
            SetPageMoveHoverBoundary_Func();
        });
    }

    private void OnDiaryActionEventLog_Func(string _actionType, DiaryData _diaryData)
    {
        if (EventLog_Manager.Instance.IsEventLogAvailable == false)
        {
            return;
        }

        EventLogData eventLogData = diaryActionEventLogKey.GetData;
        if (eventLogData == null)
        {
            return;
        }

        // The stage ID is resolved from the diary's stage key; with no diary it is an empty
        // string.
        string stageIDValue = _diaryData != null ? IngameSystem_Manager.ResolveEventLogStageIDFromStageKey_Func(_diaryData.stageKey, -1) : string.Empty;

        // Six parameters are sent: action, diary key, current index, list size, stage ID and total
        // play time.
        EventLog_Manager.Instance.OnLogEvent_Func(eventLogData,
            new ParamData(eventLogData.param1, _actionType),
            new ParamData(eventLogData.param2, _diaryData != null ? _diaryData.Key : string.Empty),
            new ParamData(eventLogData.param3, currentIndex),
            new ParamData(eventLogData.param4, acquiredDiaryDataList.Count),
            new ParamData(eventLogData.param5, stageIDValue),
            new ParamData(eventLogData.param6, IngameSystem_Manager.GetEventLogTotalPlayTimeSec_Func()));
    }

    public void CallEvt_LeftHover_Func(bool _isOn)
    {
        // Hover arrows are forced off while a page is flipping.
        if (diaryBookView != null && diaryBookView.IsFlipping == true)
        {
            _isOn = false;
        }

        SetHoverObj_Func(_isOn, false);
    }

    public void CallEvt_RightHover_Func(bool _isOn)
    {
        if (diaryBookView != null && diaryBookView.IsFlipping == true)
        {
            _isOn = false;
        }

        SetHoverObj_Func(false, _isOn);
    }



    //  Other Func.
    private void SetAcquiredDiaryList_Func()
    {
        // The list is cleared first, so a missing user or database manager leaves it empty.
        acquiredDiaryDataList.Clear();

        UserSystem_Manager userManager = UserSystem_Manager.Instance;
        if (userManager == null)
        {
            return;
        }

        DataBase_Manager dataBaseManager = DataBase_Manager.Instance;
        if (dataBaseManager == null || dataBaseManager.GetDiary == null)
        {
            return;
        }

        var haveDiaryKeyList = userManager.GetHaveDiaryKeyList;
        for (int i = 0; i < haveDiaryKeyList.Count; i++)
        {
            string diaryKey = haveDiaryKeyList[i];
            // Owned keys that have no diary in the database are skipped.
            if (dataBaseManager.GetDiary.TryGetData_Func(diaryKey, out DiaryData diaryData) == false)
            {
                continue;
            }

            acquiredDiaryDataList.Add(diaryData);
        }

        // Diaries whose stage key matches no stage get -1 and sort first; List.Sort is unstable,
        // so diaries of the same stage may end up in any order.
        acquiredDiaryDataList.Sort((a, b) =>
        {
            int stageIndexA = GetStageIndex_Func(a);
            int stageIndexB = GetStageIndex_Func(b);
            return stageIndexA.CompareTo(stageIndexB);
        });
    }

    private void SetCurrentIndexByDiaryKey_Func(string _diaryKey)
    {
        // Defaults to the first page when the key is not found.
        this.currentIndex = 0;

        for (int i = 0; i < acquiredDiaryDataList.Count; i++)
        {
            if (Evmeno_Library.IsCompare_Func(acquiredDiaryDataList[i].Key, _diaryKey) == false)
            {
                continue;
            }

            this.currentIndex = i;
            return;
        }
    }

    private int GetStageIndex_Func(DiaryData _diaryData)
    {
        if (_diaryData == null || DataBase_Manager.Instance == null || DataBase_Manager.Instance.GetStage == null)
        {
            return -1;
        }

        StageData[] stageDataArr = DataBase_Manager.Instance.GetStage.GetDataArr;
        for (int i = 0; i < stageDataArr.Length; i++)
        {
            StageData stageData = stageDataArr[i];
            if (stageData == null)
            {
                continue;
            }

            // The index is the stage's position in the stage data array, e.g. the third entry
            // gives 2.
            if (Evmeno_Library.IsCompare_Func(stageData.Key, _diaryData.stageKey) == true)
            {
                return i;
            }
        }

        return -1;
    }

    private void SetHoverObj_Func(bool _isLeftOn, bool _isRightOn)
    {
        if (leftHoverObj != null)
        {
            // Each arrow shows only if it is asked for and a page exists in that direction; e.g.
            // at index 0 the left arrow stays off.
            leftHoverObj.gameObject.SetActive(_isLeftOn == true && 0 < this.currentIndex);
        }

        if (rightHoverObj != null)
        {
            rightHoverObj.gameObject.SetActive(_isRightOn == true && (this.currentIndex + 1) < acquiredDiaryDataList.Count);
        }
    }

    private void SetPageMoveHoverBoundary_Func()
    {
        // Unlike SetHoverObj_Func, this only hides an arrow at an edge and never turns one on.
        bool canPageLeft = 0 < this.currentIndex;
        bool canPageRight = (this.currentIndex + 1) < acquiredDiaryDataList.Count;

        if (canPageLeft == false && leftHoverObj != null)
        {
            leftHoverObj.gameObject.SetActive(false);
        }

        if (canPageRight == false && rightHoverObj != null)
        {
            rightHoverObj.gameObject.SetActive(false);
        }
    }

    private void CommitCurrentDiary_Func(int _targetIndex, DiaryData _targetDiaryData)
    {
        this.currentIndex = _targetIndex;
        this.currentDiaryData = _targetDiaryData;
    }

    private bool CheckCanPageInput_Func()
    {
        if (IsActivate == false || IsDeactivating == true)
        {
            return false;
        }

        if (diaryBookView.IsFlipping == true)
        {
            return false;
        }

        if (acquiredDiaryDataList.Count <= 0)
        {
            return false;
        }

        return true;
    }

    private void SetWorldInputBlock_Func(bool _isBlock)
    {
        if (_isBlock == true)
        {
            // Repeated block calls do nothing while the key is held.
            if (isWorldInputBlocked == true)
            {
                return;
            }

            if (InputSystem_Manager.Instance == null)
            {
                return;
            }

            InputSystem_Manager.Instance.Subscribe_Block_Func(WorldInputBlockKey);
            isWorldInputBlocked = true;

            return;
        }

        if (isWorldInputBlocked == false)
        {
            return;
        }

        // With the input manager gone the flag is cleared anyway, so a later open can block again.
        if (InputSystem_Manager.Instance == null)
        {
            isWorldInputBlocked = false;
            return;
        }

        InputSystem_Manager.Instance.Unsubscribe_Block_Func(WorldInputBlockKey);
        isWorldInputBlocked = false;
    }



    //  CallBackDelegate.
    private void CallDel_LanguageChanged_Func(SystemLanguage _langType)
    {
        // Ignored while the pop-up is closed.
        if (IsActivate == false)
        {
            return;
        }

        diaryBookView.OnLanguageChanged_Func();
    }



    //  BackKey.
    void BackKey_Manager.IBackKey.ActivateByBackSystem_Func()
    {
    }

    void BackKey_Manager.IBackKey.OnBackByBackSystem_Func(string _key)
    {
        // Only the close key acts; it closes the same way as the close button, including its log
        // entry.
        if (_key == BackKey_DiaryClose)
        {
            CallBtn_Close_Func();
        }
    }



    /// <summary>
    /// The halt is keyed by the class name.
    /// </summary>
    string BackKey_Manager.IHalt.GetKey => nameof(UI_PopUp_Diary_Manager);
}
