/*
 * Wraps a color type as a plain int ID, with named constants from 0 to 10 plus lowercase and
 * English aliases. It converts implicitly to and from int.
 */
using System;
using Evmeno;
using UnityEngine;

[Serializable]
public struct PropColorType : Evmeno.SobjDropdown.ISobjDropdown
{
    #region ID
    public const int None = 0;
    public const int 빨강 = 1;
    public const int 노랑 = 2;
    public const int 청록색 = 3;
    public const int 흰색 = 4;
    public const int 초록 = 5;
    public const int 분홍 = 6;
    public const int 하늘 = 7;
    public const int 연노랑 = 8;
    public const int 검정 = 9;
    public const int 보라 = 10;

    public const int none = None;
    public const int basic = None;
    public const int Red = 빨강;
    public const int White = 흰색;
    public const int black = 검정;
    public const int Violet = 보라;
    #endregion

    [SerializeField] public int ID;

    #region 형변환
    public static implicit operator int(PropColorType value) => value.ID;
    /// <summary>
    /// Does no range check, so any int, such as 42, becomes a value with that ID.
    /// </summary>
    public static implicit operator PropColorType(int value) => new PropColorType { ID = value };
    #endregion

    public override string ToString()
    {
        return ID.ToString();
    }
}
