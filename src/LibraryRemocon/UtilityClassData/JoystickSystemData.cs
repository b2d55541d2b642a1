namespace LibraryRemocon.UtilityClassData
{
    /// <summary>
    /// The joystick system's library settings: the UI class whose view the joystick adapter holds.
    /// </summary>
    public class JoystickSystemData
    {
        public static readonly JoystickSystemData Instance = new JoystickSystemData();

        public string GetUiClassNameStr_View => nameof(Evmeno.UI.Joystick.UI_Joystick_Model_Script);
    }
}
