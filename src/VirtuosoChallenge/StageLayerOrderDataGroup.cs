/*
 * Keeps the sorting-order start values of three stacked bands (General, Drag and TopMost), which
 * default to 0, 5000 and 10000. GetOrder_Func adds an offset to a band's start. IsInArea_Func
 * tests membership as a half-open range running from a band's start up to the next band's start,
 * and TopMost has no upper bound. Both go through GetStartOrder_Func, and IsInArea_Func also uses
 * TryGetNextStartOrder_Func for the upper edge.
 */
using Evmeno;
using Sirenix.OdinInspector;
using UnityEngine;



namespace VirtuosoChallenge
{
    /// <summary>
    /// Stage 전용 Layer Order 시작값 관리 DataGroup
    /// - 일반 / 드래그 / 최상단 정렬 범위의 시작 기준값을 관리
    /// </summary>
    public class StageLayerOrderDataGroup : SerializedScriptableObject
    {
        public static StageLayerOrderDataGroup Instance => DataBase_Manager.Instance.GetStage.GetLayerOrderData;



        // 일반 레이어 영역 시작값
        [SerializeField] private int generalStartOrder;
        public int GeneralStartOrder => generalStartOrder;

        // 드래그 레이어 영역 시작값
        [SerializeField] private int dragStartOrder = 5000;
        public int DragStartOrder => dragStartOrder;

        // 최상단 레이어 영역 시작값
        [SerializeField] private int topMostStartOrder = 10000;
        public int TopMostStartOrder => topMostStartOrder;


        // 영역별 시작값 조회
        public int GetStartOrder_Func(StageLayerOrderAreaType _areaType)
        {
            return _areaType switch
            {
                StageLayerOrderAreaType.General => generalStartOrder,
                StageLayerOrderAreaType.Drag => dragStartOrder,
                StageLayerOrderAreaType.TopMost => topMostStartOrder,
                _ => generalStartOrder
            };
        }

        // 영역 시작값 + 추가 정렬값 계산
        public int GetOrder_Func(StageLayerOrderAreaType _areaType, int _addOrder = 0)
        {
            // There is no clamping: GetOrder_Func(General, 6000) returns 6000, which IsInArea_Func
            // then counts as Drag, not General.
            return GetStartOrder_Func(_areaType) + _addOrder;
        }

        // 현재 정렬값이 특정 영역에 포함되는지 판별
        public bool IsInArea_Func(StageLayerOrderAreaType _areaType, int _sortingOrder)
        {
            int _startOrder = GetStartOrder_Func(_areaType);

            if (TryGetNextStartOrder_Func(_areaType, out int _nextStartOrder))
            {
                // This relies on the start values ascending. With the defaults,
                // IsInArea_Func(Drag, 9999) is true and IsInArea_Func(Drag, 10000) is false.
                return _startOrder <= _sortingOrder && _sortingOrder < _nextStartOrder;
            }

            return _startOrder <= _sortingOrder;
        }

        // 다음 영역 시작값 조회
        public bool TryGetNextStartOrder_Func(StageLayerOrderAreaType _areaType, out int _nextStartOrder)
        {
            switch (_areaType)
            {
                case StageLayerOrderAreaType.General:
                    _nextStartOrder = dragStartOrder;
                    return true;

                case StageLayerOrderAreaType.Drag:
                    _nextStartOrder = topMostStartOrder;
                    return true;

                case StageLayerOrderAreaType.TopMost:
                    _nextStartOrder = 0;
                    return false;

                // Returning false here means TopMost and any unknown area are checked only against
                // their start, and for unknown values that start is generalStartOrder.
                default:
                    _nextStartOrder = 0;
                    return false;
            }
        }



        public virtual void Init_Project_Func() { }
    }
}
