using System;
using UnityEngine;

/// <summary>
/// Wraps a plain int ID for sound effects, like BgmType; 0 means no effect.
/// </summary>
[Serializable]
public struct SfxType
{
    [SerializeField]
    public int ID;

    public const int None = 0;
    public const int Ingame_Click = 1;
    public const int dialogue_1 = 11;
    public const int dialogue_2 = 12;
    public const int dialogue_4 = 14;
    public const int dialogue_5 = 15;

    public override string ToString() => ID.ToString();

    public static implicit operator SfxType(int value) => new SfxType() { ID = value };
}
