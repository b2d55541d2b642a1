/// <summary>
/// Project button type that adds nothing to the library base button.
/// </summary>
public class UI_Button_Script : Evmeno.UI.UI_BaseButton_Script
{
}
