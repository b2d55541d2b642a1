/// <summary>
/// Sound volume slider that uses the library base unchanged.
/// </summary>
public class UI_SoundVolumeSlider_Script : Evmeno.Option.UI_SoundVolumeSlider_Script
{
}
