namespace Evmeno
{
    /// <summary> 콜라이더 타입입니다. </summary>
    public enum ColliderType
    {
        /// <summary> 무(콜라이더없음) </summary>
        None,
        /// <summary> 원형 </summary>
        Circle = 10,
        /// <summary> 사각형 </summary>
        Box = 20,
        /// <summary> 캡슐형 </summary>
        Capsule = 30,
        /// <summary> 다각형 </summary>
        Polygon = 40,
        /// <summary> 경계선형 </summary>
        Edge = 50,
        /// <summary> 알수없음 </summary>
        Unknown = 60,
    }
}
