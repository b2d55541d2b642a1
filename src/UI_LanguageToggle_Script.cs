/// <summary>
/// Project language toggle that uses the library toggle unchanged.
/// </summary>
public class UI_LanguageToggle_Script : Evmeno.Option.UI_LanguageToggle_Script
{
}
