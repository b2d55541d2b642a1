/*
 * Builds a fresh UserData for testing from inspector values. It adds an optional diary key and one
 * stage entry for each id from 0 up to currentStageID - 1, applying per-stage test flags where an
 * array entry exists. The last step adds a Piece wealth of pieceNum plus one for each stage
 * holding a memory gem.
 */
using UnityEngine;

using Evmeno;
using Evmeno.FrameWork;

using System;
using Evmeno.Remocon;

public class Test_UserData : Test_UserData_C
{
    [Serializable]
    public class TestStageData
    {
        public string str;

        public bool isMemoryGemHave;
        public bool isHiddenStageClear;
    }

    /// <summary>
    /// Number of stage entries generated; 0 or less creates none.
    /// </summary>
    [SerializeField] int currentStageID;

    /// <summary>
    /// Stages with an id below this are marked as having watched the unlock animation; the default
    /// 1 marks only stage 0.
    /// </summary>
    [SerializeField] int unlockShowStageID = 1;

    [SerializeField] int pieceNum = 1;

    [SerializeField] string initialHaveDiaryKey;
    [SerializeField] TestStageData[] testStageDataArr;

    protected override UserData_C GetUserOverrideData_Func()
    {
        UserData userOverrideData = new UserData();

        if(!Evmeno.Evmeno_Library.IsNullOrWhiteSpace_Func(initialHaveDiaryKey))
        {
            // The Contains check keeps the key from being added twice.
            if(!userOverrideData.userDiaryData.haveDiaryKeyList.Contains(initialHaveDiaryKey)) 
                userOverrideData.userDiaryData.haveDiaryKeyList.Add(initialHaveDiaryKey);
        }

        // 0 ~ currentStageID - 1 에 대한 저장 데이터가 추가됨.
        // 기억 보석을 지닌 스테이지마다 조각 수를 1 추가함.
        int tempPieceNum = pieceNum;
        // With currentStageID = 3, pieceNum = 1 and gem flags [true, false, true], stages 0 to 2
        // are added and the pieces come to 3.
        for (int i = 0; i < currentStageID; i++)
        {
            // 1. 스테이지 item 데이터를 생성
            UserStageItemData userStageItemData = new UserStageItemData(i);
            // 2. 해당 스테이지의 테스트 데이터가 있으면 적용
            if(Evmeno_Library.TryGetItem_Func(testStageDataArr, i, out TestStageData testStageData))
            {
                // Stages beyond the array length keep the constructor default of false.
                userStageItemData.isMemoryHave = testStageData.isMemoryGemHave;

                // Hidden stage data is created only when the clear flag is set; it sets
                // isUnlocked, and isClear stays false.
                if (testStageData.isHiddenStageClear)
                {
                    if (userStageItemData.userHiddenStageData == null)
                        userStageItemData.userHiddenStageData = new UserHiddenStageData();
                    userStageItemData.userHiddenStageData.isUnlocked = testStageData.isHiddenStageClear;
                }
            }
            userStageItemData.isUnlockAnimationWatched = i < unlockShowStageID;

            // 3. stage item에 대한 부분 추가
            userOverrideData.userStageData.userStageItemDataList.Add(userStageItemData);

            if (userStageItemData.isMemoryHave) tempPieceNum += 1;
        }

        // One Piece entry holding the accumulated count.
        var wealthData = new UserWealthData(WealthType.Piece, tempPieceNum);
        userOverrideData.userWealthDataList.Add(wealthData);
        return userOverrideData;
    }
}
