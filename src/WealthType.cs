using UnityEngine;

/// <summary>
/// 보유 가능한 재화타입입니다.
/// </summary>
public enum WealthType
{
    /// <summary>
    /// 무(재화없음)
    /// </summary>
    None,
    /// <summary>
    /// 조각
    /// </summary>
    Piece,
}
