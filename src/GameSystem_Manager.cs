using Evmeno;
using Evmeno.FrameWork;
using UnityEngine;

/// <summary>
/// 게임 도메인의 흐름과 단계 문맥을 조정하는 매니저이다.
/// </summary>
public class GameSystem_Manager : Evmeno.FrameWork.GameSystem_Manager
{
    #region Field

    /// <summary>
    /// 게임 단계 매니저 사이의 접근용 정적 참조이다.
    /// </summary>
    public static GameSystem_Manager Instance;
    #endregion

    [SerializeField]
    private TitleSystem_Manager titleSystem;

    #region Func (Override)

    /// <summary>
    /// 게임 단계 초기화를 수행한다.
    /// 카메라와 입력을 활성화하고, 타이틀을 초기화 및 활성화한 뒤 Prop 드래그용 레이어 키를 등록한다.
    /// </summary>
    public override void Init_Func()
    {
        base.Init_Func();

        // Instance is set only after the base initialization finishes, so it is still unset while
        // base.Init_Func runs.
        Instance = this;

        CameraSystem_Manager.Instance.Activate_Func();
        InputSystem_Manager.Instance.Activate_Func();

        // The title must be initialized before it is activated. The call throws if titleSystem is
        // not assigned in the inspector, even though OnTitleDone_Func checks for null.
        titleSystem.Init_Func();
        titleSystem.Activate_Func();

        // Drags toward SELECT_MASK, CHARACTER_PEEK and BG hit anything on these three layers, and
        // the combined mask is stored under "PropDragLayerKey".
        int layerBitmap = LayerMask_C.GetBitLayer_Func(new int[]
        {
            (int)ULAYERS.SELECT_MASK,
            (int)ULAYERS.CHARACTER_PEEK,
            (int)ULAYERS.BG,
        });
        LayerMask_C.SetLayerKey_Func("PropDragLayerKey", layerBitmap);
    }

    /// <summary>
    /// 타이틀 연출이 끝나면 타이틀 시스템을 비활성화한다.
    /// </summary>
    public void OnTitleDone_Func()
    {
        // 타이틀 종료
        if (titleSystem != null)
        {
            titleSystem.Deactivate_Func();
        }
    }
    #endregion
}
