// Stand-in for Unity's GUIUtility (the clipboard is a static string).
namespace UnityEngine
{
    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
