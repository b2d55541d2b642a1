/*
 * Shared base for the stage-13 characters: on trigger entry it writes three stage detail log
 * entries for animal characters, then always passes the collision on to the Character_Script
 * handler.
 */
using Evmeno;
using Evmeno.InputSystem;
using DG.Tweening;
using EventDriven;
using UnityEngine;

/// <summary>
/// 13스테이지 캐릭터 공용 스크립트입니다.
/// </summary>
public abstract class S13_Character_Script : Character_Script
{
    #region Func
    // 13스테이지 동물 캐릭터의 성공 여부 판정 로그를 남긴 뒤 기존 충돌 처리를 이어서 진행합니다.
    protected override void OnTriggerEnter_Func(Prop_Script _propClass, string _key = null)
    {
        // Logging runs only for S13_Char_Other_Script instances, when the manager exists, the
        // current stage ID equals 12 and a prop was passed; in every other case only the base call
        // runs.
        if (this is S13_Char_Other_Script
            && IngameSystem_Manager.Instance != null
            && IngameSystem_Manager.Instance.GetCurrentStageID == 12
            && _propClass != null)
        {
            bool isSuccessProp = IsTargetPropForClear_Func(_propClass);
            string animalName = gameObject != null ? gameObject.name : "Animal";
            // The prop label falls back from display name to prop key to GameObject name, ending
            // at "Unknown".
            string propName = !Evmeno_Library.IsNullOrWhiteSpace_Func(_propClass.GetPropName)
                ? _propClass.GetPropName
                : _propClass.GetPropKey;

            if (Evmeno_Library.IsNullOrWhiteSpace_Func(propName))
                propName = _propClass.gameObject != null ? _propClass.gameObject.name : "Unknown";

            Prop_Script targetProp = GetTargetProp;
            // Stays "None" when there is no target prop.
            string targetName = "None";

            if (targetProp != null)
            {
                targetName = !Evmeno_Library.IsNullOrWhiteSpace_Func(targetProp.GetPropName)
                    ? targetProp.GetPropName
                    : targetProp.GetPropKey;

                if (Evmeno_Library.IsNullOrWhiteSpace_Func(targetName))
                    targetName = targetProp.gameObject != null ? targetProp.gameObject.name : "Unknown";
            }

            // SolvedBefore is written as false on every entry.
            string value = $"Item:{propName};Target:{targetName};SolvedBefore:false";
            string result = isSuccessProp ? "Accepted" : "Rejected";

            // All three entries share the same animal, item and target values; only the detail key
            // and result text differ.
            IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("AnimalResponse", animalName, value, result);
            IngameSystem_Manager.Instance.OnStageDetailEventLog_Func(isSuccessProp ? "ItemAccepted" : "ItemRejected", animalName, value, result);
            IngameSystem_Manager.Instance.OnStageDetailEventLog_Func("AnimalDeliveryState", animalName, value, isSuccessProp ? "Solved" : "Unsolved");
        }

        base.OnTriggerEnter_Func(_propClass, _key);
    }
    #endregion
}
