/*
 * Runs the stage's intro and clear sequences while holding player input. OnBegin_Func fires a
 * character event and blocks input. When OnStep_Func gets the arrival key, a dialogue plays; on
 * finish the prop gets its event and input is released. On clear the camera zooms and pans. The
 * clear UI waits for a second dialogue plus a delay from dialogue data.
 */
using Evmeno;
using static Evmeno.InputSystem.InputSystem_Manager;
using UnityEngine;
using VirtuosoChallenge;

public class S1_Stage_Script : StageSystem_Script, IInputBlock
{
    [SerializeField]
    private Character_Script charClass;
    [SerializeField]
    private Prop_Script propClass;

    private IInputBlock inputBlockImplementation;

    public override void OnBegin_Func()
    {
        base.OnBegin_Func();
        charClass.CallEvtToDyData_Func("시작");

        this.SubscribeStageInputBlock_Func();
    }

    public void OnStep_Func(string _key)
    {
        if (_key == "시작도착")
        {
            System.Action<string, string> onCompleteCallBack = (_groupID, _dialKey) =>
            {
                propClass.CallEvtToDyData_Func("낙하");
                // Input is released inside the dialogue callback so it stays blocked until the
                // dialogue ends.
                this.UnsubscribeStageInputBlock_Func();
            };

            DialogueSystem_Manager.Instance.OnDialogue_Func(charClass.GetDialPivotPos, "Dialogue_S1_1_1", null, onCompleteCallBack, true);
        }
    }

    public override void OnClear_Func()
    {
        base.OnClear_Func();

        DB_DialogueDataGroup.StoryData_S1 dbData = DataBase_Manager.Instance.GetDialogue.storyDataS1;
        CameraSystem_Manager.Instance.OnZoom_Func(-dbData.findBall_zoomValue, dbData.findBall_timeValue, true, dbData.findBall_zoomEase);

        // The character's world x is added to the current camera x, so the camera pans sideways by
        // that amount while its y stays the same.
        Vector2 movePos = CameraSystem_Manager.Instance.GetCameraPos_Func() + (Vector2.right * charClass.transform.position.x);
        CameraSystem_Manager.Instance.OnMove_Func(movePos, dbData.findBall_timeValue, null, Space.World, dbData.findBall_CameraEase);
    }

    public override void OnStageClearDone_Func(out bool _isShowClearUI)
    {
        base.OnStageClearDone_Func(out _isShowClearUI);
        // This overrides whatever the base set, so the clear UI appears only from the delayed
        // callback below.
        _isShowClearUI = false;

        DB_DialogueDataGroup.StoryData_S1 _dbData = DataBase_Manager.Instance.GetDialogue.storyDataS1;
        DialogueSystem_Manager.Instance.OnDialogue_Func(charClass.GetDialPivotPos, "Dialogue_S1_2_1", null, (_groupID, _dialKey) =>
        {
            Coroutine_C.Invoke_Func(() => { IngameSystem_Manager.Instance.OnShowClearUI_Func(); }, _dbData.clearCameraMoveDelay);
        }, true);
    }

    /// <summary>
    /// The type name serves as the key, so block and unblock calls match the same entry.
    /// </summary>
    string IInputBlock.GetBlockKey => typeof(S1_Stage_Script).Name;
}
