using Evmeno;
using Evmeno.FrameWork;
using Evmeno.SDK;
using Sirenix.OdinInspector;
using UnityEngine;
using VirtuosoChallenge;



namespace VirtuosoChallenge
{
    public class Stage012DataGroup : SerializedScriptableObject
    {
        public static Stage012DataGroup Instance => DataBase_Manager.Instance.GetStage.GetStage012Data;

        // sculptor_create 스폰 좌표에서 장애물을 확인할 때 사용할 검사 반지름입니다.
        [SerializeField] private float sculptorCreateSpawnCheckRadius = 0.35f;
        public float SculptorCreateSpawnCheckRadius => sculptorCreateSpawnCheckRadius;

        // 스폰 기준 X 좌표에서 왼쪽/오른쪽으로 퍼져 나갈 최대 거리입니다.
        [SerializeField] private float sculptorCreateSpawnHalfWidth = 1.2f;
        public float SculptorCreateSpawnHalfWidth => sculptorCreateSpawnHalfWidth;

        // 후보 좌표 하나만 막혀도 다른 위치를 사용할 수 있도록 X 간격을 촘촘하게 둡니다.
        [SerializeField] private float sculptorCreateSpawnHorizontalStep = 0.3f;
        public float SculptorCreateSpawnHorizontalStep => sculptorCreateSpawnHorizontalStep;

        // 같은 칸의 장애물보다 조금 위쪽을 먼저 찾도록 Y 간격을 작게 설정합니다.
        [SerializeField] private float sculptorCreateSpawnVerticalStep = 0.3f;
        public float SculptorCreateSpawnVerticalStep => sculptorCreateSpawnVerticalStep;

        // 기존 스폰 높이에서 위로 확인할 행 수입니다.
        [SerializeField] private int sculptorCreateSpawnRowCount = 8;
        public int SculptorCreateSpawnRowCount => sculptorCreateSpawnRowCount;

        // 기존 스폰 Y보다 이 값 이하로 내려가는 후보는 무시합니다.
        [SerializeField] private float sculptorCreateSpawnMinYOffset;
        public float SculptorCreateSpawnMinYOffset => sculptorCreateSpawnMinYOffset;

        // sculptor_create 스폰 후보 검사 대상 레이어 마스크입니다.
        [SerializeField] private LayerMask sculptorCreateSpawnBlockLayerMask;
        public LayerMask SculptorCreateSpawnBlockLayerMask => sculptorCreateSpawnBlockLayerMask;



        public virtual void Init_Project_Func()
        {

        }
    }
}
