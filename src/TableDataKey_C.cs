/// <summary>
/// Example Key
/// </summary>
public static class TableDataKey_C
{
    /// <summary>
    /// Dialogue_Dialogue_S1_1_1
    /// </summary>
    public const string Dialogue_Dialogue_S1_1_1 = "Dialogue_S1_1_1";

    /// <summary>
    /// Dialogue_Dialogue_S1_2_1
    /// </summary>
    public const string Dialogue_Dialogue_S1_2_1 = "Dialogue_S1_2_1";

    /// <summary>
    /// Dialogue_Dialogue_S1_2_2
    /// </summary>
    public const string Dialogue_Dialogue_S1_2_2 = "Dialogue_S1_2_2";

    /// <summary>
    /// Dialogue_Dialogue_S1_2_3
    /// </summary>
    public const string Dialogue_Dialogue_S1_2_3 = "Dialogue_S1_2_3";

    /// <summary>
    /// Dialogue_Dialogue_S1_2_4
    /// </summary>
    public const string Dialogue_Dialogue_S1_2_4 = "Dialogue_S1_2_4";

    /// <summary>
    /// Dialogue_Dialogue_S1_2_5
    /// </summary>
    public const string Dialogue_Dialogue_S1_2_5 = "Dialogue_S1_2_5";

    /// <summary>
    /// Dialogue_Dialogue_S1_2_6
    /// </summary>
    public const string Dialogue_Dialogue_S1_2_6 = "Dialogue_S1_2_6";

    /// <summary>
    /// Dialogue_Dialogue_S1_3_1
    /// </summary>
    public const string Dialogue_Dialogue_S1_3_1 = "Dialogue_S1_3_1";

    /// <summary>
    /// Dialogue_Dialogue_S4_1
    /// </summary>
    public const string Dialogue_Dialogue_S4_1 = "Dialogue_S4_1";

    /// <summary>
    /// Dialogue_Dialogue_S4_2
    /// </summary>
    public const string Dialogue_Dialogue_S4_2 = "Dialogue_S4_2";

    /// <summary>
    /// Dialogue_Dialogue_S4_3
    /// </summary>
    public const string Dialogue_Dialogue_S4_3 = "Dialogue_S4_3";

    /// <summary>
    /// Dialogue_Dialogue_S12_1
    /// </summary>
    public const string Dialogue_Dialogue_S12_1 = "Dialogue_S12_1";

    /// <summary>
    /// Dialogue_Dialogue_S12_2
    /// </summary>
    public const string Dialogue_Dialogue_S12_2 = "Dialogue_S12_2";

    /// <summary>
    /// Dialogue_Dialogue_S12_3
    /// </summary>
    public const string Dialogue_Dialogue_S12_3 = "Dialogue_S12_3";

    /// <summary>
    /// Dialogue_Dialogue_S12_4
    /// </summary>
    public const string Dialogue_Dialogue_S12_4 = "Dialogue_S12_4";

    /// <summary>
    /// Dialogue_Dialogue_Ending_1
    /// </summary>
    public const string Dialogue_Dialogue_Ending_1 = "Dialogue_Ending_1";

    /// <summary>
    /// Dialogue_Dialogue_Ending_2
    /// </summary>
    public const string Dialogue_Dialogue_Ending_2 = "Dialogue_Ending_2";

    /// <summary>
    /// Dialogue_Dialogue_Ending_3
    /// </summary>
    public const string Dialogue_Dialogue_Ending_3 = "Dialogue_Ending_3";

    /// <summary>
    /// Dialogue_Dialogue_Ending_4
    /// </summary>
    public const string Dialogue_Dialogue_Ending_4 = "Dialogue_Ending_4";

#region "EndKey"
#endregion

    /// <summary>
    /// Diary_Diary_Stage_9_1
    /// </summary>
    public const string Diary_Diary_Stage_9_1 = "Diary_Stage_9_1";

