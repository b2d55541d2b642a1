using System.Collections.Generic;
using Evmeno.FrameWork;

/// <summary>
/// 유저 데이터 매니저: 스테이지 진행, 재화, 일기 해금
/// </summary>
public class UserSystem_Manager : Evmeno.FrameWork.UserSystem_Manager
{
    public static new UserSystem_Manager Instance;

    public Stage_C stage { get; private set; }

    public new Wealth_C<WealthType, int> GetWealth => base.GetWealth as Wealth_C<WealthType, int>;

    private UserData GetData => GetUserData as UserData;

    public List<string> GetHaveDiaryKeyList => GetData.userDiaryData.haveDiaryKeyList;

    public bool GetIsAnyDiaryHave => GetHaveDiaryKeyList.Count > 0;

    protected override UserData_C CreateUserData_Func() => new UserData();

    /// <summary>
    /// Layer 0 builds the wealth and stage views over the loaded data; a save without stages starts with
    /// stage 0 unlocked.
    /// </summary>
    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);

        if (_layer == 0)
        {
            Instance = this;

            base.GetWealth = new Wealth_C<WealthType, int>(
                _wealthType => GetWealthData_Func(_wealthType).quantity,
                (_wealthType, _quantity) => GetWealthData_Func(_wealthType).quantity = _quantity,
                (_a, _b) => _a + _b,
                (_a, _b) => _a - _b);

            stage = new Stage_C(GetData.userStageData);

            if (stage.GetData.userStageItemDataList.Count == 0)
                stage.UnlockUpToStageIdIfNeeded_Func(0);
        }
    }

    private UserWealthData GetWealthData_Func(WealthType _wealthType)
    {
        UserWealthData wealthData = GetData.userWealthDataList.Find(_data => _data.wealthType == _wealthType);
        if (wealthData == null)
        {
            wealthData = new UserWealthData(_wealthType, 0);
            GetData.userWealthDataList.Add(wealthData);
        }
        return wealthData;
    }

    #region Diary
    public bool GetIsDiaryHave_Func(string _diaryKey) => GetHaveDiaryKeyList.Contains(_diaryKey);

    /// <summary>
    /// False when the diary is already had; otherwise it is added and saved.
    /// </summary>
    public bool SetDiaryHave_Func(DiaryData _diaryData)
    {
        if (GetIsDiaryHave_Func(_diaryData.Key))
            return false;

        GetHaveDiaryKeyList.Add(_diaryData.Key);
        SaveSystem_Manager.Instance.Save_Func(false);
        return true;
    }

    public void ClearDiaryHave_Func()
    {
        GetHaveDiaryKeyList.Clear();
        SaveSystem_Manager.Instance.Save_Func(false);
    }
    #endregion

    /// <summary>
    /// The user's stage progress: one item per unlocked stage, stage IDs from 0. Every change is saved.
    /// </summary>
    public class Stage_C
    {
        private readonly UserStageData data;

        public Stage_C(UserStageData _data)
        {
            data = _data;
        }

        public UserStageData GetData => data;

        public int GetCurrentStageID => data.currentStageID;

        /// <summary>
        /// One past the highest unlocked stage ID (so 1 when only stage 0 is unlocked).
        /// </summary>
        public int GetLastUnlockStageID
        {
            get
            {
                int lastStageID = -1;
                foreach (UserStageItemData itemData in data.userStageItemDataList)
                    lastStageID = System.Math.Max(lastStageID, itemData.stageId);
                return lastStageID + 1;
            }
        }

        public bool TryGetUserStageItemData_Func(int _stageID, out UserStageItemData _userStageItemData)
        {
            _userStageItemData = data.userStageItemDataList.Find(_itemData => _itemData.stageId == _stageID);
            return _userStageItemData != null;
        }

        /// <summary>
        /// Adds the missing items of stages 0 to _stageID.
        /// </summary>
        public void UnlockUpToStageIdIfNeeded_Func(int _stageID)
        {
            for (int i = 0; i <= _stageID; i++)
            {
                if (!TryGetUserStageItemData_Func(i, out _))
                    data.userStageItemDataList.Add(new UserStageItemData(i));
            }

            SaveSystem_Manager.Instance.Save_Func(false);
        }

        public void SetCurrentStageID_Func(int _stageID)
        {
            data.currentStageID = _stageID;
            SaveSystem_Manager.Instance.Save_Func(false);
        }

        public bool IsMemoryHave_Func(int _stageID) => TryGetUserStageItemData_Func(_stageID, out UserStageItemData itemData) && itemData.isMemoryHave;

        public void SetMemoryHave_Func(int _stageID)
        {
            if (!TryGetUserStageItemData_Func(_stageID, out UserStageItemData itemData))
            {
                UnlockUpToStageIdIfNeeded_Func(_stageID);
                TryGetUserStageItemData_Func(_stageID, out itemData);
            }

            itemData.isMemoryHave = true;
            SaveSystem_Manager.Instance.Save_Func(false);
        }

        /// <summary>
        /// The lowest unlocked stage whose unlock animation has not been watched.
        /// </summary>
        public bool TryGetFirstNotWatchedUnlockStageId_Func(out int _stageID)
        {
            _stageID = -1;
            foreach (UserStageItemData itemData in data.userStageItemDataList)
            {
                if (!itemData.isUnlockAnimationWatched && (_stageID < 0 || itemData.stageId < _stageID))
                    _stageID = itemData.stageId;
            }
            return _stageID >= 0;
        }

        public void SetUnlockAnimationWatched_Func(int _stageID)
        {
            if (!TryGetUserStageItemData_Func(_stageID, out UserStageItemData itemData))
                return;

            itemData.isUnlockAnimationWatched = true;
            SaveSystem_Manager.Instance.Save_Func(false);
        }

        /// <summary>
        /// Locked without an item; an unlocked stage whose animation is still to be watched shows that first;
        /// then Current for the current stage, Unlocked for the rest.
        /// </summary>
        public StageState GetStageStateById_Func(int _stageID)
        {
            if (!TryGetUserStageItemData_Func(_stageID, out UserStageItemData itemData))
                return StageState.Locked;

            if (!itemData.isUnlockAnimationWatched)
                return StageState.UnlockedButNotWatchedAnimation;

            return _stageID == data.currentStageID ? StageState.Current : StageState.Unlocked;
        }
    }
}
