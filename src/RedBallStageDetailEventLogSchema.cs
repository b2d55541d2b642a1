using System.Collections.Generic;

/// <summary>
/// RedBall Stage별 대표 상세 Key를 앱 코드 스키마로 고정한다.
/// 이 스키마는 Stage 번호와 Detail Key 검증 기준이다.
/// 1 => Stage002Box: BoxOpened, OpenedBoxRole, BoxOpenResult
/// 2 => Stage003Route: RouteFormed, RouteState, RouteUseResult
/// 4 => Stage005Color: ColorApplied, CurrentBallColor, ColorApplyResult
/// 6 => Stage007Bath: WaterApplied, TowelRubResult, BallCleanState, RecoveredState
/// 7 => Stage008Tissue: TissuePulled, BallWipeProgress, BallWipeState, FinalDeliverResult
/// 8 => Stage009Candy: FriendResponse, CatResponse, CandyDelivered, DeliveryTargetState
/// 9 => Stage010Pinata: PinataHitCount, HitStrengthResult, PinataState, RewardSpawned
/// 10 => Stage011Machine: MachineStepChanged, CombinationInputState, CombinationResult, OutputGenerated
/// 11 => Stage012Artist: SculptState, PaletteState, PaintState, FinalDeliverResult
/// 12 => Stage013Animal: AnimalResponse, ItemAccepted, ItemRejected, AnimalDeliveryState
/// 13 => Stage014Door: DoorResponse, BellState, CharacterMatched, DoorProgressState
/// 14 => Stage015Craft: ProcessStepChanged, CraftOutputState, MachineHitResult, BakeResult, PaintResult, FinalDeliveryResult
/// </summary>
public static class RedBallStageDetailEventLogSchema
{
    #region Field

    /// <summary>
    /// Stage 번호별 스키마 Key 매핑이다.
    /// </summary>
    private static readonly Dictionary<int, string> stageIDToSchemaKeyDic = new Dictionary<int, string>
    {
        { 1, "Stage002Box" },
        { 2, "Stage003Route" },
        { 4, "Stage005Color" },
        { 6, "Stage007Bath" },
        { 7, "Stage008Tissue" },
        { 8, "Stage009Candy" },
        { 9, "Stage010Pinata" },
        { 10, "Stage011Machine" },
        { 11, "Stage012Artist" },
        { 12, "Stage013Animal" },
        { 13, "Stage014Door" },
        { 14, "Stage015Craft" },
    };

    /// <summary>
    /// Stage 상세 스키마별 허용 Key 목록이다.
    /// </summary>
    private static readonly Dictionary<string, HashSet<string>> schemaKeyToDetailKeySetDic = new Dictionary<string, HashSet<string>>
    {
        { "Stage002Box", new HashSet<string> { "BoxOpened", "OpenedBoxRole", "BoxOpenResult" } },
        { "Stage003Route", new HashSet<string> { "RouteFormed", "RouteState", "RouteUseResult" } },
        { "Stage005Color", new HashSet<string> { "ColorApplied", "CurrentBallColor", "ColorApplyResult" } },
        { "Stage007Bath", new HashSet<string> { "WaterApplied", "TowelRubResult", "BallCleanState", "RecoveredState" } },
        { "Stage008Tissue", new HashSet<string> { "TissuePulled", "BallWipeProgress", "BallWipeState", "FinalDeliverResult" } },
        { "Stage009Candy", new HashSet<string> { "FriendResponse", "CatResponse", "CandyDelivered", "DeliveryTargetState" } },
        { "Stage010Pinata", new HashSet<string> { "PinataHitCount", "HitStrengthResult", "PinataState", "RewardSpawned" } },
        { "Stage011Machine", new HashSet<string> { "MachineStepChanged", "CombinationInputState", "CombinationResult", "OutputGenerated" } },
        { "Stage012Artist", new HashSet<string> { "SculptState", "PaletteState", "PaintState", "FinalDeliverResult" } },
        { "Stage013Animal", new HashSet<string> { "AnimalResponse", "ItemAccepted", "ItemRejected", "AnimalDeliveryState" } },
        { "Stage014Door", new HashSet<string> { "DoorResponse", "BellState", "CharacterMatched", "DoorProgressState" } },
        { "Stage015Craft", new HashSet<string> { "ProcessStepChanged", "CraftOutputState", "MachineHitResult", "BakeResult", "PaintResult", "FinalDeliveryResult" } },
    };
    #endregion

    #region Public Func

    /// <summary>
    /// Stage 번호로 스키마 Key를 반환한다.
    /// </summary>
    public static bool TryGetSchemaKey_Func(int _stageID, out string _schemaKey)
    {
        // Stage numbers 3 and 5, and any number above 14, have no schema and return false.
        return stageIDToSchemaKeyDic.TryGetValue(_stageID, out _schemaKey);
    }

    /// <summary>
    /// 스키마에서 허용하는 Detail Key인지 확인한다.
    /// </summary>
    public static bool IsAllowedDetailKey_Func(int _stageID, string _schemaKey, string _detailKey)
    {
        string mappedSchemaKey;
        if (TryGetSchemaKey_Func(_stageID, out mappedSchemaKey) == false)
        {
            return false;
        }
        // The caller's schema key must match the stage mapping exactly, using ordinal comparison.
        // A valid key sent under another stage's schema is rejected.
        if (mappedSchemaKey != _schemaKey)
        {
            return false;
        }

        HashSet<string> allowedDetailKeySet;
        // A detail key shared by two schemas, such as FinalDeliverResult, is allowed only under
        // whichever schema matches the stage number.
        if (schemaKeyToDetailKeySetDic.TryGetValue(_schemaKey, out allowedDetailKeySet) == false || allowedDetailKeySet == null)
        {
            return false;
        }

        // A null detail key returns false and does not throw, because HashSet accepts a null
        // lookup.
        return allowedDetailKeySet.Contains(_detailKey);
    }
    #endregion
}
