namespace Evmeno
{
    /// <summary>
    /// 폴리곤 콜라이더 상세 레벨입니다.
    /// </summary>
    public enum PolygonDetailLevel
    {
        /// <summary> 낮음 (적은 정점) </summary>
        Simple = 1,
        /// <summary> 보통 </summary>
        Normal = 2,
        /// <summary> 높음 (많은 정점) </summary>
        Detailed = 3,
        /// <summary> 매우 높음 (최대 정점) </summary>
        Complex = 4
    }
}
