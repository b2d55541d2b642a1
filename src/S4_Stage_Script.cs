/*
 * Opens the stage with a dialogue from the first non-null character in stageCharacterList. Input
 * is blocked from dialogue start until its completion callback.
 */
using static Evmeno.InputSystem.InputSystem_Manager;
using UnityEngine;
using VirtuosoChallenge;

public class S4_Stage_Script : StageSystem_Script, IInputBlock
{
    public override void OnBegin_Func()
    {
        base.OnBegin_Func();

        Character_Script comPlayCharScript = null;
        foreach (Character_Script charScript in this.stageCharacterList)
        {
            if (charScript == null)
            {
                continue;
            }

            comPlayCharScript = charScript;
            break;
        }
        if (comPlayCharScript == null)
        {
            // With no non-null character in the list, neither the input block nor the dialogue
            // happens.
            return;
        }

        this.SubscribeStageInputBlock_Func();

        DB_DialogueDataGroup.StoryData_S4 dbData = DataBase_Manager.Instance.GetDialogue.storyDataS4;
        DialogueSystem_Manager.Instance.OnDialogue_Func(comPlayCharScript.GetDialPivotPos, dbData.dialKey, null, (_groupID, _dialKey) =>
        {
            this.UnsubscribeStageInputBlock_Func();
        }, true);
    }

    string IInputBlock.GetBlockKey => typeof(S4_Stage_Script).Name;
}
