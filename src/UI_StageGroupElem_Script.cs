/*
 * Builds one stage group in stage select: a main stage element, an optional hidden stage element
 * and a memory gem indicator. Activate_Func reads the stage's state from user data, activates the
 * main element, and shows the hidden element only for Unlocked or Current stages that have a
 * hidden stage. PlayUnlockAnimation_Func chains the main unlock clip into the hidden element's
 * appear clip and then the caller's callback. RefreshState_Func reapplies the state once stageData
 * has been stored, and Deactivate_Func destroys the whole group.
 */
using System;
using Evmeno;
using UnityEngine;

public class UI_StageGroupElem_Script : MonoBehaviour
{
    [SerializeField]
    private UI_MainStageElem_Script mainStageElemClass;

    [SerializeField]
    private UI_HiddenStageElem_Script hiddenStageElemClass;

    [SerializeField]
    private Animation memoryGemAnimation;


    /// <summary>
    /// stageID and stageData are stored by Activate_Func and read later by PlayUnlockAnimation_Func
    /// and RefreshState_Func.
    /// </summary>
    private int stageID;

    private StageData stageData;



    //  Prop.
    public int GetStageID => stageID;

    public UI_MainStageElem_Script GetMainElem => mainStageElemClass;

    public UI_HiddenStageElem_Script GetHiddenElem => hiddenStageElemClass;




    //  Init.
    public void Init_Func()
    {
        mainStageElemClass.Init_Func();
        hiddenStageElemClass.Init_Func();
    }



    //  Func.
    public void Activate_Func(int _stageID, StageData _stageData)
    {
        stageID = _stageID;
        this.stageData = _stageData;

        StageState stageState = UserSystem_Manager.Instance.stage.GetStageStateById_Func(_stageID);
        mainStageElemClass.Activate_Func(_stageID, _stageData, stageState);

        // The gem object is shown only for memory-gem stages; whether the memory is already owned
        // picks the arguments for its clip.
        if (_stageData.IsMemoryGem == true)
        {
            memoryGemAnimation.gameObject.SetActive(true);

            if (UserSystem_Manager.Instance.stage.IsMemoryHave_Func(_stageID) == false)
            {
                memoryGemAnimation.Play_Func(true, true);
            }
            else
            {
                memoryGemAnimation.Play_Func(false, false);
            }
        }
        else
        {
            memoryGemAnimation.gameObject.SetActive(false);
        }

        // For other states the hidden element keeps whatever active state it had, which is off
        // after Init_Func.
        if (stageState == StageState.Unlocked || stageState == StageState.Current)
        {
            bool isHidden = _stageData.TryGetHiddenStage_Func(out StageSystem_Script hiddenStageClass);
            hiddenStageElemClass.gameObject.SetActive(isHidden);

            if (isHidden == true)
            {
                bool previousStageHasHidden = false;
                // Example: if the first not-watched unlocked stage ID is 3 and this stage is 5,
                // then 3 < 5 and showImmediately is false; with no such stage it is true.
                if (UserSystem_Manager.Instance.stage.TryGetFirstNotWatchedUnlockStageId_Func(out int firstNotWatchedUnlock))
                {
                    previousStageHasHidden = firstNotWatchedUnlock < _stageID;
                }

                bool showImmediately = !previousStageHasHidden;
                hiddenStageElemClass.Activate_Func(_stageID, hiddenStageClass, showImmediately);
            }
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
        // The group is destroyed, not hidden, so it cannot be activated again.
        Destroy(gameObject);
    }

    public void PlayUnlockAnimation_Func(Action _onDone)
    {
        // Runs after the main unlock clip and passes _onDone along once in either branch: after
        // the hidden appear clip, or at once when there is no hidden stage.
        Action unlockDone = delegate
        {
            if (stageData.TryGetHiddenStage_Func(out StageSystem_Script hiddenStageClass))
            {
                // Activating first makes the hidden element active and sets its stageID before the
                // appear clip plays.
                hiddenStageElemClass.Activate_Func(stageID, hiddenStageClass, false);
                hiddenStageElemClass.PlayAppearAnimation_Func(_onDone);
            }
            else
            {
                hiddenStageElemClass.Deactivate_Func();
                _onDone?.Invoke();
            }
        };

        mainStageElemClass.PlayUnlockAnimation_Func(unlockDone);
    }

    public void RefreshState_Func()
    {
        // There is nothing to refresh before Activate_Func has stored the stage data.
        if (stageData == null)
        {
            return;
        }

        StageState stageState = UserSystem_Manager.Instance.stage.GetStageStateById_Func(stageID);
        mainStageElemClass.Activate_Func(stageID, stageData, stageState);

        // Update Hidden Stage Element
        if (stageData.TryGetHiddenStage_Func(out StageSystem_Script hiddenStageClass))
        {
            if (hiddenStageElemClass != null)
            {
                if (hiddenStageElemClass.gameObject.activeSelf == false)
                {
                    hiddenStageElemClass.gameObject.SetActive(true);
                }

                bool previousStageHasHidden = false;
                if (UserSystem_Manager.Instance.stage.TryGetFirstNotWatchedUnlockStageId_Func(out int firstNotWatchedUnlock))
                {
                    previousStageHasHidden = firstNotWatchedUnlock < stageID;
                }

                bool showImmediately = !previousStageHasHidden;
                hiddenStageElemClass.Activate_Func(stageID, hiddenStageClass, showImmediately);
            }
        }
        else
        {
            if (hiddenStageElemClass != null)
            {
                hiddenStageElemClass.gameObject.SetActive(false);
            }
        }

    }
}
