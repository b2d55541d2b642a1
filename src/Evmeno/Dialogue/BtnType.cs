namespace Evmeno.Dialogue
{
    /// <summary>
    /// What a dialogue button does after its callback: Next goes on to the next row, Close ends the
    /// dialogue.
    /// </summary>
    public enum BtnType
    {
        None = 0,
        Next = 10,
        Close = 20,
    }
}
