using Evmeno.DynamicData;
using DG.Tweening;
using EventDriven;
using UnityEngine;

/// <summary>
/// 13스테이지 플레이어 캐릭터 스크립트입니다.
/// 입장을 마쳐 대기 상태가 되기 전까지는 입력과 충돌 처리를 막습니다.
/// </summary>
public class S13_Char_Player_Script : S13_Character_Script
{
    #region Variables
    // 13스테이지 플레이어 캐릭터 대기 상태 전환 콜백 동적 데이터 키입니다.
    private const string WaitDyDataStr = "Wait";

    // 13스테이지 플레이어 입장을 마치고 대기 상태로 갔는지 중복 방지 플래그입니다.
    private bool isSpineEnterWaitSent;
    #endregion

    #region Func
    // 활성화될 때 대기 상태 플래그를 초기화하고 기존 활성화 기능을 실행합니다.
    public override void Activate_Func(bool _isStageCall)
    {
        // 이번 활성화에서 사용할 콜백 플래그를 초기화합니다.
        isSpineEnterWaitSent = false;

        // The flag is reset before base activation so input stays blocked from the first frame of
        // the new entry.
        base.Activate_Func(_isStageCall);
    }

    // 입장 완료 이벤트가 들어오면 대기 상태로 전환합니다.
    public void CallEvt_S13_Func(string _key)
    {
        if (_key == "EnterDone")
            SendWaitDyDataOnce_Func();
    }

    // 애니메이션 완료는 기존 처리로 넘깁니다.
    public override void OnAniDone_Func(string _key)
    {
        // Pass-through override; kept so subclass-specific keys can be intercepted here later
        // without touching callers.
        base.OnAniDone_Func(_key);
    }

    // 대기 상태가 되기 전에는 13스테이지 플레이어의 클릭과 드래그를 막습니다.
    public override void OnAction_Func(ActionType _actionType, DynamicData _dyData = null)
    {
        // Until EnterDone arrives, all press and drag phases are swallowed; other action types
        // still reach the base.
        if (!isSpineEnterWaitSent)
        {
            switch (_actionType)
            {
                case ActionType.MouseDown:
                case ActionType.Dargging:
                case ActionType.MouseUp:
                case ActionType.DragBegin:
                case ActionType.DragEnd:
                    return;
            }
        }

        base.OnAction_Func(_actionType, _dyData);
    }

    // 목표 프롭과 충돌했으면 대기 상태 콜백을 보내고 기존 충돌 처리를 이어갑니다.
    protected override void OnTriggerEnter_Func(Prop_Script _propClass, string _key = null)
    {
        // 입장 애니메이션이 완료되기 전에는 충돌을 처리하지 않습니다.
        if (!isSpineEnterWaitSent)
            return;

        // 목표 프롭이 충돌한 경우에만 대기 상태를 갱신합니다.
        if (_propClass != null && _propClass == GetTargetProp)
            SendWaitDyData_Func();

        // 기존 충돌 처리를 이어서 실행합니다.
        base.OnTriggerEnter_Func(_propClass, _key);
    }

    // 입장을 마쳤을 때 대기 상태로 가는 콜백을 한 번만 전송합니다.
    private void SendWaitDyDataOnce_Func()
    {
        // Only the first EnterDone unlocks input; later ones are ignored.
        if (isSpineEnterWaitSent)
            return;

        isSpineEnterWaitSent = true;
        SendWaitDyData_Func();
    }

    // 캐릭터 대기 상태 전환 콜백 동적 데이터를 전송합니다.
    private void SendWaitDyData_Func()
    {
        // Unlike SendWaitDyDataOnce_Func, this also runs on each target-prop hit, so Wait can be
        // sent many times.
        DynamicData dyData = DynamicData.Get(WaitDyDataStr);
        OnSendDyData_Func(dyData);
    }
    #endregion
}