    /// <summary>
    /// Diary_Diary_Stage_13_1
    /// </summary>
    public const string Diary_Diary_Stage_13_1 = "Diary_Stage_13_1";

#region "EndKey"
#endregion

    /// <summary>
    /// EventLog_EventLog_Stage_Start
    /// </summary>
    public const string EventLog_EventLog_Stage_Start = "EventLog_Stage_Start";

    /// <summary>
    /// EventLog_EventLog_Stage_End
    /// </summary>
    public const string EventLog_EventLog_Stage_End = "EventLog_Stage_End";

    /// <summary>
    /// EventLog_EventLog_Stage_Retry
    /// </summary>
    public const string EventLog_EventLog_Stage_Retry = "EventLog_Stage_Retry";

    /// <summary>
    /// EventLog_EventLog_Interaction_Trace_Flush
    /// </summary>
    public const string EventLog_EventLog_Interaction_Trace_Flush = "EventLog_Interaction_Trace_Flush";

    /// <summary>
    /// EventLog_EventLog_Interaction_Prop_Select
    /// </summary>
    public const string EventLog_EventLog_Interaction_Prop_Select = "EventLog_Interaction_Prop_Select";

    /// <summary>
    /// EventLog_EventLog_Interaction_Prop_Drop
    /// </summary>
    public const string EventLog_EventLog_Interaction_Prop_Drop = "EventLog_Interaction_Prop_Drop";

    /// <summary>
    /// EventLog_EventLog_Collection_MemoryPiece_Acquire
    /// </summary>
    public const string EventLog_EventLog_Collection_MemoryPiece_Acquire = "EventLog_Collection_MemoryPiece_Acquire";

    /// <summary>
    /// EventLog_EventLog_Collection_DiaryPiece_Acquire
    /// </summary>
    public const string EventLog_EventLog_Collection_DiaryPiece_Acquire = "EventLog_Collection_DiaryPiece_Acquire";

    /// <summary>
    /// EventLog_EventLog_UI_Title_Action
    /// </summary>
    public const string EventLog_EventLog_UI_Title_Action = "EventLog_UI_Title_Action";

    /// <summary>
    /// EventLog_EventLog_UI_StageSelect_Action
    /// </summary>
    public const string EventLog_EventLog_UI_StageSelect_Action = "EventLog_UI_StageSelect_Action";

    /// <summary>
    /// EventLog_EventLog_UI_Diary_Action
    /// </summary>
    public const string EventLog_EventLog_UI_Diary_Action = "EventLog_UI_Diary_Action";

    /// <summary>
    /// EventLog_EventLog_Stage_Detail_Result
    /// </summary>
    public const string EventLog_EventLog_Stage_Detail_Result = "EventLog_Stage_Detail_Result";

    /// <summary>
    /// EventLog_EventLog_Stage_Detail_Trace_Flush
    /// </summary>
    public const string EventLog_EventLog_Stage_Detail_Trace_Flush = "EventLog_Stage_Detail_Trace_Flush";

#region "EndKey"
#endregion

    /// <summary>
    /// Localize_Lo_Title_Start
    /// </summary>
    public const string Localize_Lo_Title_Start = "Lo_Title_Start";

    /// <summary>
    /// Localize_Lo_Title_Stage
    /// </summary>
    public const string Localize_Lo_Title_Stage = "Lo_Title_Stage";

    /// <summary>
    /// Localize_Lo_Title_Setting
    /// </summary>
    public const string Localize_Lo_Title_Setting = "Lo_Title_Setting";

    /// <summary>
    /// Localize_Lo_Title_Quit
    /// </summary>
    public const string Localize_Lo_Title_Quit = "Lo_Title_Quit";

    /// <summary>
    /// Localize_Lo_Setting_Bgm
    /// </summary>
    public const string Localize_Lo_Setting_Bgm = "Lo_Setting_Bgm";

