/*
 * Drives one hidden-stage button in stage select: its look (appear, unlock, fail, hover and click
 * clips) and buying access with Piece currency. Activate_Func stores the stage ID, which every
 * later call relies on, and picks the appear or unlock clip from the saved unlock flag.
 * CallBtn_Func either enters an unlocked hidden stage or tries to spend unlockCostPiece; on
 * success it stores the unlock and plays the unlock clip. GetOrCreate_UserHiddenStageData_Func
 * makes sure the per-stage user record and its hidden data exist, requesting a save when it
 * creates them.
 */
using System;
using Evmeno;
using Evmeno.SaveSystem;
using TMPro;
using UnityEngine;

public class UI_HiddenStageElem_Script : MonoBehaviour
{
    [SerializeField]
    private Animation anim;

    [SerializeField]
    private AnimationClip appearClip;

    [SerializeField]
    private AnimationClip unlockClip;

    [SerializeField]
    private AnimationClip unlockFailClip;

    [SerializeField]
    private AnimationClip hoverClip;

    [SerializeField]
    private AnimationClip clickClip;

    /// <summary>
    /// Min only limits the Inspector value; Init_Func writes this cost into the label.
    /// </summary>
    [SerializeField]
    [Min(1)]
    private int unlockCostPiece = 1;

    [SerializeField]
    private TextMeshProUGUI tmp;

    private int stageID;



    //  Init.
    public void Init_Func()
    {
        tmp.text = unlockCostPiece.ToString();

        Deactivate_Func(true);
    }



    //  Func.
    public void Activate_Func(int _stageID, StageSystem_Script _hiddenStageClass, bool _showImmediately = false)
    {
        // Must be set before GetOrCreate_UserHiddenStageData_Func runs, because it looks the
        // record up by stageID.
        stageID = _stageID;

        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }

        UserHiddenStageData userHiddenStageData = GetOrCreate_UserHiddenStageData_Func();
        // While still locked, the appear clip plays, with _showImmediately choosing its second
        // flag; once unlocked, the unlock clip plays to show the unlocked look.
        if (userHiddenStageData.isUnlocked == false)
        {
            if (_showImmediately == true)
            {
                anim.Play_Func(appearClip, false, true);
            }
            else
            {
                anim.Play_Func(appearClip, true, true);
            }
        }
        else
        {
            anim.Play_Func(unlockClip, false, true);
        }
    }

    public void PlayAppearAnimation_Func(Action _onDone)
    {
        anim.Play_Func(appearClip, _onDone);
    }

    public void Deactivate_Func(bool _isInit = false)
    {
        gameObject.SetActive(false);
    }

    public void CallEvt_Hover_Func(bool _isOn)
    {
        // Hover starts only when nothing is playing or hover itself is playing, so it does not cut
        // off appear, unlock or click clips; _isOn false plays it with the first flag set to true.
        if (anim.IsPlaying_Func(hoverClip) == false && anim.isPlaying == true)
        {
            return;
        }

        anim.Play_Func(hoverClip, !(_isOn), false);
    }

    public void CallBtn_Func()
    {
        // Clicks are ignored while the appear or unlock clip runs.
        if (anim.IsPlaying_Func(appearClip) == true || anim.IsPlaying_Func(unlockClip) == true)
        {
            return;
        }

        UserHiddenStageData userHiddenStageData = GetOrCreate_UserHiddenStageData_Func();
        if (userHiddenStageData.isUnlocked == true)
        {
            // Closing starts before the click clip and the stage entry; the true argument to
            // OnEnterStage_Func marks this as the hidden stage.
            UI_StageSelect_Manager.Instance.BeginClosing_ForElement_Func();

            anim.Play_Func(clickClip, false, false);
            UI_StageSelect_Manager.Instance.OnEnterStage_Func(stageID, true);
            return;
        }

        UI_StageSelect_Manager.Instance?.OnStageSelectActionEventLog_Func("HiddenUnlockTry", stageID, true, string.Empty);

        // If the spend fails, the fail clip runs and then the hover clip plays again, returning
        // the button to its hovered look.
        if (UserSystem_Manager.Instance.GetWealth.TryOnSpend_Func(WealthType.Piece, unlockCostPiece, false, true, true) == false)
        {
            UI_StageSelect_Manager.Instance?.OnStageSelectActionEventLog_Func("HiddenUnlockFail", stageID, true, "NotEnoughPiece");

            anim.Play_Func(unlockFailClip, delegate
            {
                anim.Play_Func(hoverClip, true, false);
            });

            return;
        }

        // The flag is set before saving so that the save includes the unlock.
        userHiddenStageData.isUnlocked = true;
        SaveSystem_Manager.Instance.Save_Func(false);
        UI_StageSelect_Manager.Instance?.OnStageSelectActionEventLog_Func("HiddenUnlockSuccess", stageID, true, "Unlocked");

        // Without an unlock clip the unlock is still saved, but nothing plays.
        if (unlockClip != null)
        {
            anim.Play_Func(unlockClip, false, false);
        }
    }

    public void CallHiddenAni_Func(string _key)
    {
        // Only the "Done" key acts: Sample applies the current animation state, then Stop halts
        // playback so the element stays on that pose.
        if (_key.IsCompare_Func("Done"))
        {
            anim.Sample();
            anim.Stop();
        }
    }

    private UserHiddenStageData GetOrCreate_UserHiddenStageData_Func()
    {
        // A missing stage record is created by unlocking stages up to this ID and then looked up
        // again.
        if (UserSystem_Manager.Instance.stage.TryGetUserStageItemData_Func(stageID, out UserStageItemData userStageItemData) == false)
        {
            UserSystem_Manager.Instance.stage.UnlockUpToStageIdIfNeeded_Func(stageID);
            UserSystem_Manager.Instance.stage.TryGetUserStageItemData_Func(stageID, out userStageItemData);
        }

        // Hidden data is created once per stage, and a save is requested right away, even before
        // any unlock.
        if (userStageItemData.userHiddenStageData == null)
        {
            userStageItemData.userHiddenStageData = new UserHiddenStageData();
            SaveSystem_Manager.Instance.Save_Func(false);
        }

        return userStageItemData.userHiddenStageData;
    }
}
