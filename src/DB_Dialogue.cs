/*
 * Holds the dialogue table and per-stage direction settings, and links dialogue rows into ordered
 * groups. Init_Library_Func walks dataArr once. It puts each row into a list for its group key and
 * stamps the row with its position in that list. TryGetNextData_Func then uses that stamp to find
 * the following line in the same group. Key lookups go through the base class's dataDic, and color
 * names resolve through colorCodeDataDic. Grouping must run before any next-line request, because
 * TryGetNextData_Func reads only the dictionary that grouping builds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

using Evmeno;
using Evmeno.DB.TableImporter;
using Evmeno.Dialogue;
using Evmeno.DB;

[Serializable]
public class DB_DialogueDataGroup : DataGroup_C<DialogueData>, IDB_Dialogue
{
    // 스토리 데이터 - S1
    [Serializable]
    public class StoryData_S1
    {
        public float findBall_zoomValue = 1.0f;
        public float findBall_timeValue = 1.0f;
        public Ease findBall_zoomEase = Ease.Linear;
        public Ease findBall_CameraEase = Ease.Linear;

        public float clearCameraMoveDelay = 1.0f;
        public float clearCameraMoveTime = 5.0f;
    }
    public StoryData_S1 storyDataS1; // 스토리 데이터 S1

    // 스토리 데이터 - S4
    [Serializable]
    public class StoryData_S4
    {
        public Ease clearCameraEase;
        public DialogueKey dialKey;

        public float clearCameraMoveTime = 5.0f;
        public float endingDelay = 1.0f;
    }
    public StoryData_S4 storyDataS4; // 스토리 데이터 S4

    [Serializable]
    public class Stage14IntroDirectionData
    {
        public DialogueKey dialKey;
        public Ease focusCameraEase;
        public Ease returnCameraEase;
        public Vector2 focusOffset;
        public float focusCameraMoveTime = 1.0f;
        public float returnCameraMoveTime = 1.0f;
    }
    public Stage14IntroDirectionData stage14IntroDirectionData;

    // 스토리 데이터 - S15
    [Serializable]
    public class StoryData_S15
    {
        public Ease clearCameraEase;
        public DialogueKey dialKey;

        public float clearCameraMoveTime = 5.0f;
        public float endingDelay = 1.0f;
    }
    public StoryData_S15 storyDataS15; // 스토리 데이터 S15

    /// <summary>
    /// Maps each group key to its rows in dataArr order. Init_Library_Func rebuilds it, and each
    /// row's group ID equals its index in its list.
    /// </summary>
    Dictionary<string, List<IDialogueData>> groupKeyByDataListDic;
    [SerializeField] Dictionary<string, ColorCodeData> colorCodeDataDic;

    public float descInterval = 0.1f;

    // 초기화 - 프로젝트
    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
    }

    // 초기화 - 하위 클래스 참조용
    protected override void Init_Library_Func()
    {
        base.Init_Library_Func();

        // On a repeat initialization the dictionary is reused and cleared, so group IDs restart at
        // zero instead of continuing from the previous pass.
        if (groupKeyByDataListDic == null)
        {
            groupKeyByDataListDic = new();
        }
        else
        {
            groupKeyByDataListDic.Clear();
        }

        foreach (IDialogueData iter_IData in dataArr)
        {
            string groupKey = iter_IData.GetGroupKey;

            // A row with a blank group key joins no group and keeps whatever groupID it already
            // had, so TryGetNextData_Func never finds a successor for it.
            if (Evmeno_Library.IsNullOrWhiteSpace_Func(groupKey))
                continue;

            if (groupKeyByDataListDic.TryGetValue(groupKey, out var iter_DataList) == false)
            {
                iter_DataList = new();
                groupKeyByDataListDic.Add(groupKey, iter_DataList);
            }

            // The ID is read before the add, so it equals the row's index in the list. Example:
            // rows A(g1), B(g2), C(g1) get IDs 0, 0 and 1.
            int groupId = iter_DataList.Count;
            iter_IData.SetGroupID_Func(groupId);
            iter_DataList.Add(iter_IData);
        }
    }

    // 데이터 받기
    bool ILibraryDataGroup<IDialogueData>.TryGetData_Func(string _key, out IDialogueData _data)
    {
        // A null dataDic or an unknown key returns false with a null result.
        if (dataDic != null &&
            dataDic.ContainsKey(_key) == true)
        {
            _data = dataDic[_key];
            return true;
        }

        _data = null;
        return false;
    }

    public bool TryGetNextData_Func(IDialogueData _endIData, out IDialogueData _nextIData)
    {
        // _endIData must not be null, since its group key is read first.
        var endIData_GroupKey = _endIData.GetGroupKey;
        if (Evmeno_Library.IsNullOrWhiteSpace_Func(endIData_GroupKey) == false &&
            groupKeyByDataListDic.TryGetValue(endIData_GroupKey, out var endIData_DataList) == true)
        {
            var endIData_GroupId = _endIData.GetGroupID;

            // Example: for row C above (group g1, ID 1), this asks TryGetItem_Func for index 2 of
            // g1's list.
            var nextIData_GroupId = endIData_GroupId + 1;
            if (Evmeno_Library.TryGetItem_Func<IDialogueData>(endIData_DataList, nextIData_GroupId,
                out _nextIData) == true)
            {
                return true;
            }
        }

        // Reached when the row has no group, its group is not in the dictionary, or
        // TryGetItem_Func finds nothing at the next index.
        _nextIData = null;
        return false;
    }

    public bool TryGetColorCode_Func(string _str, out string _hexColor)
    {
        // Turns a color name into its hex string through colorCodeDataDic. An unknown name returns
        // false and null.
        if (colorCodeDataDic.TryGetValue(_str, out var colorCodeData) == true)
        {
            _hexColor = colorCodeData.hexColorStr;
            return true;
        }

        _hexColor = null;
        return false;
    }
}

/// <summary>
/// One dialogue row whose explicit IDialogueData members expose its columns. groupID is overwritten
/// by DB_DialogueDataGroup.Init_Library_Func for every row that has a group key.
/// </summary>
[Serializable]
public class DialogueData : Data_C, IDialogueData
{
    public string Key;

    public string groupKey;

    public string speakerType;

    public string nameLczKey;
    public string descLczKey;

    public string speakerAniTrigger;

    public bool isDimOff;

    public float contentGroupPosY;

    public VirtuosoChallenge.DialogueButtonData[] dialogueButtonDataArr;

    public int groupID;

    // 초기화 - 프로젝트
    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
    }

    string IDialogueData.GetKey => Key;
    string IDialogueData.GetGroupKey => groupKey;

    string IDialogueData.GetNameLczKey => nameLczKey;
    string IDialogueData.GetDescLczKey => descLczKey;

    string IDialogueData.GetSpeakerType => speakerType;
    
    string IDialogueData.GetSpeckerAniTrigger => speakerAniTrigger;

    DialogueButtonData[] IDialogueData.GetBtnDataArr => dialogueButtonDataArr;

    bool IDialogueData.IsDimOff => isDimOff;

    int IDialogueData.GetGroupID => groupID;
    void IDialogueData.SetGroupID_Func(int _id) => groupID = _id;
}
