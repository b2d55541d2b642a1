namespace Evmeno.UI
{
    /// <summary>
    /// A button that is shown and hidden as a screen element.
    /// </summary>
    public class UI_BaseButton_Script : UI_Script
    {
    }
}
