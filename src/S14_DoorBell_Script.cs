using Evmeno.CatchInterface;
using Evmeno.InputSystem;
using UnityEngine;

/// <summary>
/// 출입문 초인종 오브젝트에 붙는 입력 전담 스크립트입니다.
/// 초인종을 누르면 출입문 쥐에게 검사를 요청하고, 요청이 받아들여지면 효과음을 재생합니다.
/// </summary>
public class S14_DoorBell_Script : MonoBehaviour, InputController_Script.IInputModel, ICatch_C
{
    #region Variables
    // 초인종 입력을 전달받을 출입문 쥐 스크립트입니다.
    [SerializeField]
    private S14_DoorChar_Script doorCharScript;

    // 초인종 효과음을 재생하기 위한 UI 타이밍 스크립트입니다.
    [SerializeField]
    private UI_CallAni_Script uiCallAniScript;
    #endregion

    #region Get, Set
    GameObject ICatch_C.GetObj => gameObject;

    string ICatch_C.GetCatchName => "S14 Door Bell";
    #endregion

    #region Func
    // 마우스를 누르면 출입문 쥐에게 초인종 요청을 보내고, 받아들여지면 효과음을 재생합니다.
    void InputController_Script.IInputModel.OnMouseDown_Func()
    {
        // Without a door character the bell does nothing and makes no sound.
        if (doorCharScript == null)
            return;

        // The sound plays only when the door accepts the press, so presses during an inspection
        // are silent.
        if (doorCharScript.CallBell_Func())
            uiCallAniScript?.CallEvt_PlaySfx_Func(string.Empty);
    }

    /// <summary>
    /// The bell reacts to presses only; the remaining input callbacks are intentionally empty.
    /// </summary>
    void InputController_Script.IInputModel.OnDragBegin_Func() { }

    void InputController_Script.IInputModel.OnDragging_Func() { }

    void InputController_Script.IInputModel.OnDragEnd_Func() { }

    void InputController_Script.IInputModel.OnMouseUp_Func() { }

    void InputController_Script.IInputModel.OnMouseEnter_Func() { }

    void InputController_Script.IInputModel.OnMouseExit_Func() { }
    #endregion
}
