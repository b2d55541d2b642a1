using Evmeno.CatchInterface;
using Evmeno.InputSystem;
using System.Collections.Generic;
using UnityEngine;
using static Evmeno.InputSystem.InputSystem_Manager;
using VirtuosoChallenge;

/// <summary>
/// 14스테이지 전용 입구 포커스 연출과 출입문 상태 분기를 담당합니다.
/// </summary>
public class S14_Stage_Script : StageSystem_Script, IInputBlock
{
    #region Variables
    // 씬에 배치된 출입문 캐릭터 목록입니다.
    [SerializeField]
    private S14_DoorChar_Script[] doorCharArr;
    #endregion

    #region Func
    // 14스테이지 입장 시 대상 캐릭터로 카메라를 옮기고 인트로 대사를 재생하도록 세팅합니다.
    public override void OnBegin_Func()
    {
        // Doors are registered before base begin so they are in the list base setup works with.
        EnsureDoorCharactersRegistered_Func();

        base.OnBegin_Func();

        // 대사 대상 캐릭터를 찾을 수 없으면 카메라와 입력을 건드리지 않습니다.
        if (!TryGetIntroDialogueTarget_Func(out Character_Script dialogueTargetClass))
            return;

        // Input stays blocked from here until the return camera move finishes after the dialogue.
        SubscribeStageInputBlock_Func();
        DB_DialogueDataGroup.Stage14IntroDirectionData dbData = DataBase_Manager.Instance.GetDialogue.stage14IntroDirectionData;
        // The return position is the stage object's own position, not the camera's position at the
        // start.
        Vector2 stageCenterCameraPos = transform.position;
        Vector2 intoFocusCameraPos = GetIntroFocusCameraPos_Func(dialogueTargetClass, dbData, stageCenterCameraPos);
        Vector2 returnCameraPos = stageCenterCameraPos;

        // 카메라가 이미 포커스 위치에 있으면 이동 없이 바로 대사를 시작합니다.
        if (Vector2.Distance(CameraSystem_Manager.Instance.GetCameraPos_Func(), intoFocusCameraPos) <= 0.01f)
        {
            OnIntroFocusCameraMoveDone_Func(dialogueTargetClass, dbData, returnCameraPos);
            return;
        }

        CameraSystem_Manager.Instance.OnMove_Func(intoFocusCameraPos, dbData.focusCameraMoveTime, () => OnIntroFocusCameraMoveDone_Func(dialogueTargetClass, dbData, returnCameraPos), Space.World, dbData.focusCameraEase);
    }

    // 포커스 카메라 이동이 끝나면 인트로 대사를 재생하고, 대사가 끝나면 카메라를 되돌린 뒤 입력 차단을 해제합니다.
    private void OnIntroFocusCameraMoveDone_Func(Character_Script _dialogueTargetClass, DB_DialogueDataGroup.Stage14IntroDirectionData _dbData, Vector2 _returnCameraPos)
    {
        DialogueSystem_Manager.Instance.OnDialogue_Func(_dialogueTargetClass.GetDialPivotPos, (string)_dbData.dialKey, null, (_groupID, _dialKey) =>
        {
            // Input is unblocked only after the camera is back, not when the dialogue closes.
            CameraSystem_Manager.Instance.OnMove_Func(_returnCameraPos, _dbData.returnCameraMoveTime, () => UnsubscribeStageInputBlock_Func(), Space.World, _dbData.returnCameraEase);
        }, true);
    }

    // 14스테이지 대사 대상 캐릭터 위치를 기준으로 스테이지 스폰 오프셋을 별도로 계산합니다.
    public override bool TryGetStageEnterSpawnOffset_Func(Vector2 _baseSpawnPos, out Vector2 _spawnOffset)
    {
        if (TryGetIntroDialogueTarget_Func(out Character_Script dialogueTargetClass))
        {
            DB_DialogueDataGroup.Stage14IntroDirectionData dbData = DataBase_Manager.Instance.GetDialogue.stage14IntroDirectionData;
            // Despite the name this is the target's position; for example base x 20, target x 5
            // and offset x 2 give a spawn offset of (13, 0).
            Vector2 stageCenterCameraPos = dialogueTargetClass.transform.position;
            
            // Only x is offset; the y offset is always 0.
            _spawnOffset = new Vector2(_baseSpawnPos.x - (stageCenterCameraPos.x + dbData.focusOffset.x), 0.0f);
            return true;
        }

        return base.TryGetStageEnterSpawnOffset_Func(_baseSpawnPos, out _spawnOffset);
    }

    // 포커스 카메라의 x좌표는 대상 캐릭터 기준으로, y좌표는 스테이지 중심 높이를 유지합니다.
    private Vector2 GetIntroFocusCameraPos_Func(Character_Script _dialogueTargetClass, DB_DialogueDataGroup.Stage14IntroDirectionData _dbData, Vector2 _stageCenterCameraPos)
    {
        // For example a target at x 5 with offset x 2 and stage y 1 gives a focus position of (7,
        // 1).
        return new Vector2(_dialogueTargetClass.transform.position.x + _dbData.focusOffset.x, _stageCenterCameraPos.y);
    }

    // 스테이지 캐릭터 목록에서 대사와 입장 기준 캐릭터를 찾습니다.
    private bool TryGetIntroDialogueTarget_Func(out Character_Script _dialogueTargetClass)
    {
        // The first non-null entry wins, so list order decides the target; doors added on begin go
        // after existing entries.
        foreach (Character_Script dialogueTargetClass in stageCharacterList)
        {
            if (dialogueTargetClass == null)
                continue;

            _dialogueTargetClass = dialogueTargetClass;
            return true;
        }

        _dialogueTargetClass = null;
        return false;
    }

    // 씬에 배치된 출입문 캐릭터를 모두 목록에 등록합니다.
    private void EnsureDoorCharactersRegistered_Func()
    {
        if (stageCharacterList == null)
            stageCharacterList = new List<Character_Script>();

        // Includes inactive doors; the serialized doorCharArr is not used here.
        S14_DoorChar_Script[] sceneDoorCharArr = GetComponentsInChildren<S14_DoorChar_Script>(true);

        foreach (S14_DoorChar_Script doorCharScript in sceneDoorCharArr)
        {
            if (doorCharScript == null)
                continue;

            // Skips doors already listed so repeated begins do not add duplicates.
            if (stageCharacterList.Contains(doorCharScript))
                continue;

            stageCharacterList.Add(doorCharScript);
        }
    }
    #endregion

    #region Get, Set
    /// <summary>
    /// The class name is the block key; a second subscriber using the same key would share the same
    /// block.
    /// </summary>
    string IInputBlock.GetBlockKey => nameof(S14_Stage_Script);
    #endregion
}
