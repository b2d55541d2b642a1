using Evmeno.CatchInterface;
using Evmeno.ExternalAsset.Spine_C;
using UnityEngine;

/// <summary>
/// 12스테이지 스파인 콜백 문자열을 다이얼로그 UI의 이벤트 해석으로 중계합니다.
/// </summary>
public class S12_SpineCallAniEventReceiver_Script : MonoBehaviour, ISpineEventReceiver, ICatch_C
{
    #region Variables
    // UI 이벤트를 직접 해석하는 스크립트입니다.
    [SerializeField]
    private UI_CallAni_Script uiCallAniClass;
    #endregion

    #region Get, Set
    // Catch 대상 오브젝트입니다.
    GameObject ICatch_C.GetObj => gameObject;

    // 현재 스파인 이벤트 수신자 이름입니다.
    public string GetCatchName => "12스테이지 스파인 이벤트 수신자";
    #endregion

    #region Func
    // 스파인 Call_Ani 콜백을 분기마다 별도 메서드 없이 UI 스크립트로 전달합니다.
    public void OnSpineEvent_Func(string _eventValue)
    {
        // 참조가 비어 있으면 부모에서 다시 찾습니다.
        if (uiCallAniClass == null)
        {
            // The lookup result is cached in the field, so the parent search runs only until a UI
            // script is found.
            uiCallAniClass = GetComponentInParent<UI_CallAni_Script>();
        }

        // UI 이벤트 스크립트가 없으면 처리하지 않습니다.
        if (uiCallAniClass == null)
            return;

        // PlaySfx:key, Interaction:A, Ingame:Stage12_Ready 같은 값을 그대로 위임합니다.
        uiCallAniClass.CallEvt_Func(_eventValue);
    }
    #endregion
}
