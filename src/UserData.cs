/*
 * Serializable save data for a user: wealth entries, stage progress with optional hidden stage
 * state, and owned diary keys. Constructors give a new UserData empty lists and empty child
 * objects. The exception is userHiddenStageData, which starts null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserData : Evmeno.FrameWork.UserData_C
{
    /// <summary>
    /// 유저의 재화 목록
    /// </summary>
    public List<UserWealthData> userWealthDataList;

    /// <summary>
    /// 유저의 스테이지 정보
    /// </summary>
    public UserStageData userStageData;

    /// <summary>
    /// 유저의 일기 해금 정보
    /// </summary>
    public UserDiaryData userDiaryData;

    public UserData() : base()
    {
        userWealthDataList = new List<UserWealthData>();
        userStageData = new UserStageData();
        userDiaryData = new UserDiaryData();
    }
}

[Serializable]
public class UserStageData
{
    /// <summary>
    /// 현재 세이브 기준 스테이지 id
    /// </summary>
    public int currentStageID;

    /// <summary>
    /// One entry per stage; nothing here enforces unique stageId values or their order.
    /// </summary>
    public List<UserStageItemData> userStageItemDataList;

    public UserStageData()
    {
        currentStageID = 0;

        userStageItemDataList = new List<UserStageItemData>();
    }
}

[Serializable]
public class UserStageItemData
{
    /// <summary>
    /// 스테이지의 고유 ID
    /// </summary>
    public int stageId;

    public bool isMemoryHave;

    public bool isUnlockAnimationWatched;

    /// <summary>
    /// Null until something creates it, so readers must check for null first.
    /// </summary>
    public UserHiddenStageData userHiddenStageData;

    public UserStageItemData(int _stageId)
    {
        this.stageId = _stageId;
        isMemoryHave = false;
        isUnlockAnimationWatched = false;
        this.userHiddenStageData = null;
    }
}

[Serializable]
public class UserHiddenStageData
{
    /// <summary>
    /// Set independently of isClear; nothing here ties the two flags together.
    /// </summary>
    public bool isUnlocked;
    public bool isClear;

    public UserHiddenStageData()
    {
        isUnlocked = false;
        isClear = false;
    }
}

[Serializable]
public class UserDiaryData
{
    /// <summary>
    /// Owned diary keys; the list itself does not reject duplicates.
    /// </summary>
    public List<string> haveDiaryKeyList;
    public UserDiaryData() { this.haveDiaryKeyList = new List<string>(); }
}
