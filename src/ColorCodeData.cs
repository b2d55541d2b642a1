using System;

/// <summary>
/// A colour of the dialogue table, kept as a hex string such as "#FF0000".
/// </summary>
[Serializable]
public class ColorCodeData
{
    public string hexColorStr;
}
