/*
 * Project-level database that owns the table data groups and hands them out. Instance loads the
 * manager asset once and caches it in a static field. Each group getter returns its serialized
 * reference, or loads the asset from dataGroupSobjPath plus the group's class name. Init_Func at
 * layer 0 passes this manager to Debug_C and then initializes every group in a fixed order.
 */
using UnityEngine;

using Evmeno.FrameWork;
using Evmeno.SDK.Purchase;
using Evmeno;

public class DataBase_Manager : global::Evmeno.FrameWork.DataBase_Manager
{
    /// <summary>
    /// The static cache is reloaded only while it is null.
    /// </summary>
    static DataBase_Manager instance;

    [SerializeField]
    Debug_C.PrintLogType printLogType = Debug_C.PrintLogType.Common;

    // 데이터 그룹 - 각 테이블
    [SerializeField]
    DB_DefineDataGroup define;

    [SerializeField]
    DB_LocalizeDataGroup localize;

    [SerializeField]
    DB_DialogueDataGroup dialogue;

    [SerializeField]
    DB_StageDataGroup stage;

    [SerializeField]
    DB_DiaryDataGroup diary;

    [SerializeField]
    DB_EventLogDataGroup eventLog;

    /// <summary>
    /// There is no in-app purchase table, so GetInapp_C always returns null.
    /// </summary>
    public override IDB_Inapp GetInapp_C => null;

    protected override void Init_Project_Func()
    {
        base.Init_Project_Func();
    }

    public static DataBase_Manager Instance
    {
        get
        {
            // 생성이 안되어 있으면 생성
            if (instance == null)
            {
                // Str and dataGroupSobjPath come from the framework base class.
                instance = AssetLoad_C.Load_Func<DataBase_Manager>(Str, AssetLoad_C.LoadType.None);
            }
            return instance;
        }
    }

    // 기획 정보
    public DB_DefineDataGroup GetDefine
    {
        get
        {
            // Each getter loads only when its field is empty, so an inspector assignment takes
            // precedence over the path.
            if (define == null)
                define = AssetLoad_C.Load_Func<DB_DefineDataGroup>(dataGroupSobjPath + nameof(DB_DefineDataGroup), AssetLoad_C.LoadType.None);
            return define;
        }
    }

    // 현지화
    public DB_LocalizeDataGroup GetLocalize
    {
        get
        {
            if (localize == null)
                localize = AssetLoad_C.Load_Func<DB_LocalizeDataGroup>(dataGroupSobjPath + nameof(DB_LocalizeDataGroup), AssetLoad_C.LoadType.None);
            return localize;
        }
    }

    // 대화
    public DB_DialogueDataGroup GetDialogue
    {
        get
        {
            if (dialogue == null)
            {
                dialogue = AssetLoad_C.Load_Func<DB_DialogueDataGroup>(dataGroupSobjPath + nameof(DB_DialogueDataGroup), AssetLoad_C.LoadType.None);
            }

            return dialogue;
        }
    }

    // 스테이지
    public DB_StageDataGroup GetStage
    {
        get
        {
            if (stage == null)
            {
                stage = AssetLoad_C.Load_Func<DB_StageDataGroup>(dataGroupSobjPath + nameof(DB_StageDataGroup), AssetLoad_C.LoadType.None);
            }

            return stage;
        }
    }

    // 일기장
    public DB_DiaryDataGroup GetDiary
    {
        get
        {
            if (diary == null)
            {
                diary = AssetLoad_C.Load_Func<DB_DiaryDataGroup>(dataGroupSobjPath + nameof(DB_DiaryDataGroup), AssetLoad_C.LoadType.None);
            }

            return diary;
        }
    }

    public DB_EventLogDataGroup GetEventLog
    {
        get
        {
            if (eventLog == null)
            {
                eventLog = AssetLoad_C.Load_Func<DB_EventLogDataGroup>(dataGroupSobjPath + nameof(DB_EventLogDataGroup), AssetLoad_C.LoadType.None);
            }

            return eventLog;
        }
    }

    /// <summary>
    /// Both return the fields directly, without the on-demand load that GetLocalize and GetDialogue
    /// perform.
    /// </summary>
    public override IDB_Localize GetLocalize_C => localize;

    public override Evmeno.Dialogue.IDB_Dialogue GetDialogue_C => dialogue;

    protected override Debug_C.PrintLogType GetPrintLogType => printLogType;

    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);

        if (_layer == 0)
        {
            Debug_C.Init_Func(this);
            // Init uses the fields, not the loading getters, so every group must already be
            // assigned here. Other layer values do nothing beyond the base call.
            define.Init_Func();
            localize.Init_Func();
            dialogue.Init_Func();
            stage.Init_Func();
            diary.Init_Func();
            eventLog.Init_Func();
        }
    }
}
