// Stand-in for Unity's Screen (1920x1080 by default; values held).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size holds at once; Unity applies the change only after the current frame.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
