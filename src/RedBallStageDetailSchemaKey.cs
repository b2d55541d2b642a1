// Dev_Starter : 레드볼 단순화 상세 전용 데이터 스키마 키를 정리합니다.
public static class RedBallStageDetailSchemaKey {
    /// <summary>
    /// Each schema key joins a stage number with one word and equals its member name; matching is
    /// by exact string, so case and spelling must agree wherever the text is used elsewhere.
    /// </summary>
    public const string Stage002Box = "Stage002Box";
    public const string Stage003Route = "Stage003Route";
    public const string Stage005Color = "Stage005Color";
    public const string Stage007Bath = "Stage007Bath";
    public const string Stage008Tissue = "Stage008Tissue";
    public const string Stage009Candy = "Stage009Candy";
    public const string Stage010Pinata = "Stage010Pinata";
    public const string Stage011Machine = "Stage011Machine";
    public const string Stage012Artist = "Stage012Artist";
    public const string Stage013Animal = "Stage013Animal";
    public const string Stage014Door = "Stage014Door";
    public const string Stage015Craft = "Stage015Craft";
}
