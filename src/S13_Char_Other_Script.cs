using Evmeno;
using Evmeno.DynamicData;
using Evmeno.ExternalAsset.Spine_C;
using Evmeno.InputSystem;
using DG.Tweening;
using EventDriven;
using UnityEngine;

/// <summary>
/// 13스테이지 동물 캐릭터 스크립트입니다.
/// 입장, 대기, 클릭, 성공/실패 애니메이션과 콜백을 처리합니다.
/// </summary>
public class S13_Char_Other_Script : S13_Character_Script
{
    #region Variables
    // 13스테이지 동물 캐릭터의 해피하게 완료됐을 때 콜백 키입니다.
    public const string HappydoneStr = "HappyDone";

    // 13스테이지 동물 캐릭터의 실패했을 때 콜백 키입니다.
    public const string FaildoneStr = "FailDone";

    // 스파인 입장 애니메이션 이름입니다.
    private const string SpineEnterAniStr = "Walk_Sad";

    // 스파인 대기 애니메이션 이름입니다.
    private const string SpineIdleAniStr = "Idle";

    // 스파인 성공 애니메이션 이름입니다.
    private const string SpineHappyAniStr = "Yes";

    // 스파인 실패 애니메이션 이름입니다.
    private const string SpineNopeAniStr = "Nope";

    // 스파인 클릭 애니메이션 이름입니다.
    private const string SpineClickAniStr = "Click";

    // 13스테이지 동물 입장 콜백 동적 데이터 키입니다.
    private const string EnterDyDataStr = "Enter";

    // 13스테이지 동물 대기 상태 전환 콜백 동적 데이터 키입니다.
    private const string WaitDyDataStr = "Wait";

    // 첫 번째 동물 오브젝트 이름입니다.
    private const string FirstAnimalNameStr = "Animal_Rabbit";

    // 동물 스파인 대기 시작 콜백 중복 방지 플래그입니다.
    private bool isSpineEnterWaitSent;

    // 동물 입장 동적 데이터 중복 방지 플래그입니다.
    private bool isEnterDyDataSent;
    #endregion

    #region Func
    // 13스테이지 동물이 활성화될 때 콜백 플래그를 초기화하고, 첫 번째 동물이거나 스테이지 호출이 아니면 입장을 시작합니다.
    public override void Activate_Func(bool _isStageCall)
    {
        // 이번 활성화에서 사용할 콜백 플래그를 초기화합니다.
        isSpineEnterWaitSent = false;
        // Both flags must be cleared before base activation, since base activation may already
        // fire animation callbacks that read them.
        isEnterDyDataSent = false;

        // 기존 활성화 기능을 먼저 실행합니다.
        base.Activate_Func(_isStageCall);

        // Legacy sprites are hidden only when a Spine skeleton exists; without one they stay as
        // the visible art.
        if (spineClass != null)
            DisableLegacySpriteRenderers_Func();

        // The first animal, or any activation not driven by the stage, enters immediately; other
        // animals wait to be entered by a later call.
        if (IsFirstAnimal_Func() || !_isStageCall)
            SendEnterDyDataOnce_Func();
    }

    // 현재 동물이 13스테이지 첫 번째 동물인지 확인합니다.
    private bool IsFirstAnimal_Func()
    {
        // Exact object-name match, so renaming the scene object silently changes which animal
        // enters first.
        return name == FirstAnimalNameStr;
    }

    // 입장 동적 데이터를 한 번만 전송합니다.
    private void SendEnterDyDataOnce_Func()
    {
        if (isEnterDyDataSent)
            return;

        // The flag is set before sending so a re-entrant call during OnSendDyData_Func cannot send
        // Enter twice.
        isEnterDyDataSent = true;

        DynamicData dyData = DynamicData.Get(EnterDyDataStr);
        OnSendDyData_Func(dyData);
        PlaySpineEnterAni_Func();
    }

    // 동물 스파인의 입장 애니메이션을 재생합니다.
    private void PlaySpineEnterAni_Func()
    {
        if (spineClass == null)
            return;

        // The walk loops until an EnterDone event or the walk's completion callback switches to
        // Idle.
        spineClass.PlayAni_Func(SpineEnterAniStr, true);
    }

    // 기존 액션 처리를 실행한 뒤, 마우스를 눌렀을 때 클릭 애니메이션을 재생합니다.
    public override void OnAction_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        // Base handling runs first so clicks still reach the shared input logic even when the
        // Click animation is suppressed.
        base.OnAction_Func(_actionType, _dyData);

