using Evmeno;
using Evmeno.FrameWork;
using Evmeno.Remocon;
using Sirenix.OdinInspector;
using UnityEngine;

public class SoundSystem_Manager : Evmeno.FrameWork.SoundSystem_Manager
{
    // SoundSystem_Manager를 싱글톤으로 사용 중
    public static SoundSystem_Manager Instance;

    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);

        // Layer 0 - 싱글톤 초기화
        if (_layer == 0)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// 감소 요청 시 스테이지의 BGM 감소 비율을, 아니면 1을 BGM 런타임 볼륨에 적용.
    /// </summary>
    public void OnBgmVolumeControl_Func(bool _isDecrease)
    {
        // Passing 1 restores full runtime BGM volume. A decrease uses the rate of whatever stage
        // DataBase_Manager currently returns.
        float rate = _isDecrease ? DataBase_Manager.Instance.GetStage.stageBgmDecreaseRate : 1f;
        SetBgmRuntime_Func(rate);
    }

}
