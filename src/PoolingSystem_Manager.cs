using Evmeno;
using Evmeno.FrameWork;
using UnityEngine;

/// <summary>
/// 풀링을 관리하는 매니저
/// </summary>
public class PoolingSystem_Manager : Evmeno.FrameWork.PoolingSystem_Manager
{
    #region Field

    public static PoolingSystem_Manager Instance;

    #endregion

    #region Func (Override)

    /// <summary>
    /// 레이어별 풀링 초기화를 수행하고, 메인 레이어에서 정적 참조를 설정한다.
    /// </summary>
    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);

        // Only the MAIN layer assigns Instance. Other layers run the base initialization without
        // changing the static reference.
        switch((ORDER.POOLING)_layer)
        {
            default:
                break;

            case ORDER.POOLING.MAIN:
                Instance = this;
                break;
        }
    }
    #endregion
}