        // 동물 스파인의 Click은 마우스를 누를 때 재생합니다.
        if (_actionType == ActionType.MouseDown)
            PlaySpineClickAni_Func();
    }

    // 마우스 버튼을 눌렀을 때 동물 스파인의 Click 애니메이션을 재생합니다.
    private void PlaySpineClickAni_Func()
    {
        if (spineClass == null)
            return;

        // 동물이 꺼져 있는 상태에서는 Click 애니메이션을 재생하지 않습니다.
        if (!gameObject.activeInHierarchy)
            return;

        // 입장 애니메이션이 끝나 대기 상태로 들어온 뒤에만 Click 애니메이션을 허용합니다.
        if (!isSpineEnterWaitSent)
            return;

        // Non-looping, so its completion callback fires and OnAniDone_Func returns the animal to
        // Idle.
        spineClass.PlayAni_Func(SpineClickAniStr, false);
    }

    // 런타임에서 쓰지 않는 레거시 SpriteRenderer만 비활성화합니다.
    private void DisableLegacySpriteRenderers_Func()
    {
        // Includes inactive children, so renderers that are switched on later are also hidden.
        SpriteRenderer[] spriteRendererArr = spineClass.GetComponentsInChildren<SpriteRenderer>(true);

        foreach (SpriteRenderer spriteRenderer in spriteRendererArr)
        {
            // Goal_Prop renderers stay visible because they show the animal's wanted item.
            if (IsGoalPropSpriteRenderer_Func(spriteRenderer))
                continue;

            spriteRenderer.enabled = false;
        }
    }

    // Goal_Prop 오브젝트에 속한 스프라이트 렌더러인지 확인합니다.
    private bool IsGoalPropSpriteRenderer_Func(SpriteRenderer _spriteRenderer)
    {
        if (_spriteRenderer == null)
            return false;

        Transform currentTrf = _spriteRenderer.transform;

        // Climbs only up to the Spine root, so a Goal_Prop name above the skeleton does not count.
        while (currentTrf != null && currentTrf != spineClass.transform)
        {
            if (Evmeno_Library.IsCompare_Func(currentTrf.name, "Goal_Prop"))
                return true;

            currentTrf = currentTrf.parent;
        }

        return false;
    }

    // 입장 동작이 끝날 때 스파인 대기 애니메이션을 시작하는 콜백을 한 번만 전송합니다.
    private void SendWaitDyDataOnce_Func()
    {
        // Both the EnterDone event and the walk completion can arrive; only the first switches to
        // Idle.
        if (isSpineEnterWaitSent)
            return;

        isSpineEnterWaitSent = true;
        SendWaitDyData_Func();
    }

    // 동물 대기 상태 전환 콜백 동적 데이터를 전송합니다.
    private void SendWaitDyData_Func()
    {
        DynamicData dyData = DynamicData.Get(WaitDyDataStr);
        OnSendDyData_Func(dyData);
        // Also called after every Click, so Wait is sent again each time a click animation ends.
        spineClass?.PlayAni_Func(SpineIdleAniStr, true);
    }

    // 13스테이지 동물 캐릭터에 들어온 이벤트 문자열에 따라 대기 전환 또는 성공/실패 완료를 처리합니다.
    public void CallEvt_S13_Func(string _key)
    {
        // 입장을 마쳤으니 대기 상태로 들어갑니다.
        if (_key == "EnterDone")
        {
            SendWaitDyDataOnce_Func();
            return;
        }

        // 실패 시 슬픈 상태로 완료 처리합니다.
        if (_key == FaildoneStr)
        {
            // Calls the base version directly, bypassing this class's Enter/Click interception.
            base.OnAniDone_Func(SpineNopeAniStr);
            return;
        }

        // 성공 시 해피하게 완료 처리합니다.
        if (_key == HappydoneStr)
        {
            base.OnAniDone_Func(SpineHappyAniStr);
            return;
        }
    }

    // 동물 스파인 입장/클릭 애니메이션 완료 시 대기 상태로 되돌립니다.
    public override void OnAniDone_Func(string _key)
    {
        // Walk completion is a fallback for EnterDone; whichever arrives first wins.
        if (Evmeno_Library.IsCompare_Func(_key, SpineEnterAniStr))
        {
            SendWaitDyDataOnce_Func();
            return;
        }

        // Click does not use the once-guard, so every finished click re-sends Wait and resumes
        // Idle.
        if (Evmeno_Library.IsCompare_Func(_key, SpineClickAniStr))
        {
            SendWaitDyData_Func();
            return;
        }

        // Any other key, including Yes and Nope completions, goes to the shared handling.
        base.OnAniDone_Func(_key);
    }
    #endregion
}
