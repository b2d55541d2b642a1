using UnityEngine;
using Evmeno.FrameWork;

/// <summary>
/// 현지화 매니저
/// </summary>
public class LocalizeSystem_Manager : Evmeno.FrameWork.LocalizeSystem_Manager
{
    #region Field

    public static LocalizeSystem_Manager Instance;

    #endregion

    #region Func (Override)

    /// <summary>
    /// 레이어별 초기화를 수행하고, 메인 레이어에서 정적 참조를 설정한다.
    /// </summary>
    public override void Init_Func(int _layer)
    {
        base.Init_Func(_layer);

        // Every layer runs the base initialization, but only the GAMEMAIN layer sets Instance.
        // Before then, Instance stays null or keeps its previous value.
        switch ((ORDER.LOCALIZESYSTEM)_layer)
        {
            default:
                break;

            case ORDER.LOCALIZESYSTEM.GAMEMAIN:
                Instance = this;
                break;
        }
    }
    #endregion
}
