using Evmeno.InputSystem;
using Evmeno.Loading;
using Evmeno.UI;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingSystem_Manager : Evmeno.Loading.LoadingSystem_Manager, Evmeno.UI.UI_MainCanvas_Manager.ICanvasRaycastController, Evmeno.InputSystem.InputSystem_Manager.IInputBlock
{
    public static LoadingSystem_Manager Instance;

    [SerializeField] Dictionary<TransitionSituation, UI_Loading_Script> situationPresetDic;

    // 스테이지 입장 연출을 수행하는 매니저.
    [SerializeField] StageEntering_Manager stageEnteringManager;

    private string raycastCallerKey = "Loading_Transition";
    public string GetCallerKey => raycastCallerKey;

    // 'OnLoading_Func' 시 상황별 분기에 사용할 상황값
    private TransitionSituation currentTransitionSituation;
    public TransitionSituation GetCurrentTransitionSituation => currentTransitionSituation;

    #region Init
    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);

        // Layer 0 - 싱글톤 초기화
        if (_layer == 0)
        {
            Instance = this;
            stageEnteringManager.Init_Func();
        }
    }
    #endregion

    /// <summary>
    /// 상황별 프리셋으로 연출을 진행하고, 연출 도중 _doWork를 수행.
    /// </summary>
    public void OnLoading_Func(TransitionSituation _situation, Action _doWork)
    {
        // The key is updated even when no preset exists for the situation. GetBlockKey returns
        // this same string.
        raycastCallerKey = "Transition_" + _situation.ToString();

        // With no preset nothing else happens: _doWork is never invoked, the situation is not
        // recorded and input is not blocked.
        if (!situationPresetDic.TryGetValue(_situation, out var _preset)) return;

        // 현재 상황을 기록
        this.currentTransitionSituation = _situation;

        // 트랜지션 동안 보이는 스테이지가 없도록 보장하는 물리적 비활성화.
        stageEnteringManager.Deactivate_Func(false);

        // 트랜지션 동안 입력 차단
        InputSystem_Manager.Instance.Subscribe_Block_Func(this);

        // The input block is released only inside this completion callback, after _doWork and
        // OffLoading_Func run.
        OnLoading_Func(_preset, () =>
        {
            _doWork?.Invoke();

            OffLoading_Func(_preset, null);

            // 전환 종료 후 입력 복구.
            InputSystem_Manager.Instance.Unsubscribe_Block_Func(this);
            // This is reset to None last, so IsTransitioning_Func stays true throughout _doWork.
            this.currentTransitionSituation = TransitionSituation.None;
        });
    }

    public bool IsTransitioning_Func() => currentTransitionSituation != TransitionSituation.None;

    #region IInputBlock

    string Evmeno.InputSystem.InputSystem_Manager.IInputBlock.GetBlockKey => raycastCallerKey;
    #endregion


    /// <summary>
    /// 연출 상황.
    /// </summary>
    public enum TransitionSituation
    {
        /// <summary>
        /// None means no transition for IsTransitioning_Func. The other values are spaced by ten.
        /// </summary>
        None,
        TitleStart = 10, // 타이틀에서 게임 시작.
        Retry = 20,     // 현재 스테이지 다시 시작.
        NextStage = 30, // 다음 스테이지로 이동.
        StageJump = 40, // 특정 스테이지로 점프.

        Ending = 50,    // 엔딩 프리셋 사용.

        ExitToTitle = 60  // 타이틀로 돌아가기.
    }
}
