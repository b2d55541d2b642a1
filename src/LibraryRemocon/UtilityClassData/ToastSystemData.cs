namespace LibraryRemocon.UtilityClassData
{
    /// <summary>
    /// The toast system's library settings: the UI class that shows toasts.
    /// </summary>
    public class ToastSystemData
    {
        public static readonly ToastSystemData Instance = new ToastSystemData();

        public string GetUiClassNameStr => nameof(Evmeno.UI.UI_BaseToast_Script);
    }
}
