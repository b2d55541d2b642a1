/*
 * Positions and labels a world-space stage entrance marker and drives its single Animation.
 * Init_Func registers the static Instance and plays nothing. SetData_Func then moves the marker,
 * fills the number and name texts from the stage ID and the current language, and plays the
 * animation. Activate_Func plays it with a completion callback. Stage IDs are zero-based, so the
 * shown number is ID + 1.
 */
using System;
using Evmeno;
using TMPro;
using UnityEngine;

public class StageEntering_Manager : MonoBehaviour
{
    public static StageEntering_Manager Instance;

    [SerializeField]
    private TextMeshPro stageTmp;

    [SerializeField]
    private TextMeshPro stageNameTmp;

    [SerializeField]
    private Animation anim;

    private Action activeDoneDel;



    // Init.
    public void Init_Func()
    {
        // Other scripts reach the marker through Instance, which this class assigns only here.
        Instance = this;

        // With _isInit true, Deactivate_Func skips its animation call, so initialization plays
        // nothing.
        Deactivate_Func(true);
    }



    // Func.
    public void Activate_Func(Action _activeDoneDel)
    {
        anim.Play_Func(_activeDoneDel);
    }

    public void SetData_Func(Vector3 _pos, int _stageID, bool _isHidden = false)
    {
        this.transform.position = _pos;

        SystemLanguage langType = UserSystem_Manager.Instance.GetCommon.GetCurrentLangType_Func();

        if (_isHidden == true)
        {
            string hiddenText = LocalizeSystem_Manager.Instance.GetLcz_Func("Lo_StageNum_Hidden", SystemLanguage.Unknown, true);

            // Hidden stages show ID + 1 with no cap at 16, so ID 15 shows "16" here, unlike the
            // main branch.
            stageTmp.text = (_stageID + 1).ToString();
            stageNameTmp.text = hiddenText;

            anim.Play_Func(true, true);
        }
        else
        {
            int stageNumber = _stageID + 1;

            string stageNumText;
            // Numbers 1 to 15 are shown as digits; from 16 on the label becomes "End", or its
            // Korean word. Example: ID 14 gives "15", while ID 15 gives 16 and so the end label.
            if (stageNumber < 16)
            {
                stageNumText = stageNumber.ToString();
            }
            else
            {
                stageNumText = (langType == SystemLanguage.Korean) ? "끝" : "End";
            }

            stageTmp.text = stageNumText;

            string stageName;
            // The ending text is fetched on both language paths but used only when the number is
            // past 15.
            string endingText = LocalizeSystem_Manager.Instance.GetLcz_Func("Lo_Ending", SystemLanguage.Unknown, true);

            if (langType == SystemLanguage.Korean)
            {
                // Korean uses fixed ordinal day names for 1 to 15; any other number, including 16
                // and above, falls to the ending text.
                switch (stageNumber)
                {
                    case 1: stageName = "첫번째 날"; break;
                    case 2: stageName = "두번째 날"; break;
                    case 3: stageName = "세번째 날"; break;
                    case 4: stageName = "네번째 날"; break;
                    case 5: stageName = "다섯번째 날"; break;
                    case 6: stageName = "여섯번째 날"; break;
                    case 7: stageName = "일곱번째 날"; break;
                    case 8: stageName = "여덟번째 날"; break;
                    case 9: stageName = "아홉번째 날"; break;
                    case 10: stageName = "열번째 날"; break;
                    case 11: stageName = "열한번째 날"; break;
                    case 12: stageName = "열두번째 날"; break;
                    case 13: stageName = "열세번째 날"; break;
                    case 14: stageName = "열네번째 날"; break;
                    case 15: stageName = "열다섯번째 날"; break;
                    default: stageName = endingText; break;
                }
            }
            else
            {
                // Other languages build "Day N", e.g. ID 2 gives "Day 3".
                if (stageNumber <= 15)
                {
                    stageName = "Day " + stageNumber.ToString();
                }
                else
                {
                    stageName = endingText;
                }
            }

            stageNameTmp.text = stageName;
            anim.Play_Func(true, true);
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
        // During Init_Func the call passes true and nothing plays; otherwise the animation is
        // played with the same arguments SetData_Func uses.
        if (_isInit == false)
        {
            anim.Play_Func(true, true);
        }
    }
}