    /// <summary>
    /// Localize_Lo_Setting_Sfx
    /// </summary>
    public const string Localize_Lo_Setting_Sfx = "Lo_Setting_Sfx";

    /// <summary>
    /// Localize_Lo_Setting_Screen
    /// </summary>
    public const string Localize_Lo_Setting_Screen = "Lo_Setting_Screen";

    /// <summary>
    /// Localize_Lo_Setting_Language
    /// </summary>
    public const string Localize_Lo_Setting_Language = "Lo_Setting_Language";

    /// <summary>
    /// Localize_Lo_13S_Title
    /// </summary>
    public const string Localize_Lo_13S_Title = "Lo_13S_Title";

    /// <summary>
    /// Localize_Lo_Chapter1
    /// </summary>
    public const string Localize_Lo_Chapter1 = "Lo_Chapter1";

    /// <summary>
    /// Localize_Lo_Chapter1_Subtitle
    /// </summary>
    public const string Localize_Lo_Chapter1_Subtitle = "Lo_Chapter1_Subtitle";

    /// <summary>
    /// Localize_Lo_Esc_Continue
    /// </summary>
    public const string Localize_Lo_Esc_Continue = "Lo_Esc_Continue";

    /// <summary>
    /// Localize_Lo_Esc_Reset
    /// </summary>
    public const string Localize_Lo_Esc_Reset = "Lo_Esc_Reset";

    /// <summary>
    /// Localize_Lo_Esc_Setting
    /// </summary>
    public const string Localize_Lo_Esc_Setting = "Lo_Esc_Setting";

    /// <summary>
    /// Localize_Lo_Esc_Main
    /// </summary>
    public const string Localize_Lo_Esc_Main = "Lo_Esc_Main";

    /// <summary>
    /// Localize_Lo_Ending
    /// </summary>
    public const string Localize_Lo_Ending = "Lo_Ending";

    /// <summary>
    /// Localize_Lo_StageNum_Hidden
    /// </summary>
    public const string Localize_Lo_StageNum_Hidden = "Lo_StageNum_Hidden";

    /// <summary>
    /// Localize_Lo_Title_Steam
    /// </summary>
    public const string Localize_Lo_Title_Steam = "Lo_Title_Steam";

    /// <summary>
    /// Localize_Lo_Dialogue_S1_1_1
    /// </summary>
    public const string Localize_Lo_Dialogue_S1_1_1 = "Lo_Dialogue_S1_1_1";

    /// <summary>
    /// Localize_Lo_Dialogue_S1_2_1
    /// </summary>
    public const string Localize_Lo_Dialogue_S1_2_1 = "Lo_Dialogue_S1_2_1";

    /// <summary>
    /// Localize_Lo_Dialogue_S1_2_2
    /// </summary>
    public const string Localize_Lo_Dialogue_S1_2_2 = "Lo_Dialogue_S1_2_2";

    /// <summary>
    /// Localize_Lo_Dialogue_S1_2_3
    /// </summary>
    public const string Localize_Lo_Dialogue_S1_2_3 = "Lo_Dialogue_S1_2_3";

    /// <summary>
    /// Localize_Lo_Dialogue_S1_2_4
    /// </summary>
    public const string Localize_Lo_Dialogue_S1_2_4 = "Lo_Dialogue_S1_2_4";

    /// <summary>
    /// Localize_Lo_Dialogue_S1_2_5
    /// </summary>
    public const string Localize_Lo_Dialogue_S1_2_5 = "Lo_Dialogue_S1_2_5";

    /// <summary>
    /// Localize_Lo_Dialogue_S1_2_6
    /// </summary>
    public const string Localize_Lo_Dialogue_S1_2_6 = "Lo_Dialogue_S1_2_6";

    /// <summary>
    /// Localize_Lo_Dialogue_S1_3_1
    /// </summary>
    public const string Localize_Lo_Dialogue_S1_3_1 = "Lo_Dialogue_S1_3_1";

