/// <summary>
/// Groups string keys by stage in nested static classes, so callers write Stage005.ColorApplied
/// instead of a literal. Every value equals its member name. These are const strings, so their text
/// is built into each caller, and code compiled against an old value keeps it until rebuilt.
/// </summary>
public static class RedBallStageDetailKey {
    /// <summary>
    /// Each stage class holds three to six keys; nothing ties them to the schema keys beyond the
    /// shared stage numbers.
    /// </summary>
    public static class Stage002 {
        public const string BoxOpened = "BoxOpened";
        public const string OpenedBoxRole = "OpenedBoxRole";
        public const string BoxOpenResult = "BoxOpenResult";
    }

    public static class Stage003 {
        public const string RouteFormed = "RouteFormed";
        public const string RouteState = "RouteState";
        public const string RouteUseResult = "RouteUseResult";
    }

    public static class Stage005 {
        public const string ColorApplied = "ColorApplied";
        public const string CurrentBallColor = "CurrentBallColor";
        public const string ColorApplyResult = "ColorApplyResult";
    }

    public static class Stage007 {
        public const string WaterApplied = "WaterApplied";
        public const string TowelRubResult = "TowelRubResult";
        public const string BallCleanState = "BallCleanState";
        public const string RecoveredState = "RecoveredState";
    }

    /// <summary>
    /// FinalDeliverResult here and in Stage012 is the same string, so the two stages' keys are
    /// indistinguishable once used as plain strings.
    /// </summary>
    public static class Stage008 {
        public const string TissuePulled = "TissuePulled";
        public const string BallWipeProgress = "BallWipeProgress";
        public const string BallWipeState = "BallWipeState";
        public const string FinalDeliverResult = "FinalDeliverResult";
    }

    public static class Stage009 {
        public const string FriendResponse = "FriendResponse";
        public const string CatResponse = "CatResponse";
        public const string CandyDelivered = "CandyDelivered";
        public const string DeliveryTargetState = "DeliveryTargetState";
    }

    public static class Stage010 {
        public const string PinataHitCount = "PinataHitCount";
        public const string HitStrengthResult = "HitStrengthResult";
        public const string PinataState = "PinataState";
        public const string RewardSpawned = "RewardSpawned";
    }

    /// <summary>
    /// Values equal member names here too; renaming a member without changing its string keeps data
    /// keyed under the old text.
    /// </summary>
    public static class Stage011 {
        public const string MachineStepChanged = "MachineStepChanged";
        public const string CombinationInputState = "CombinationInputState";
        public const string CombinationResult = "CombinationResult";
        public const string OutputGenerated = "OutputGenerated";
    }

    public static class Stage012 {
        public const string SculptState = "SculptState";
        public const string PaletteState = "PaletteState";
        public const string PaintState = "PaintState";
        public const string FinalDeliverResult = "FinalDeliverResult";
    }

    public static class Stage013 {
        public const string AnimalResponse = "AnimalResponse";
        public const string ItemAccepted = "ItemAccepted";
        public const string ItemRejected = "ItemRejected";
        public const string AnimalDeliveryState = "AnimalDeliveryState";
    }

    public static class Stage014 {
        public const string DoorResponse = "DoorResponse";
        public const string BellState = "BellState";
        public const string CharacterMatched = "CharacterMatched";
        public const string DoorProgressState = "DoorProgressState";
    }

    /// <summary>
    /// Stage015 uses FinalDeliveryResult, which differs by one word from the FinalDeliverResult
    /// keys of stages 008 and 012, so exact comparisons never match them.
    /// </summary>
    public static class Stage015 {
        public const string ProcessStepChanged = "ProcessStepChanged";
        public const string CraftOutputState = "CraftOutputState";
        public const string MachineHitResult = "MachineHitResult";
        public const string BakeResult = "BakeResult";
        public const string PaintResult = "PaintResult";
        public const string FinalDeliveryResult = "FinalDeliveryResult";
    }

}
