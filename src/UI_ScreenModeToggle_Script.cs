/// <summary>
/// Screen mode toggle that uses the library base unchanged.
/// </summary>
public class UI_ScreenModeToggle_Script : Evmeno.Option.UI_ScreenModeToggle_Script
{
}