    /// <summary>
    /// Localize_Lo_Dialogue_S4_1
    /// </summary>
    public const string Localize_Lo_Dialogue_S4_1 = "Lo_Dialogue_S4_1";

    /// <summary>
    /// Localize_Lo_Dialogue_S4_2
    /// </summary>
    public const string Localize_Lo_Dialogue_S4_2 = "Lo_Dialogue_S4_2";

    /// <summary>
    /// Localize_Lo_Dialogue_S4_3
    /// </summary>
    public const string Localize_Lo_Dialogue_S4_3 = "Lo_Dialogue_S4_3";

    /// <summary>
    /// Localize_Lo_Dialogue_S12_1
    /// </summary>
    public const string Localize_Lo_Dialogue_S12_1 = "Lo_Dialogue_S12_1";

    /// <summary>
    /// Localize_Lo_Dialogue_S12_2
    /// </summary>
    public const string Localize_Lo_Dialogue_S12_2 = "Lo_Dialogue_S12_2";

    /// <summary>
    /// Localize_Lo_Dialogue_S12_3
    /// </summary>
    public const string Localize_Lo_Dialogue_S12_3 = "Lo_Dialogue_S12_3";

    /// <summary>
    /// Localize_Lo_Dialogue_S12_4
    /// </summary>
    public const string Localize_Lo_Dialogue_S12_4 = "Lo_Dialogue_S12_4";

    /// <summary>
    /// Localize_Lo_Dialogue_Ending_1
    /// </summary>
    public const string Localize_Lo_Dialogue_Ending_1 = "Lo_Dialogue_Ending_1";

    /// <summary>
    /// Localize_Lo_Dialogue_Ending_2
    /// </summary>
    public const string Localize_Lo_Dialogue_Ending_2 = "Lo_Dialogue_Ending_2";

    /// <summary>
    /// Localize_Lo_Dialogue_Ending_3
    /// </summary>
    public const string Localize_Lo_Dialogue_Ending_3 = "Lo_Dialogue_Ending_3";

    /// <summary>
    /// Localize_Lo_Dialogue_Ending_4
    /// </summary>
    public const string Localize_Lo_Dialogue_Ending_4 = "Lo_Dialogue_Ending_4";

    /// <summary>
    /// Localize_Lo_Diary_Body_1
    /// </summary>
    public const string Localize_Lo_Diary_Body_1 = "Lo_Diary_Body_1";

    /// <summary>
    /// Localize_Lo_Diary_Body_2
    /// </summary>
    public const string Localize_Lo_Diary_Body_2 = "Lo_Diary_Body_2";

    /// <summary>
    /// Localize_Lo_Diary_Date_1
    /// </summary>
    public const string Localize_Lo_Diary_Date_1 = "Lo_Diary_Date_1";

    /// <summary>
    /// Localize_Lo_Diary_Date_2
    /// </summary>
    public const string Localize_Lo_Diary_Date_2 = "Lo_Diary_Date_2";

    /// <summary>
    /// Localize_Lo_StageNum_Str_1
    /// </summary>
    public const string Localize_Lo_StageNum_Str_1 = "Lo_StageNum_Str_1";

    /// <summary>
    /// Localize_Lo_StageNum_Str_2
    /// </summary>
    public const string Localize_Lo_StageNum_Str_2 = "Lo_StageNum_Str_2";

    /// <summary>
    /// Localize_Lo_StageNum_Str_3
    /// </summary>
    public const string Localize_Lo_StageNum_Str_3 = "Lo_StageNum_Str_3";

    /// <summary>
    /// Localize_Lo_StageNum_Str_4
    /// </summary>
    public const string Localize_Lo_StageNum_Str_4 = "Lo_StageNum_Str_4";

    /// <summary>
    /// Localize_Lo_StageNum_Str_5
    /// </summary>
    public const string Localize_Lo_StageNum_Str_5 = "Lo_StageNum_Str_5";

