/*
 * Shows one main stage button in stage select: its number, its icon, and an unlock clip whose
 * playback depends on the stage's StageState. Activate_Func stores the ID and state that
 * CallBtn_Func later checks. A Locked stage only plays a fail clip; any other state closes the
 * selection and enters the stage. PlayUnlockAnimation_Func lets a parent run follow-up work after
 * the unlock clip.
 */
using System;
using Evmeno;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_MainStageElem_Script : MonoBehaviour
{
    [SerializeField]
    private Animation anim;

    [SerializeField]
    private AnimationClip clickClip;

    [SerializeField]
    private AnimationClip clickFailClip;

    [SerializeField]
    private AnimationClip hoverClip;

    [SerializeField]
    private AnimationClip unlockClip;

    [SerializeField]
    private TextMeshProUGUI stageNumTmp;

    [SerializeField]
    private Image iconImg;

    private StageState stageState;
    private int stageID;



    // Init.
    public void Init_Func()
    {
        Deactivate_Func(true);
    }



    // Func.
    public void Activate_Func(int _stageID, StageData _stageData, StageState _stageState)
    {
        stageID = _stageID;
        stageState = _stageState;

        // Locked and not-yet-watched stages play the unlock clip with true as the first flag,
        // unlocked and current ones with false; any other state plays nothing.
        switch (stageState)
        {
            case StageState.Locked:
            case StageState.UnlockedButNotWatchedAnimation:
                anim.Play_Func(unlockClip, true, true);
                break;

            case StageState.Unlocked:
            case StageState.Current:
                anim.Play_Func(unlockClip, false, true);
                break;
        }

        // Set text related to stage.
        stageNumTmp.SetText_Func(stageID + 1);

        // Set image related to stage.
        iconImg.sprite = _stageData.stageIconSprite;
    }

    public void PlayUnlockAnimation_Func(Action _onDone)
    {
        // With no clip the callback runs at once, so a caller waiting on it still continues.
        if (unlockClip != null)
        {
            anim.Play_Func(unlockClip, false, false, 1f, -1f, _onDone);
        }
        else
        {
            _onDone?.Invoke();
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
    }

    public void CallBtn_Func()
    {
        // Only Locked blocks entry; UnlockedButNotWatchedAnimation still enters the stage.
        if (stageState == StageState.Locked)
        {
            UI_StageSelect_Manager.Instance?.OnStageSelectActionEventLog_Func("MainStageLockedClick", stageID, false, "Locked");

            anim.Play_Func(clickFailClip, delegate
            {
                anim.Play_Func(hoverClip, true, false);
            });

            return;
        }

        // Closing begins before the click clip and OnEnterStage_Func; false marks this as a main
        // stage.
        UI_StageSelect_Manager.Instance.BeginClosing_ForElement_Func();

        anim.Play_Func(clickClip, false, false);
        UI_StageSelect_Manager.Instance.OnEnterStage_Func(stageID, false);
    }

    public void CallEvt_Hover_Func(bool _isOn)
    {
        if (anim.IsPlaying_Func(hoverClip) == false && anim.isPlaying == true)
        {
            return;
        }

        anim.Play_Func(hoverClip, !(_isOn), false);
    }
}