    /// <summary>
    /// Localize_Lo_StageNum_Str_6
    /// </summary>
    public const string Localize_Lo_StageNum_Str_6 = "Lo_StageNum_Str_6";

    /// <summary>
    /// Localize_Lo_StageNum_Str_7
    /// </summary>
    public const string Localize_Lo_StageNum_Str_7 = "Lo_StageNum_Str_7";

    /// <summary>
    /// Localize_Lo_StageNum_Str_8
    /// </summary>
    public const string Localize_Lo_StageNum_Str_8 = "Lo_StageNum_Str_8";

    /// <summary>
    /// Localize_Lo_StageNum_Str_9
    /// </summary>
    public const string Localize_Lo_StageNum_Str_9 = "Lo_StageNum_Str_9";

    /// <summary>
    /// Localize_Lo_StageNum_Str_10
    /// </summary>
    public const string Localize_Lo_StageNum_Str_10 = "Lo_StageNum_Str_10";

    /// <summary>
    /// Localize_Lo_StageNum_Str_11
    /// </summary>
    public const string Localize_Lo_StageNum_Str_11 = "Lo_StageNum_Str_11";

    /// <summary>
    /// Localize_Lo_StageNum_Str_12
    /// </summary>
    public const string Localize_Lo_StageNum_Str_12 = "Lo_StageNum_Str_12";

    /// <summary>
    /// Localize_Lo_StageNum_Str_13
    /// </summary>
    public const string Localize_Lo_StageNum_Str_13 = "Lo_StageNum_Str_13";

    /// <summary>
    /// Localize_Lo_StageNum_Str_14
    /// </summary>
    public const string Localize_Lo_StageNum_Str_14 = "Lo_StageNum_Str_14";

    /// <summary>
    /// Localize_Lo_StageNum_Str_15
    /// </summary>
    public const string Localize_Lo_StageNum_Str_15 = "Lo_StageNum_Str_15";

#region "EndKey"
#endregion

    /// <summary>
    /// Stage_Stage_1
    /// </summary>
    public const string Stage_Stage_1 = "Stage_1";

    /// <summary>
    /// Stage_Stage_2
    /// </summary>
    public const string Stage_Stage_2 = "Stage_2";

    /// <summary>
    /// Stage_Stage_3
    /// </summary>
    public const string Stage_Stage_3 = "Stage_3";

    /// <summary>
    /// Stage_Stage_4
    /// </summary>
    public const string Stage_Stage_4 = "Stage_4";

    /// <summary>
    /// Stage_Stage_5
    /// </summary>
    public const string Stage_Stage_5 = "Stage_5";

    /// <summary>
    /// Stage_Stage_6
    /// </summary>
    public const string Stage_Stage_6 = "Stage_6";

    /// <summary>
    /// Stage_Stage_7
    /// </summary>
    public const string Stage_Stage_7 = "Stage_7";

    /// <summary>
    /// Stage_Stage_8
    /// </summary>
    public const string Stage_Stage_8 = "Stage_8";

    /// <summary>
    /// Stage_Stage_9
    /// </summary>
    public const string Stage_Stage_9 = "Stage_9";

    /// <summary>
    /// Stage_Stage_10
    /// </summary>
    public const string Stage_Stage_10 = "Stage_10";

    /// <summary>
    /// Stage_Stage_11
    /// </summary>
    public const string Stage_Stage_11 = "Stage_11";

    /// <summary>
    /// Stage_Stage_12
    /// </summary>
    public const string Stage_Stage_12 = "Stage_12";

    /// <summary>
    /// Stage_Stage_13
    /// </summary>
    public const string Stage_Stage_13 = "Stage_13";

    /// <summary>
    /// Stage_Stage_14
    /// </summary>
    public const string Stage_Stage_14 = "Stage_14";

    /// <summary>
    /// Stage_Stage_15
    /// </summary>
    public const string Stage_Stage_15 = "Stage_15";

#region "EndKey"
#endregion
}
